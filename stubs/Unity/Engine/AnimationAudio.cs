// Stand-in for UnityEngine.Animator, AnimatorStateInfo, AudioSource and AudioClip: the animator holds its parameters
// and the last state played (there are no clips, so nothing moves); the audio source holds its settings and whether it
// was told to play. No sound. Not the engine.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public int fullPathHash { get; internal set; }
        public bool IsName(string name) => name == stateName || Animator.StringToHash(name) == fullPathHash;
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
        [System.NonSerialized] private AnimatorStateInfo _state;

        // A CRC-32 of the name, as Unity hashes names.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return (int)~crc;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            _state = new AnimatorStateInfo { stateName = stateName, fullPathHash = StringToHash(stateName) };
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            _state = new AnimatorStateInfo { stateName = stateNameHash == _state.fullPathHash ? _state.stateName : null, fullPathHash = stateNameHash };

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => _state;

        public void SetBool(string name, bool value) => _parameters[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => _parameters[id] = value;
        public void SetInteger(string name, int value) => _parameters[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => _parameters[id] = value;
        public void SetFloat(string name, float value) => _parameters[StringToHash(name)] = value;
        public void SetTrigger(string name) => _parameters[StringToHash(name)] = true;
        public bool GetBool(string name) => _parameters.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public int GetInteger(string name) => _parameters.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;
        public float GetFloat(string name) => _parameters.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0f;

        // Back to the default state with every parameter at its default.
        public void Rebind()
        {
            _parameters.Clear();
            _state = default;
        }

        public void StopPlayback() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [System.NonSerialized] private bool _playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float panStereo { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }

        // True from Play until Stop, Pause or disabling (no clip ever ends here).
        public bool isPlaying => _playing;

        public void Play() => _playing = true;
        public void Stop() => _playing = false;
        public void Pause() => _playing = false;
        private void OnDisable() => _playing = false;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
