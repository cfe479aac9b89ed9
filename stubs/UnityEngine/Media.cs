// Stand-in for the Unity engine (not Unity's code): sound, animation and UI state; nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Nothing ends a sound here: isPlaying stays true until Stop or Pause, where Unity clears
        /// it when the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }
        bool _paused;

        public void Play()
        {
            isPlaying = true;
            _paused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = _paused = false;
        }

        public void Pause()
        {
            _paused = _paused || isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = isPlaying || _paused;
            _paused = false;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        /// <summary>
        /// The stand-in holds no animation clips, so there is no state to switch.
        /// </summary>
        public void Play(string stateName)
        {
        }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value ? 1 : 0;
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0;
        }

        public void SetFloat(string name, float value)
        {
            _parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return _parameters.TryGetValue(name, out var value) ? value : 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
    }
}
