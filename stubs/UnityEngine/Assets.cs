/*
 * A stand-in for Unity's engine: animation, sound, sprites, UI, TextMeshPro and scene loading.
 * Nothing is drawn or played: each records what it was asked to do, for a host to read.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The state last played (a host's record).</summary>
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        readonly List<AudioClip> played = new List<AudioClip>();

        /// <summary>The clips played so far (a host's record).</summary>
        public IReadOnlyList<AudioClip> playedClips => played;

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The index last given to LoadScene, or -1 (a host's record: there are no scene files).</summary>
        public static int loadedSceneIndex { get; internal set; } = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            loadedSceneIndex = sceneBuildIndex;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
