/*
 * Serializable so Unity can store a named action with its delay.
 */
using System;
using UnityEngine;

[Serializable]
public class StringKeyValuePair
{
    public string nameAction;
    public float delay;
}
