// Stand-in for UnityEngine.AudioSource, AudioClip and UnityEngine.Audio.AudioMixer/AudioMixerGroup
// (Unity engine): playing state and mixer parameters are kept, no sound is made.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;

        public AudioClip clip;
        public bool loop;
        public AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying => _playing;

        /// <summary>Plays only with a clip, and only while enabled on an active object.</summary>
        public void Play() => _playing = clip != null && enabled && gameObject.activeInHierarchy;

        public void Stop() => _playing = false;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Unity builds mixers in the editor; here the host builds them: new AudioMixer(name), then
    /// AddGroup(name) and ExposeParameter(name, value) (host-facing, not Unity's).
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly List<AudioMixerGroup> _groups = new List<AudioMixerGroup>();
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        public AudioMixer(string name) { this.name = name; }

        /// <summary>The exposed parameters and their values (host-facing).</summary>
        public IReadOnlyDictionary<string, float> Parameters => _parameters;

        /// <summary>Adds a group of this mixer (host-facing).</summary>
        public AudioMixerGroup AddGroup(string name)
        {
            var group = new AudioMixerGroup(this, name);
            _groups.Add(group);
            return group;
        }

        /// <summary>Exposes a float parameter with its start value (host-facing).</summary>
        public void ExposeParameter(string name, float value) => _parameters[name] = value;

        public AudioMixerGroup[] FindMatchingGroups(string subPath) => _groups.FindAll(g => g.name == subPath).ToArray();

        /// <summary>False, and nothing stored, for a parameter that is not exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!_parameters.ContainsKey(name)) return false;
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }

        public AudioMixer audioMixer { get; }
    }
}
