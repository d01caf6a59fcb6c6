/*
 * Holds one message bubble whose text UpdateContent sets.
 */
using TMPro;
using UnityEngine;

public class SmsChildViewMessages : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI content;
    public void UpdateContent(string m)
    {
        content.text = m;
    }
}
