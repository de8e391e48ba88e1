// Stand-in for the Unity engine's static services that the scripts call: Resources, Application,
// Debug, Input, PlayerPrefs (kept in a file in the working folder), AudioListener, WaitForSeconds
// and Random. There is no audio device, browser or store: OpenURL prints the address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage { English, Japanese }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum KeyCode { RightArrow }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.LoadPrefab(path);
        }
    }

    public static class Application
    {
        /// <summary>
        /// In this stub the language is only English or Japanese and comes from LANG; Unity reports
        /// the device's language and has many more values.
        /// </summary>
        public static SystemLanguage systemLanguage =
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Input
    {
        public static bool GetKey(string name)
        {
            return Host.keys.Contains(name);
        }

        public static bool GetKey(KeyCode key)
        {
            return GetKey(key.ToString().Replace("Arrow", "").ToLower());
        }
    }

    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int i = line.IndexOf('=');
                            values[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return HasKey(key) ? int.Parse(Values[key]) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            // In this stub prefs reach the file only here or in DeleteAll; Unity also writes them
            // when the application quits.
            File.WriteAllLines(FileName, Values.Select(kv => kv.Key + "=" + Uri.EscapeDataString(kv.Value)));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Random
    {
        private static readonly System.Random rnd = new System.Random();

        public static float value
        {
            // NextDouble never returns 1, while Unity's Random.value can return 1.0.
            get { return (float)rnd.NextDouble(); }
        }
    }
}
