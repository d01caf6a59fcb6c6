/*
 * Cuts a texture into vertically stacked sprite frames and registers them as named animation
 * clips, refusing any name that AnimationClipScript.Data already holds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public static class DrawUI
{
    public static bool CheckClip(string name)
    {
        if (AnimationClipScript.Data.ContainsKey(name))
        {
            return true;
        }
        return false;
    }

    public static bool CreateClip(string name, List<Sprite> sprites, float speed = 0.1f, bool loop = true)
    {
        if (CheckClip(name)) { return false; }
        AnimationClipScript.Create(name, sprites, speed, loop);
        return true;
    }

    public static List<Sprite> CreateListSpriteY(Texture2D src, int num, int width = 0, int height = 0)
    {
        List<Sprite> list = new List<Sprite>();
        if (width == 0) { width = src.width; }
        // A height that is passed in is also divided by num, so it means the height of the whole
        // strip; with a height of 256 and num 4, each frame is 64 pixels and sits at y 0, 64, 128
        // and 192, counted from the bottom of the texture.
        if (height == 0) { height = src.height / num; }
        else { height = height / num; }
        for (int i = 0; i < num; i++)
        {
            Sprite sprite = Sprite.Create(src, new Rect(0, i * height, width, height), new Vector2(0.5f, 0.5f));
            list.Add(sprite);
        }
        return list;
    }
}
