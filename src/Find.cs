using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class Find : MonoBehaviour
{
    /// <summary>
    /// Breadth-first search of obj and all its descendants, obj itself included; it returns the
    /// first exact name match in level order, so a shallower match wins over a deeper one, or null
    /// if none matches.
    /// </summary>
    public static GameObject ByName(GameObject obj, string nameObj)
    {
        Queue<Transform> queueTransform = new Queue<Transform>();
        queueTransform.Enqueue(obj.transform);
        while (queueTransform.Count > 0)
        {
            var transform = queueTransform.Dequeue();
            if (transform.gameObject.name == nameObj)
            {
                return transform.gameObject;
            }
            foreach (Transform child in transform)
            {
                queueTransform.Enqueue(child);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the visit position in the same breadth-first order, with obj counted as 0: if obj
    /// has children A and B, B gives 2. This is not a sibling index for ByIndex; -1 means no match.
    /// </summary>
    public static int GetNumberIndex(GameObject obj, string nameObj)
    {
        Queue<Transform> queueTransform = new Queue<Transform>();
        queueTransform.Enqueue(obj.transform);
        int index = 0;
        while (queueTransform.Count > 0)
        {
            var transform = queueTransform.Dequeue();
            if (transform.gameObject.name == nameObj)
            {
                return index;
            }
            index++;
            foreach (Transform child in transform)
            {
                queueTransform.Enqueue(child);
            }
        }
        return -1;
    }

    /// <summary>
    /// Only direct children are reachable, and an out-of-range index returns null instead of
    /// throwing.
    /// </summary>
    public static GameObject ByIndex(GameObject obj, int index)
    {
        if (index < 0 || index >= obj.transform.childCount)
        {
            return null;
        }

        return obj.transform.GetChild(index).gameObject;
    }

    public static int GetCount(GameObject obj)
    {
        return obj.transform.childCount;
    }

    /// <summary>
    /// Calls the onClick listeners directly, without a real click.
    /// </summary>
    public static void SendButton(GameObject obj)
    {
        Button button = obj.GetComponent<Button>();
        button?.onClick?.Invoke();
    }

    public static void SendButton(GameObject obj, int index)
    {
        GameObject obj2 = Find.ByIndex(obj, index);
        // Unity's bool conversion is false for null or destroyed objects, so a missing target is
        // skipped.
        if (obj2)
        {
            Button button = obj2.GetComponent<Button>();
            button?.onClick?.Invoke();
        }
    }

    public static void SendButton(GameObject obj, string name)
    {
        GameObject obj2 = Find.ByName(obj, name);
        if (obj2)
        {
            Button button = obj2.GetComponent<Button>();
            button?.onClick?.Invoke();
        }
    }
}
