// The host's part of the stand-in engine (what the Unity player does around the game's code): it runs frames,
// sends OnApplicationPause, runs a gizmo draw pass, registers scene builders, sets the device (platform, screen,
// persistent data folder, input) and resets everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

namespace StandIn
{
    public static class Host
    {
        /// <summary>
        /// A new device: the SDK and service stand-ins forget what they held, then the app starts anew on the given
        /// persistent data folder (its files stay where they are).
        /// </summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (Type type in typeof(Host).Assembly.GetTypes())
            {
                if (type.Namespace == null || !type.Namespace.StartsWith("UnityEngine") && type.Namespace != "StandIn")
                {
                    ForgetStatics(type);
                }
            }
            Application.persistentDataPath = persistentDataPath;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Screen.width = 1920;
            Screen.height = 1080;
            Restart();
        }

        static void ForgetStatics(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object value = f.GetValue(null);
                if (value is IDictionary dictionary)
                {
                    dictionary.Clear();
                }
                else if (value is IList list)
                {
                    list.Clear();
                }
                else if (!f.IsLiteral && !f.IsInitOnly)
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
        }

        /// <summary>
        /// The app starts anew on the same device: every object goes and the engine forgets its state; files and
        /// what the device holds (scheduled notifications) stay, and PlayerPrefs are read back from their file.
        /// </summary>
        public static void Restart()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Resources.UnloadAll();
            PlayerPrefs.Unload();
            Debug.lines.Clear();
            Gizmos.drawn.Clear();
            Gizmos.color = Color.white;
            UnityEngine.Random.generator = new System.Random(0);
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            QualitySettings.level = 0;
            AudioListener.volume = 1f;
            AudioMixerSnapshot.current = null;
            Handheld.activityIndicatorShown = false;
        }

        public static RuntimePlatform platform
        {
            get { return Application.platform; }
            set { Application.platform = value; }
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>The log lines printed so far (Debug.Log and friends).</summary>
        public static List<string> log { get { return Debug.lines; } }

        /// <summary>Exceptions thrown by the game's messages; the engine logs them and goes on, like Unity.</summary>
        public static List<Exception> errors { get { return Engine.errors; } }

        /// <summary>A scene's buildIndex is its registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!Engine.sceneOrder.Contains(name))
            {
                Engine.sceneOrder.Add(name);
            }
            Engine.scenes[name] = build;
        }

        /// <summary>Loads a scene now: the current one's objects go and the registered builder runs.</summary>
        public static void LoadScene(string name)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(name);
            Frame(0f);
        }

        /// <summary>Builds objects the way a scene load does: every Awake/OnEnable runs after the builder.</summary>
        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        public static void Frame(float seconds = 1f / 60f)
        {
            Engine.Frame(seconds);
        }

        public static void Run(float seconds, float step = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += step)
            {
                Frame(step);
            }
        }

        /// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float step = 1f / 60f)
        {
            for (float t = 0f; t < maxSeconds; t += step)
            {
                if (condition())
                {
                    return true;
                }
                Frame(step);
            }
            return condition();
        }

        public static void SendApplicationPause(bool pause)
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
            {
                if (mb.awoken && mb.owner.isLive)
                {
                    Engine.Send(mb, "OnApplicationPause", pause);
                }
            }
        }

        /// <summary>One gizmo draw pass: OnDrawGizmos on every active script, OnDrawGizmosSelected on the selected object's.</summary>
        public static List<Gizmos.Shape> DrawGizmos(GameObject selected = null)
        {
            Gizmos.drawn.Clear();
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
            {
                if (mb.enabled && mb.owner.isLive)
                {
                    Engine.Send(mb, "OnDrawGizmos");
                }
            }
            if (selected != null)
            {
                foreach (MonoBehaviour mb in selected.GetComponents<MonoBehaviour>())
                {
                    Engine.Send(mb, "OnDrawGizmosSelected");
                }
            }
            return new List<Gizmos.Shape>(Gizmos.drawn);
        }

        public static void SetKey(string name, bool held)
        {
            if (held)
            {
                Input.heldKeys.Add(name);
            }
            else
            {
                Input.heldKeys.Remove(name);
            }
        }

        /// <summary>The key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pressedKeys.Add(key);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.currentTouches = touches;
        }

        public static void SetMouse(Vector3 position, bool leftButtonHeld)
        {
            Input.mouse = position;
            if (leftButtonHeld)
            {
                Input.heldButtons.Add(0);
            }
            else
            {
                Input.heldButtons.Remove(0);
            }
        }
    }
}
