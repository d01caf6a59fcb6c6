/*
 * Shows send and receive counters in four text labels. Awake stores the component in Instance, and
 * Start then deactivates and destroys its own GameObject.
 */
using TMPro;
using UnityEngine;

namespace Script.Main.DebugGame
{
    public class DevSocket : MonoBehaviour
    {
        public static DevSocket Instance;
        [SerializeField] private TextMeshProUGUI countSend;
        [SerializeField] private TextMeshProUGUI countReceive;
        [SerializeField] private TextMeshProUGUI bitSend;
        [SerializeField] private TextMeshProUGUI bitReceive;


        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            gameObject.SetActive(false);

            Destroy(gameObject);
        }

        /// <summary>
        /// Each count gets a short prefix. The two strings come already formatted from the caller
        /// and are appended as given.
        /// </summary>
        public void UpdateSize(int cSend, int cReceive, string bSend, string bReceive)
        {
            countSend.text = "s(c):" + cSend;
            countReceive.text = "r(c):" + cReceive;
            bitSend.text = "s(s):" + bSend;
            bitReceive.text = "R(s):" + bReceive;
        }
    }
}
