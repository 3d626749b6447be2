using System.IO;

/// <summary>
/// Existence and deletion of save files.
/// </summary>
public static class BinarySaver
{
    public static bool FileExist(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Deleting a file that is not there does nothing.
    /// </summary>
    public static void Delete(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
