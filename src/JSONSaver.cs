using System.IO;
using System.Text;

/// <summary>
/// Reads and writes a text (JSON) file whole.
/// </summary>
public static class JSONSaver
{
    public static string Load(string path)
    {
        return File.ReadAllText(path, Encoding.UTF8);
    }

    /// <summary>
    /// Data comes first, the path second. The file's folder is made when missing.
    /// </summary>
    public static void Save(string data, string path)
    {
        string directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
        File.WriteAllText(path, data, new UTF8Encoding(false));
    }
}
