// The start: does the host's part for the startup scene "Lander" on the stand-in engine (the Unity player would
// load the scene) and runs frames until the game goes on to its next scene.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using doodleRace;

public static class Example
{
    /// <summary>The objects of the startup scene that its scripts look up.</summary>
    public static void BuildLander()
    {
        GameObject root = new GameObject("Lander");
        root.AddComponent<Lander>();
        GameObject menu = new GameObject("MainMenu");
        menu.transform.SetParent(root.transform);
        menu.AddComponent<LanderMenu>();
        GameObject title = new GameObject("TitlePanel");
        title.transform.SetParent(menu.transform);
        title.AddComponent<TitlePanel>();
        new GameObject("Line_1").transform.SetParent(title.transform);
        new GameObject("Line_2").transform.SetParent(title.transform);
    }

    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "race-data-" + Guid.NewGuid().ToString("N"));
        Host.Reset(dataPath);
        GlobalSettings.File_save = Application.persistentDataPath + "//data";
        System.Console.WriteLine("Persistent data: " + dataPath);

        Host.RegisterScene("Lander", BuildLander);
        Host.LoadScene("Lander");
        Host.RunUntil(() => SceneManager.GetActiveScene().name != "Lander", 15f);

        System.Console.WriteLine("Next scene: " + SceneManager.GetActiveScene().name);
    }
}
