/*
 * Keeps a second WebSocket to the asset server and stores what it sends on the device. Requests
 * are short JSON arrays sent as text, and replies are JSON objects routed by their type field.
 * Bundles stream as META, CHUNK and END into one shared byte buffer, so only one bundle can be in
 * flight; images stream per name into ImagesBytes, with LoadListImages keeping at most
 * LimitDownload requests open and pulling more from ImagesNeed. On every open, images still in
 * flight go back to the queue, and errors or closes run a guarded teardown that waits and
 * reconnects, as the game socket does.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using NativeWebSocket;
using System.Collections.Generic;
using Newtonsoft.Json;
using Script.Evtavel;

public class SocketImages : MonoBehaviour {
    public static bool isConnect;
    private static bool isReconnecting = false;
    public static WebSocket websocket;
    public static bool WaitTime = false;
    public static string OldName = "";
    private static long _timeT = 0;
    /// <summary>
    /// Shared buffer for the current bundle; META clears it and END writes it out.
    /// </summary>
    public static List<byte> ByteRevices = new List<byte>();
    public static long TotalSize = 0;
    public static long HaveSize = 0;
    public static bool LoadBundle = false;
    public static bool loadImagesSizeDone = false;
    /// <summary>
    /// Images currently downloading, keyed by name; a reply for a name not in here is ignored.
    /// </summary>
    public static Dictionary<string, List<byte>> ImagesBytes = new Dictionary<string, List<byte>>();
    /// <summary>
    /// Queue of names still to request, served from the front.
    /// </summary>
    public static List<string> ImagesNeed = new List<string>();
    public static sbyte LimitDownload = 3;

    /// <summary>
    /// Called after each game-server pong.
    /// </summary>
    public static void AnyLoad() {
        Send("[9,\"" + _timeT.ToString() + "\"]");
    }

    public static async void Connect() {
        var replace = Script.Evtavel.Cache.WebsocketUrlImages;
        if (replace.IndexOf("http://") != -1) {
            replace = replace.Substring(7);
        }

        var prefix = "ws://";

        if (replace.IndexOf("https://") != -1) {
            prefix = "wss://";
            replace = replace.Substring(8);
        }

        websocket = new WebSocket(prefix + replace);
        // Half-downloaded data is lost with the old socket, so each name still in ImagesBytes is
        // appended to the end of ImagesNeed and its buffer dropped; the bundle and single-image
        // flags are reset too.
        websocket.OnOpen += () => {
            isConnect = true;
            Debug.Log("Connect To server Images Success");
            LoadBundle = false;
            WaitTime = false;
            foreach (var item in ImagesBytes) {
                ImagesNeed.Add(item.Key);
            }

            ImagesBytes.Clear();
            PanelLoadImages.Static.DeleteName("");
        };

        websocket.OnError += e => {
            Debug.Log("Error connect to server images! " + e);
            isConnect = false;
            DestroyAndReconnect();
        };

        websocket.OnClose += e => {
            Debug.Log("Server Assets is close");
            isConnect = false;
            Debug.Log(e);
            DestroyAndReconnect();
        };

        websocket.OnMessage += bytes => {
            var message = JsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(bytes));

            if (null != message["type"]) {
                var type = message["type"].ToString();
                if (type == "images") {

                    LoadImages(message["buffer"]["data"].ToObject<byte[]>());
                }

                if (type == "NOT_FILE") {
                    var name = message["name"].ToString();
                    Debug.Log("WS ITEM bytes: Not found file: " + name);
                    LoadBundle = false;
                }

                if (type == "META") {
                    var name = message["name"].ToString();
                    // META starts a new bundle: TotalSize is the announced length and HaveSize
                    // counts received bytes, so chunks of 400 and 600 for a size of 1000 report
                    // 400/1000 then 1000/1000.
                    TotalSize = message["size"].ToObject<long>();
                    HaveSize = 0;
                    LoadBundle = true;
                    ByteRevices.Clear();
                }

                if (type == "CHUNK") {
                    byte[] data = message["buffer"]["data"].ToObject<byte[]>();
                    ByteRevices.AddRange(data);
                    HaveSize = HaveSize + data.Length;
                    Script.MainController.Instance.UpdateSizeBarInfoMation(HaveSize, TotalSize);
                }

                if (type == "END") {
                    var name = message["name"].ToString();
                    // A NOT_FILE reply clears LoadBundle, so an END after it writes nothing.
                    if (LoadBundle) {
                        SaveBundle(name, ByteRevices.ToArray());
                        LoadBundle = false;
                    }
                }

                //IMAGES

                if (type == "CHUNK_IMAGES") {
                    byte[] data = message["buffer"]["data"].ToObject<byte[]>();
                    var name = message["name"].ToString();
                    // Chunks for names no longer tracked, such as ones requeued after a reconnect,
                    // are discarded.
                    if (ImagesBytes.ContainsKey(name)) {
                        ImagesBytes[name].AddRange(data);
                        long Progress = message["progress"].ToObject<long>();
                        long Total = message["total"].ToObject<long>();
                        PanelLoadImages.Static.UpdateState(name, Progress, Total);
                    }
                }

                // This type literal must match the server's spelling exactly.
                if (type == "CHUCK_END_IMAGES") {
                    var name = message["name"].ToString();
                    if (ImagesBytes.ContainsKey(name)) {
                        SaveImages(ImagesBytes[name].ToArray(), name);
                        ImagesBytes.Remove(name);
                        PanelLoadImages.Static.DeleteName(name);
                    }
                }

                if (type == "NO_IMAGES") {
                    var name = message["name"].ToString();
                    Debug.Log("WS ITEM images bytes: Not found file: " + name);
                    PanelLoadImages.Static.DeleteName(name);
                    ImagesBytes.Remove(name);
                }
            }
        };

        await websocket.Connect();
    }

    /// <summary>
    /// Fills the open slots: with one image in flight, five queued and a limit of 3, two requests
    /// go out, leaving three in flight and three queued, shown as "3/3". Nothing happens when the
    /// queue is empty or the socket is down.
    /// </summary>
    public static void LoadListImages() {
        if (ImagesNeed.Count <= 0) {
            return;
        }

        if (!isConnect) {
            return;
        }

        if (ImagesBytes.Count > LimitDownload) {
            return;
        }

        while (ImagesBytes.Count < LimitDownload && ImagesNeed.Count > 0) {
            var getKey = ImagesNeed[0];
            ImagesNeed.RemoveAt(0);
            SendImagesWithByte(getKey);
            // The entry is created right after the request so its CHUNK_IMAGES replies are
            // accepted.
            ImagesBytes[getKey] = new List<byte>();
            PanelLoadImages.Static.CreateName(getKey);
        }

        PanelLoadImages.Static.SetHaveDownload(ImagesBytes.Count.ToString() + "/" + ImagesNeed.Count.ToString());
    }

    public static void SendImagesWithByte(
        string k
    ) {
        Send("[3,\"" + k + "\"]");
    }

    public static void SendBundlue(string k, string device) {
        LoadBundle = true;
        Send(
            "[2,\"" + k + "\",\"" + device + "\"]"
        );
    }

    /// <summary>
    /// Writes the bundle under persistentDataPath/Bundles with the MD5 of the package name as file
    /// name, creating the folder first, then records the package through Setting.UpdateBundles.
    /// </summary>
    public static void SaveBundle(string package, byte[] m) {
        var y = Application.persistentDataPath + "/Bundles/";
        if (!System.IO.Directory.Exists(y)) {
            System.IO.Directory.CreateDirectory(y);
        }

        System.IO.File.WriteAllBytes(
            Application.persistentDataPath + "/Bundles/" + Encode.MD5(package), m
        );
        Setting.UpdateBundles(package);
    }

    private static void SaveImages(byte[] b, string namep
    ) {
        // LoadImage resizes the 1x1 placeholder to the decoded image's size.
        Texture2D tex = new Texture2D(1, 1);
        tex.LoadImage(b);
        tex.Apply();
        Script.Evtavel.Evtavel.SaveTexture2dToDevice(tex, namep);
    }

    /// <summary>
    /// Single-image path: the reply carries no name, so the bytes are saved under OldName from the
    /// last SendImages, and only one such request can be outstanding.
    /// </summary>
    private static void LoadImages(byte[] b) {
        Texture2D tex = new Texture2D(1, 1);
        tex.LoadImage(b);
        tex.Apply();
        Script.Evtavel.Evtavel.SaveTexture2dToDevice(tex, OldName);
        WaitTime = false;
    }

    /// <summary>
    /// There is no connection check here; websocket must already have been created by Connect.
    /// </summary>
    public static void Send(string message) {
        websocket.SendText(message);
    }

    public static void SendImages(string k) {
        WaitTime = true;
        OldName = k;
        Send("[1,\"" + k + "\"]");
    }

    private static void Message(string m) {
        Debug.Log(m);
    }

    private static void ReConnect() {
        isConnect = false;
        websocket = null;
        Connect();
        isReconnecting = false;
    }

    /// <summary>
    /// Same teardown as the game socket: the flag stops repeat triggers, and ReConnect clears it
    /// once the new Connect call returns at its first await.
    /// </summary>
    private static async void DestroyAndReconnect() {
        if (isReconnecting) {
            return;
        }

        Debug.Log("re connect server images");
        isReconnecting = true;
        isConnect = false;

        await websocket.Close();
        websocket.CancelConnection();

        Debug.Log("Server Assets is off");

        await Function.SetTimeOut(3);
        ReConnect();
    }
}
