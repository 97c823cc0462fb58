// Stand-in for the Unity engine (Resources and the asset types TextAsset, AudioClip, Sprite, Texture),
// written for this project; not Unity's code. Assets are read from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
    }

    public sealed class Sprite : Object
    {
    }

    public static class Resources
    {
        private static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        private static Dictionary<string, Type> s_componentTypes = new Dictionary<string, Type>();

        static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        // GameObject <- NAME.prefab, TextAsset <- NAME.json, AudioClip <- NAME.wav, Sprite <- NAME.png;
        // null when there is no such file. The same asset comes back on each load.
        public static T Load<T>(string path) where T : Object
        {
            string ext;
            // Only these four types load, and text only from .json; Unity's Resources.Load also
            // returns other asset types and reads a TextAsset from .txt, .bytes and other text
            // extensions.
            if (typeof(T) == typeof(GameObject)) ext = ".prefab";
            else if (typeof(T) == typeof(TextAsset)) ext = ".json";
            else if (typeof(T) == typeof(AudioClip)) ext = ".wav";
            else if (typeof(T) == typeof(Sprite)) ext = ".png";
            else return null;

            string key = typeof(T).Name + ":" + path;
            Object cached;
            if (s_cache.TryGetValue(key, out cached))
                return (T)cached;

            string file = Path.Combine(Folder, path + ext);
            if (!File.Exists(file))
                return null;
            string name = Path.GetFileName(path);
            Object asset;
            if (ext == ".prefab")
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file, Encoding.UTF8)))
                    asset = BuildNode(doc.RootElement, null);
            }
            else if (ext == ".json")
            {
                TextAsset ta = new TextAsset();
                ta.text = File.ReadAllText(file, Encoding.UTF8);
                asset = ta;
            }
            else if (ext == ".wav")
            {
                AudioClip clip = new AudioClip();
                clip.length = WavLength(File.ReadAllBytes(file));
                asset = clip;
            }
            else
            {
                // The image file is not read, so this Sprite holds only its name, unlike Unity's,
                // which holds its texture and rectangle.
                asset = new Sprite();
            }
            asset.name = name;
            s_cache[key] = asset;
            return (T)asset;
        }

        internal static void Forget()
        {
            s_cache.Clear();
        }

        // One prefab node: name, active, components, text, loop, length, children.
        static GameObject BuildNode(JsonElement node, Transform parent)
        {
            JsonElement e;
            string name = node.TryGetProperty("name", out e) ? e.GetString() : "GameObject";
            GameObject go = new GameObject(name, true);
            if (node.TryGetProperty("active", out e))
                go.m_activeSelf = e.GetBoolean();
            if ((object)parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }
            if (node.TryGetProperty("components", out e))
            {
                foreach (JsonElement c in e.EnumerateArray())
                {
                    Type t = ComponentType(c.GetString());
                    if (t == null)
                        Debug.LogError("Prefab " + name + ": unknown component " + c.GetString());
                    else
                        go.AddComponent(t);
                }
            }
            UI.Text text = go.GetComponent<UI.Text>();
            if ((object)text != null && node.TryGetProperty("text", out e))
                text.text = e.GetString();
            Animator an = go.GetComponent<Animator>();
            if ((object)an != null)
            {
                an.m_stateHash = StableHash(name);
                if (node.TryGetProperty("loop", out e))
                    an.loop = e.GetBoolean();
                if (node.TryGetProperty("length", out e))
                    an.length = e.GetSingle();
            }
            if (node.TryGetProperty("children", out e))
            {
                foreach (JsonElement child in e.EnumerateArray())
                    BuildNode(child, go.m_transform);
            }
            return go;
        }

        // A component by its simple name: the engine's own first, then the game's.
        static Type ComponentType(string typeName)
        {
            Type found;
            if (s_componentTypes.TryGetValue(typeName, out found))
                return found;
            foreach (Type t in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (t.Name != typeName || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
                    continue;
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                if (found == null || engine)
                    found = t;
            }
            s_componentTypes[typeName] = found;
            return found;
        }

        static int StableHash(string s)
        {
            int h = 17;
            foreach (char ch in s)
                h = h * 31 + ch;
            return h;
        }

        // Seconds of sound: the data chunk's size over the fmt chunk's bytes per second.
        static float WavLength(byte[] b)
        {
            int byteRate = 0;
            long dataSize = 0;
            int pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ")
                    byteRate = BitConverter.ToInt32(b, pos + 16);
                else if (id == "data")
                    dataSize = size;
                pos += 8 + size + (size & 1);
            }
            return byteRate > 0 ? (float)dataSize / byteRate : 0f;
        }
    }
}
