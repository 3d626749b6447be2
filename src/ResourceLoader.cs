using UnityEngine;

public static class ResourceLoader
{
    /// <summary>
    /// The prefab at Resources/&lt;path&gt;, or null (with a warning) when there is none.
    /// </summary>
    public static Object LoadRes(string path)
    {
        GameObject resource = Resources.Load<GameObject>(path);
        if (resource == null)
        {
            Debug.LogWarning("Resource \"" + path + "\" was not found");
            return null;
        }
        return resource;
    }
}
