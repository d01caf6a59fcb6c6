// Stand-in for UnityEngine.Animator, AnimatorStateInfo, AudioSource and AudioClip: the animator holds its parameters
// and the last state played (there are no clips, so nothing moves), and calls the event that ends a state's clip, as the
// scene saved it, once the clip's length has played; the audio source holds its settings and whether it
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
        [System.NonSerialized] private float _played;

        // The event at the end of a state's clip: the method called on the animator's object, as an animation event is.
        [System.Serializable]
        private sealed class ClipEnd
        {
            public string state;
            public float length;
            public string method;
        }

        [SerializeField] private List<ClipEnd> m_ClipEnds = new List<ClipEnd>();

        /// <summary>Stand-in only: the event that ends a state's clip of that length (the scene's clips are not in the repo;
        /// the host's scene table stands for them).</summary>
        public void StandInAddClipEnd(string state, float length, string method) =>
            m_ClipEnds.Add(new ClipEnd { state = state, length = length, method = method });

        // The clip plays while the object is on; at its end its event runs once.
        private void PlayClip()
        {
            var end = m_ClipEnds.Find(e => e.state == _state.stateName);
            if (destroyed || end == null) { StandInLoop.Tick -= PlayClip; return; }
            if (!isActiveAndEnabled) return;
            _played += Time.deltaTime;
            if (_played < end.length) return;
            StandInLoop.Tick -= PlayClip;
            SendMessage(end.method);
        }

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

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _state = new AnimatorStateInfo { stateName = stateName, fullPathHash = StringToHash(stateName) };
            _played = 0f;
            StandInLoop.Tick -= PlayClip;
            if (m_ClipEnds.Exists(e => e.state == stateName)) StandInLoop.Tick += PlayClip;
        }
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
