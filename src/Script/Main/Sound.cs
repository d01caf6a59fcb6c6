using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects and background music, played on AudioSources added to the ManagerSounds object.
/// Effects follow Setting.Music and the music follows Setting.MusicBackground; at 0 nothing of that
/// kind plays. Effect clips are cached by name, which is what lets ManagerSounds remove their
/// finished one-shot sources. Clips come from the named bundle, or from Resources "sounds/" when no
/// bundle is given.
/// </summary>
public static class Sound
{
    private static Script.Main.ManagerSounds _manager;
    private static readonly Dictionary<string, AudioClip> _cache = new Dictionary<string, AudioClip>();
    private static readonly HashSet<string> _loading = new HashSet<string>();

    private static AudioSource _music;
    private static string _musicName = "";
    private static string _musicBundle = "";
    private static bool _musicLoop = true;

    public static void PlayButton()
    {
        PlayUI("c_button1", "scene");
    }

    public static void PlayClose()
    {
        PlayUI("c_close", "scene");
    }

    public static void PlayUI(string nameSound, string bundles = "")
    {
        Play(nameSound, 0, 1, bundles);
    }

    /// <summary>
    /// One-shot effect at a stereo pan; volume is the caller's distance share, scaled by
    /// Setting.Music.
    /// </summary>
    public static void Play(string nameSound, float pan, float volume, string bundles = "")
    {
        if (Setting.Music <= 0 || volume <= 0)
        {
            return;
        }

        GameObject manager = Manager();
        if (!manager)
        {
            return;
        }

        AudioClip clip = GetClip(nameSound, bundles);
        if (!clip)
        {
            return;
        }

        AudioSource source = manager.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = false;
        source.panStereo = pan;
        source.volume = volume * Setting.Music;
        source.Play();
    }

    /// <summary>
    /// A sound that the caller keeps re-panning toward followed. The source sits on owner, so it
    /// stops and goes with the owner; without an owner it sits on the ManagerSounds object.
    /// </summary>
    public static AudioSource Play(string nameSound, GameObject followed, GameObject owner, bool loop = false,
        string bundles = "")
    {
        if (Setting.Music <= 0)
        {
            return null;
        }

        GameObject holder = owner ? owner : Manager();
        if (!holder)
        {
            return null;
        }

        AudioClip clip = GetClip(nameSound, bundles);
        if (!clip)
        {
            return null;
        }

        AudioSource source = holder.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.volume = Setting.Music;
        source.Play();
        return source;
    }

    /// <summary>
    /// The same music already playing is left running. With the music volume at 0 the name is only
    /// kept, and UpdateValueSound starts it once the volume is raised.
    /// </summary>
    public static void PlayMusic(string nameSound, bool loop = true, string bundles = "")
    {
        bool same = _musicName == nameSound && _musicBundle == bundles;
        _musicName = nameSound;
        _musicBundle = bundles;
        _musicLoop = loop;
        if (Setting.MusicBackground <= 0)
        {
            return;
        }

        if (same && _music && _music.clip && _music.isPlaying)
        {
            _music.loop = loop;
            _music.volume = Setting.MusicBackground;
            return;
        }

        // Music clips are not kept in the effect cache; one music clip is held at a time. The
        // source is only made once there is a clip, so ManagerSounds never meets one without.
        AudioClip clip = LoadClip(nameSound, bundles);
        if (!clip)
        {
            return;
        }

        AudioSource source = MusicSource();
        if (!source)
        {
            return;
        }

        source.Stop();
        source.clip = clip;
        source.loop = loop;
        source.volume = Setting.MusicBackground;
        source.Play();
    }

    /// <summary>
    /// Stops the music. It is also forgotten, so a later volume change does not start it again.
    /// </summary>
    public static void Stop()
    {
        _musicName = "";
        _musicBundle = "";
        if (_music)
        {
            _music.Stop();
        }
    }

    /// <summary>
    /// Drops the music source and its clip. The music's name stays for UpdateValueSound.
    /// </summary>
    public static void DeleteCacheMusic()
    {
        if (_music)
        {
            _music.Stop();
            Object.Destroy(_music);
        }

        _music = null;
    }

    /// <summary>
    /// Applies Setting.Music and Setting.MusicBackground after they change: the music takes the new
    /// volume, stops at 0 and starts again when raised; effects still playing stop at 0.
    /// </summary>
    public static void UpdateValueSound()
    {
        if (Setting.MusicBackground <= 0)
        {
            if (_music)
            {
                _music.Stop();
            }
        }
        else if (_music && _music.clip && _music.isPlaying)
        {
            _music.volume = Setting.MusicBackground;
        }
        else if (_musicName != "")
        {
            PlayMusic(_musicName, _musicLoop, _musicBundle);
        }

        if (Setting.Music <= 0)
        {
            GameObject manager = Manager();
            if (!manager)
            {
                return;
            }

            foreach (AudioSource source in manager.GetComponents<AudioSource>())
            {
                if (source != _music)
                {
                    source.Stop();
                }
            }
        }
    }

    public static bool IsCache(string nameSound)
    {
        return _cache.ContainsKey(nameSound);
    }

    private static GameObject Manager()
    {
        if (!_manager)
        {
            _manager = Object.FindObjectOfType<Script.Main.ManagerSounds>();
        }

        return _manager ? _manager.gameObject : null;
    }

    private static AudioSource MusicSource()
    {
        if (_music)
        {
            return _music;
        }

        GameObject manager = Manager();
        if (!manager)
        {
            return null;
        }

        _music = manager.AddComponent<AudioSource>();
        return _music;
    }

    private static AudioClip GetClip(string nameSound, string bundles)
    {
        if (_cache.TryGetValue(nameSound, out AudioClip clip) && clip)
        {
            return clip;
        }

        clip = LoadClip(nameSound, bundles);
        if (clip)
        {
            _cache[nameSound] = clip;
        }

        return clip;
    }

    /// <summary>
    /// A bundle missing on the device is downloaded once in the background, and the sound is
    /// skipped until it is there. The bundle is unloaded right away and the clip kept.
    /// </summary>
    private static AudioClip LoadClip(string nameSound, string bundles)
    {
        if (string.IsNullOrEmpty(bundles))
        {
            return Resources.Load<AudioClip>("sounds/" + nameSound);
        }

        AssetBundle bundle = Script.Evtavel.Evtavel.GetBundlesData(bundles);
        if (!bundle)
        {
            if (!_loading.Contains(bundles))
            {
                _loading.Add(bundles);
                Script.Evtavel.Evtavel.GetBundleFromServer(bundles);
            }

            return null;
        }

        AudioClip clip = bundle.LoadAsset<AudioClip>(nameSound);
        bundle.Unload(false);
        return clip;
    }
}
