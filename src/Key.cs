/*
 * Wraps Unity's legacy Input polling in three kinds of query: Down is true only on the frame a key
 * goes down, Up only on the frame it is released, and Press on every frame it is held. Each kind
 * has a KeyCode overload and a string overload that maps eight lowercase names to keys.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Key
{
    public static bool Down(KeyCode key)
    {
        return Input.GetKeyDown(key);
    }

    public static bool Down(string key)
    {
        // Names are compared exactly, so "Left" or "return" match nothing; "enter" checks the main
        // Return key, not the keypad one.
        if (key == "left") { return Input.GetKeyDown(KeyCode.LeftArrow); }
        else if (key == "right") { return Input.GetKeyDown(KeyCode.RightArrow); }
        else if (key == "up") { return Input.GetKeyDown(KeyCode.UpArrow); }
        else if (key == "down") { return Input.GetKeyDown(KeyCode.DownArrow); }
        else if (key == "enter") { return Input.GetKeyDown(KeyCode.Return); }
        else if (key == "esc") { return Input.GetKeyDown(KeyCode.Escape); }
        else if (key == "space") { return Input.GetKeyDown(KeyCode.Space); }
        else if (key == "tab") { return Input.GetKeyDown(KeyCode.Tab); }
        // A name outside the eight returns false instead of throwing, so an unknown name reads as
        // a key that is never pressed.
        return false;
    }

    public static bool Up(KeyCode key)
    {
        return Input.GetKeyUp(key);
    }

    public static bool Up(string key)
    {
        // Uses the same name table as Down; a new name has to be added to all three string
        // overloads for them to agree.
        if (key == "left") { return Input.GetKeyUp(KeyCode.LeftArrow); }
        else if (key == "right") { return Input.GetKeyUp(KeyCode.RightArrow); }
        else if (key == "up") { return Input.GetKeyUp(KeyCode.UpArrow); }
        else if (key == "down") { return Input.GetKeyUp(KeyCode.DownArrow); }
        else if (key == "enter") { return Input.GetKeyUp(KeyCode.Return); }
        else if (key == "esc") { return Input.GetKeyUp(KeyCode.Escape); }
        else if (key == "space") { return Input.GetKeyUp(KeyCode.Space); }
        else if (key == "tab") { return Input.GetKeyUp(KeyCode.Tab); }
        return false;
    }

    public static bool Press(KeyCode key)
    {
        return Input.GetKey(key);
    }

    public static bool Press(string key)
    {
        if (key == "left") { return Input.GetKey(KeyCode.LeftArrow); }
        else if (key == "right") { return Input.GetKey(KeyCode.RightArrow); }
        else if (key == "up") { return Input.GetKey(KeyCode.UpArrow); }
        else if (key == "down") { return Input.GetKey(KeyCode.DownArrow); }
        else if (key == "enter") { return Input.GetKey(KeyCode.Return); }
        else if (key == "esc") { return Input.GetKey(KeyCode.Escape); }
        else if (key == "space") { return Input.GetKey(KeyCode.Space); }
        else if (key == "tab") { return Input.GetKey(KeyCode.Tab); }
        return false;
    }
}
