/*
 * Registers sprite animation clips in a shared static dictionary keyed by clip name. Each entry
 * holds its sprite list, a speed and a loop flag.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

public class AnimationClipScriptClass
{
    public string name;
    public float speed = 0f;
    public bool loop = true;
    public List<Sprite> sprites = new List<Sprite>();

    public AnimationClipScriptClass()
    {

    }
}

public static class AnimationClipScript
{
    public static Dictionary<string, AnimationClipScriptClass> Data = new Dictionary<string, AnimationClipScriptClass>();
    public static void Create(string name, List<Sprite> sprites, float speed = 0.1f, bool loop = true)
    {
        // A name already registered keeps its first clip, and later calls with that name are
        // ignored instead of throwing.
        if(Data.ContainsKey(name))
        {
            return;
        }

        AnimationClipScriptClass val = new AnimationClipScriptClass();
        val.name = name;
        val.speed = speed;
        val.loop = loop;
        // The caller's list is stored by reference, so any later edits to it show up in the clip.
        val.sprites = sprites;
        Data.Add(name, val);
    }
}
