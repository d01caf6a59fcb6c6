/*
 * Requests notice.json under Cache.Home in an endless loop and logs each response body. Cache.Id
 * and a value from Function.GetTimeLocal go into the query string.
 */
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using UnityEngine;
using UnityEngine.Networking;

namespace Script.Main
{
    public class NoticeServer : MonoBehaviour
    {
        private readonly string _server = Cache.Home + "notice.json";

        private float pollingInterval = 10f;

        private void Start()
        {
            StartCoroutine(PollServer());
        }

        private IEnumerator PollServer()
        {
            while (true)
            {
                var www = UnityWebRequest.Get(_server + "?id=" + Cache.Id+"&token="+Function.GetTimeLocal().ToString());
                // The ten-second wait starts only after the response arrives, so each cycle lasts
                // ten seconds plus the request time.
                yield return www.SendWebRequest();
                Debug.Log(www.downloadHandler.text);
                yield return new WaitForSeconds(pollingInterval);
            }
        }
    }
}
