/*
 * Stand-in for the Unity engine's animation, audio, UI, TextMeshPro and scene loading. Animation
 * and sound are not rendered: a one-shot sound prints its clip's name.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Called by the host: the code that builds the scene of that name.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static void LoadScene(string name)
        {
            Engine.Clear();
            builders[name]();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
