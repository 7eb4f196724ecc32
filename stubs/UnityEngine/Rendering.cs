// Stand-in for the Unity engine: renderers, materials, lights, animator, sound, text and resources as plain state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly HashSet<string> keywords = new HashSet<string>();

        internal Material()
        {
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            ints = new Dictionary<string, int>(source.ints);
            keywords = new HashSet<string>(source.keywords);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : default;
        public void SetInt(string propertyName, int value) => ints[propertyName] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        // Each renderer has its own material; Instantiate copies it.
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        // What the host can hear: the clips given to PlayOneShot, in order.
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying stays true until Stop, since no sound plays; in Unity it turns false when a
        /// non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
            oneShots.Add(clip ?? throw new ArgumentNullException(nameof(clip)));
            isPlaying = true;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Canvas : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        static readonly string[] soundExtensions = { ".wav", ".ogg", ".mp3" };

        // The file of that name, whatever its extension, under the Resources folder beside the program.
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                {
                    // Only sound files load, as AudioClips with no audio data, and any other file
                    // gives null; Unity's Resources.Load also loads textures, prefabs and other
                    // asset types.
                    if (Array.IndexOf(soundExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    {
                        return new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
                    }
                }
            }
            return null;
        }
    }
}
