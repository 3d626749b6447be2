// Stand-in for UnityEngine.Resources, TextAsset and PlayerPrefs. Resources reads the files under the output's
// Resources/ folder: a text asset (.txt, .json, .bytes) gives the file's text; a prefab (.prefab, a small JSON file
// naming its objects, components and field values) is built once into a template kept outside the scene.
// PlayerPrefs are kept in a file under Application.persistentDataPath, like on a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        static string root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>Forgets the loaded templates, so the next Load reads the files again.</summary>
        internal static void UnloadAll()
        {
            _prefabs.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string extension in new[] { ".txt", ".json", ".bytes" })
                {
                    string file = Path.Combine(root, path + extension);
                    if (File.Exists(file))
                    {
                        // Each call builds a new TextAsset, so two loads of one path give
                        // different objects, whereas Unity returns the same loaded asset; a .bytes
                        // file is read as text, and there is no bytes property as on Unity's
                        // TextAsset.
                        return new TextAsset(File.ReadAllText(file)) as T;
                    }
                }
                return null;
            }
            GameObject prefab = LoadPrefab(path);
            if (prefab == null)
            {
                return null;
            }
            if (typeof(T).IsAssignableFrom(typeof(GameObject)))
            {
                return prefab as T;
            }
            return prefab.GetComponent(typeof(T)) as T;
        }

        static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (_prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            string file = Path.Combine(root, path + ".prefab");
            if (!File.Exists(file))
            {
                return null;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                prefab = Build(document.RootElement, null);
            }
            _prefabs[path] = prefab;
            return prefab;
        }

        static GameObject Build(JsonElement element, Transform parent)
        {
            JsonElement value;
            string name = element.TryGetProperty("name", out value) ? value.GetString() : "GameObject";
            GameObject go = new GameObject(name, false, false);
            if (element.TryGetProperty("tag", out value))
            {
                go.tag = value.GetString();
            }
            if (element.TryGetProperty("active", out value))
            {
                go.activeFlag = value.GetBoolean();
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (element.TryGetProperty("components", out value))
            {
                foreach (JsonElement entry in value.EnumerateArray())
                {
                    Component component = go.AddComponent(FindType(entry.GetProperty("type").GetString()));
                    JsonElement fields;
                    if (entry.TryGetProperty("fields", out fields))
                    {
                        Serialization.Populate(component, fields);
                    }
                }
            }
            if (element.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    Build(child, go.transform);
                }
            }
            return go;
        }

        static Type FindType(string fullName)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(fullName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new UnityException("Prefab component type not found: " + fullName);
        }
    }

    public class PlayerPrefs
    {
        static Dictionary<string, string> _values;

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        /// <summary>Forgets the values held in memory; the next access reads the file again (a restart of the app).</summary>
        internal static void Unload()
        {
            _values = null;
        }

        static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // Every change is written to the file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            Write();
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Write();
        }
    }
}
