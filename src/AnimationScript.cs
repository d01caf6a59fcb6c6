using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frame animation from the clips in AnimationClipScript. A clip's speed is the time of one pass
/// over all its frames, so each frame shows for speed / frame count. Frames go to this object's
/// SpriteRenderer, or to its Image after UI(true). Only clips added here can be played; Play with
/// any other name keeps the current clip running.
/// </summary>
public class AnimationScript : MonoBehaviour
{
    private Dictionary<string, AnimationClipScriptClass> _clips = new Dictionary<string, AnimationClipScriptClass>();
    private AnimationClipScriptClass _clip;
    private int _frame;
    private float _time;
    private bool _run;
    private bool _ui;
    private SpriteRenderer _spriteRenderer;
    private Image _image;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _image = GetComponent<Image>();
    }

    public void UI(bool status = true)
    {
        _ui = status;
    }

    /// <summary>
    /// Takes a clip already registered under name; an unknown name is ignored.
    /// </summary>
    public void AddClip(string name)
    {
        if (AnimationClipScript.Data.TryGetValue(name, out AnimationClipScriptClass clip))
        {
            _clips[name] = clip;
        }
    }

    /// <summary>
    /// Registers the clip (a name already registered keeps its first frames) and adds it here.
    /// </summary>
    public void CreateClip(string name, List<Sprite> sprites, float speed = 0.1f, bool loop = true)
    {
        DrawUI.CreateClip(name, sprites, speed, loop);
        AddClip(name);
    }

    /// <summary>
    /// Always starts the clip again from its first frame, which is shown at once.
    /// </summary>
    public void Play(string name)
    {
        if (!_clips.TryGetValue(name, out AnimationClipScriptClass clip) || clip.sprites == null ||
            clip.sprites.Count == 0)
        {
            return;
        }

        _clip = clip;
        _frame = 0;
        _time = 0;
        _run = true;
        UpdateSprite();
    }

    /// <summary>
    /// Holds the frame now shown.
    /// </summary>
    public void Stop()
    {
        _run = false;
    }

    private void Update()
    {
        if (!_run || _clip == null)
        {
            return;
        }

        int count = _clip.sprites.Count;
        if (count <= 1)
        {
            return;
        }

        float frameTime = _clip.speed / count;
        _time += Time.deltaTime;
        // A clip with no time moves one frame per update.
        int step = 1;
        if (frameTime > 0)
        {
            step = (int)(_time / frameTime);
            _time -= step * frameTime;
        }
        else
        {
            _time = 0;
        }

        if (step <= 0)
        {
            return;
        }

        _frame += step;
        if (_frame >= count)
        {
            if (_clip.loop)
            {
                _frame %= count;
            }
            else
            {
                // A clip that does not loop stops on its last frame.
                _frame = count - 1;
                _run = false;
            }
        }

        UpdateSprite();
    }

    private void UpdateSprite()
    {
        Sprite sprite = _clip.sprites[_frame];
        if (_ui)
        {
            if (!_image)
            {
                _image = GetComponent<Image>();
            }

            if (_image)
            {
                _image.sprite = sprite;
            }

            return;
        }

        if (!_spriteRenderer)
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (_spriteRenderer)
        {
            _spriteRenderer.sprite = sprite;
        }
    }
}
