// Stand-in for the Unity engine, which is not rebuilt: WWW posts its form over HTTP, PlayerPrefs
// keep their values in a file of the working directory, and the rest is what the app's code uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    // posts the form when made and waits for the answer
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();

        public string text { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// Unity's WWW runs in the background and is awaited by yielding it in a coroutine. This
        /// stub blocks in the constructor until the whole answer has been read.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            text = "";
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
                request.Content = new FormUrlEncodedContent(form.fields);
                using (HttpResponseMessage response = client.Send(request))
                {
                    text = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8).ReadToEnd();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.json";

        private static Dictionary<string, string> Read()
        {
            return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public static string GetString(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : "";
        }
        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
        public static void DeleteKey(string key)
        {
            Dictionary<string, string> prefs = Read();
            prefs.Remove(key);
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
        public static string deviceUniqueIdentifier
        {
            // Unity gives a per-device hardware identifier here. This stub gives the machine name.
            get { return Environment.MachineName; }
        }
    }

    public static class Application
    {
        /// <summary>
        /// Unity opens the URL in the system browser. This stub only prints it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
        public static Color red
        {
            get { return new Color(1, 0, 0, 1); }
        }
    }
}
