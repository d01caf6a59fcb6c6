/*
 * Runs the game's main WebSocket client as a static singleton: OpenConnect builds the socket and
 * wires its events, the Send methods frame outgoing events as text that starts with "42" followed
 * by a JSON array, and OnMessgerWebsocket strips two leading characters from each incoming frame
 * and routes it by the array's first element. The handlers depend on order: the "_" payload fills
 * Cache.Map and other tables that "map" later looks up, and "PLAY" sets Cache.Id, which decides
 * whether a disconnect also exits the game. Errors and closes share one teardown that waits and
 * then opens a fresh socket, and each ping reply also sends a request to SocketImages.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using UnityEngine;
using NativeWebSocket;
using Script.Main.Player;
using System.Collections.Generic;
using Script.MethodEvent;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main.Guest;
using Script.Main;
using Script.Main.DebugGame;

public static class Socket {
    /// <summary>
    /// Local timestamp of the latest ping; Pong subtracts it from the current local time to get the
    /// round trip.
    /// </summary>
    private static long TimeSend = 0;

    /// <summary>
    /// ReConnect drops this instance, and OpenConnect assigns a new one before its first await.
    /// </summary>
    public static WebSocket WebSocket;

    /// <summary>
    /// Guards DestroyAndReconnect so that an error and a close arriving together start only one
    /// teardown.
    /// </summary>
    public static bool isReconnecting = false;
    /// <summary>
    /// Set when the socket opens and cleared on teardown; the Send methods refuse to send while it
    /// is false.
    /// </summary>
    public static bool isConnect = false;

    // debug
    private static long _bitSend = 0;
    private static long _bitReceive = 0;
    private static int _countSend = 0;
    private static int _countReceive = 0;

    /// <summary>
    /// Counts UTF-8 bytes rather than bits: "xin chào" gives 9, because the accented letter takes
    /// two bytes.
    /// </summary>
    private static long CoverStringToBit(string str) {
        return Encoding.UTF8.GetBytes(str).Length;
    }

    private static void UpdateSize() {
        // Byte totals go through Cover.CoverToMb before the debug panel shows them.
        DevSocket.Instance.UpdateSize(_countSend, _countReceive, Cover.CoverToMb(_bitSend), Cover.CoverToMb(_bitReceive));
    }

    /// <summary>
    /// Sends a fixed text frame with neither the "42" framing nor the connection check.
    /// </summary>
    public static async void CallTest() {
        // create a text string.
        var data22 = "xin chào";
        // send.
        WebSocket.SendText(data22);
    }

    /// <summary>
    /// Wraps an event whose payload is already JSON text: Send("move", "[1,2]") sends
    /// 42["move",[1,2]]. Neither argument is escaped, so nameEvent must not contain quotes and data
    /// must be valid JSON.
    /// </summary>
    public static async void Send(string nameEvent, string data) {
        // Without a connection the message is dropped after a notice; nothing is queued for later.
        if (!isConnect) {
            CallUI.Notice(Msg.Sub("server_connect_error"), true);
            return;
        }

        var sendData = "42[\"" + nameEvent + "\"," + data + "]";
        await WebSocket.SendText(sendData);
    }

    /// <summary>
    /// Sends the payload as a JSON string: SendString("ping", "pong") produces 42["ping","pong"].
    /// The data goes between the quotes unescaped, so it must not contain a quote or backslash.
    /// </summary>
    public static async void SendString(string nameEvent, string data) {
        if (!isConnect) {
            CallUI.Notice(Msg.Sub("server_connect_error"), true);
            return;
        }

        var sendData = "42[\"" + nameEvent + "\",\"" + data + "\"]";
        await WebSocket.SendText(sendData);
    }

    /// <summary>
    /// Json.NET serializes the array, so its contents are escaped; only the event name is inserted
    /// raw.
    /// </summary>
    public static async void Send(string nameEvent, JArray data) {
        if (!isConnect) {
            CallUI.Notice(Msg.Sub("server_connect_error"), true);
            return;
        }

        var sendData = "42[\"" + nameEvent + "\"," + JsonConvert.SerializeObject(data) + "]";
        await WebSocket.SendText(sendData);
    }

    /// <summary>
    /// Sends "40" right after the socket opens; the OnOpen handler ignores the returned value.
    /// </summary>
    public static async Task<string> FirstConnect() {
        // 40
        var fistMessage = "40";
        await WebSocket.SendText(fistMessage);
        return "1";
    }

    private static long Abs(long time) {
        if (time >= 0) {
            return time;
        }

        return -time;
    }

    /// <summary>
    /// Shows the round trip since the last PingPong with an "ms" suffix and colours the label by
    /// size, then asks the image server for an update through SocketImages.AnyLoad.
    /// </summary>
    private static void Pong(long timePing) {
        var now = Script.Evtavel.Function.GetTimeLocal() - TimeSend;
        timePing = timePing + now;

        CacheGameObject.PingPong.text = now.ToString() + "ms";
        var color = "green";

        // The checks run in rising order so the later one wins: 150 ends yellow, 250 passes both
        // and ends red, and Abs makes a negative difference count by its size.
        if (Abs(now) > 100) {
            color = "yellow";
        }

        if (Abs(now) > 200) {
            color = "red";
        }

        CacheGameObject.PingPong.color = Cover.Color(color);

        SocketImages.AnyLoad();
    }

    public static async void OpenConnect() {
        var replace = Script.Evtavel.Cache.WebsocketUrl;
        if (replace.IndexOf("http://") != -1) {
            replace = replace.Substring(7);
        }

        var prefix = "ws://";

        if (replace.IndexOf("https://") != -1) {
            prefix = "wss://";
            replace = replace.Substring(8);
        }

        WebSocket = new WebSocket(prefix + replace);

        // isConnect is set before the opening message goes out, so Sends are accepted as soon as
        // the socket is usable.
        WebSocket.OnOpen += async () => {
            isConnect = true;
            Debug.Log("Connection open!");
            await FirstConnect();
        };

        // Errors and closes both lead into DestroyAndReconnect; its flag stops a second trigger
        // from starting another cycle.
        WebSocket.OnError += e => {
            Debug.Log("Error! " + e);
            DestroyAndReconnect();
        };

        WebSocket.OnClose += e => {
            Debug.Log("Connection closed!");
            Debug.Log(e);
            DestroyAndReconnect();
        };

        WebSocket.OnMessage += bytes => {
            // Each frame is decoded as UTF-8 text before routing.
            var message = Encoding.UTF8.GetString(bytes);
            OnMessgerWebsocket(message);
        };


        // Connect is awaited only after every handler is attached, so no early event goes
        // unhandled.
        await WebSocket.Connect();
    }

    /// <summary>
    /// Tears the session down and schedules a new socket. A logged-in player (Cache.Id set) first
    /// gets a disconnect notice and is taken out of the game. If Close raises OnClose while this
    /// runs, the flag makes that call return at once.
    /// </summary>
    private static async void DestroyAndReconnect() {
        if (isReconnecting) {
            return;
        }

        isReconnecting = true;
        isConnect = false;

        if (Script.Evtavel.Cache.Id != null) {
            CallUI.Notice(Msg.Sub("server_disconnect"), true);
        }

        if (Script.Evtavel.Cache.Id != null) {
            Script.Main.Screen.TabMenuLeft.submit.ExitGame.ThoatGame();
        }

        await WebSocket.Close();
        WebSocket.CancelConnection();

        Debug.Log("reconect after 3 seconds");

        // The log above gives this delay as three seconds, so a server that is down is retried at
        // that pace rather than immediately.
        await Script.Evtavel.Function.SetTimeOut(3);
        ReConnect();
    }

    /// <summary>
    /// OpenConnect is async void and returns at its first await, so isReconnecting is cleared
    /// before the new socket has opened; a failure of that socket starts a fresh teardown.
    /// </summary>
    private static void ReConnect() {
        isConnect = false;
        WebSocket = null;
        OpenConnect();
        isReconnecting = false;
    }

    /// <summary>
    /// Closes the socket only while a connection is up.
    /// </summary>
    private static async void OnApplicationQuit() {
        if (!isConnect) {
            return;
        }

        await WebSocket.Close();
    }

    // messgage from websocket

    private static async void OnMessgerWebsocket(string message) {
        // Frames of two characters or fewer carry no event array and are dropped; longer ones lose
        // exactly two leading characters, so 42["time",12345] becomes a two-element array.
        if (message.Length <= 2) {
            return;
        }

        message = message.Substring(2);
        // Json.NET fills the ArrayList with plain values for strings and numbers and with JArray
        // or JObject for nested arrays and objects, which is why handlers cast element 1 to
        // different types.
        var arrData = JsonConvert.DeserializeObject<ArrayList>(message);
        // Element 0 is the event name; names not listed here go to ListenArrayListMessage.
        var typeMessage = arrData[0].ToString();
        if (typeMessage == "LOGIN") {
            HandleMessageLogin(arrData);
        } else if (typeMessage == "PLAY") {
            HandleMessagePlay(arrData[1].ToString());
        } else if (typeMessage == "map") {
            HanleMessageMap(arrData);
        } else if (typeMessage == "_") {
            HanleInstanceGame(arrData);
        } else if (typeMessage == "-5") {
            ElementOnMap.UpdateMobMove(arrData);
        }
        else if (typeMessage == "time") {
            UpdateTimeDeltaFromServer(arrData);
        } else if (typeMessage == "pong") {
            // The pong payload is an array whose first element is a number: ["pong",[7]] passes 7.
            Pong(long.Parse(((JArray) arrData[1])[0].ToString()));
        } else { // another
            ListenArrayListMessage.Listen(arrData);
        }
    }

    private static void UpdateTimeDeltaFromServer(ArrayList data) {
        // Pairs the server time with the local time of receipt: ["time",12345] sets Cache.Time to
        // 12345 and stamps LastGetTime with the local clock.
        Script.Evtavel.Cache.Time = long.Parse(data[1].ToString());
        Script.Evtavel.Cache.LastGetTime = Script.Evtavel.Function.GetTimeLocal();
    }

    // move map

    private static void HanleMessageMap(ArrayList dataAll) {
        // The payload is [flag, [mapId, zone, x, y], others]; anything that is not an array is
        // ignored.
        var data = dataAll[1] as JArray;
        if (null == data) {
            return;
        }

        var flag = data[0].Value<bool>();
        var arr = data[1] as JArray;
        // A false flag only logs, and the player stays where it is.
        if (flag) {
            var player = CallUI.GetPlayer();
            if (!player) {
                CallUI.Notice(Msg.Sub("map_load_player"), true);
                return;
            }

            var idMap = arr[0].ToString();
            var zoneName = arr[1].ToString();
            var x = float.Parse(arr[2].ToString());
            var y = float.Parse(arr[3].ToString());
            // pos is read, edited and written back, so the change holds even if pos is a value
            // type.
            var posPlayer = player.My.pos;
            posPlayer.map = idMap;
            posPlayer.zone = zoneName;
            posPlayer.x = x;
            posPlayer.y = y;
            player.My.pos = posPlayer;
            player.UpdatePosFirst();

            var others = data[2] as JObject;

            // Map definitions come from the "_" message; without them this lookup fails and
            // loading stops, although the player position has already been updated.
            var findMap = Script.Evtavel.Cache.Map.Find(item => item.id == idMap);
            if (null == findMap) {
                CallUI.Notice(Msg.Sub("map_load_error"), true);
                return;
            }

            CallUI.LoadMap(findMap.map, findMap, others);
        } else {
            // message error
            Debug.Log("Xử lý điều kiện");
        }
    }

    /// <summary>
    /// Loads the static game tables from element 1, whose first item holds the tables and whose
    /// third is a hash string for Encode. "map" is read without a null check and must be present;
    /// every other key is optional, and a missing key leaves the earlier cache value in place.
    /// </summary>
    private static void HanleInstanceGame(ArrayList dataAll) {
        var data = dataAll[1] as JArray;
        Encode.UpdateSetMd5Hash(Cover.String(data[2]));
        var obj = data[0] as JObject;
        Script.Evtavel.Cache.Map = JsonConvert.DeserializeObject<List<MapClass>>(obj["map"].ToString());
        if (null != obj["exp"] && null != obj["exp"]["levelPlayer"]) {
            Script.Evtavel.Cache.Exp = obj["exp"]["levelPlayer"].ToObject<List<long>>();
        }

        if (null != obj["exp"] && null != obj["exp"]["levelSkill"]) {
            Script.Evtavel.Cache.ExpSkill = obj["exp"]["levelSkill"].ToObject<List<long>>();
        }

        if (null != obj["exp"] && null != obj["exp"]["expPet"]) {
            Script.Evtavel.Cache.ExpPet = obj["exp"]["expPet"].ToObject<List<int>>();
        }

        // Collects every asset address named by items, skills, mob and NPC scripts of type "only",
        // and clan icons with non-empty names.
        var arrDownload = new List<string>();
        if (null != obj["item"]) {
            Script.Evtavel.Cache.Item = obj["item"].ToObject<List<JObject>>();
            foreach (var item in Script.Evtavel.Cache.Item) {
                if (null != item["img"] && null != item["img"]["src"]) {
                    arrDownload.Add(item["img"]["src"].ToString());
                }
            }
        }

        if (null != obj["skill"]) {
            Script.Evtavel.Cache.Skill = obj["skill"].ToObject<List<JObject>>();
            foreach (var item in Script.Evtavel.Cache.Skill) {
                if (null != item["avatar"]) {
                    arrDownload.Add(item["avatar"].ToString());
                }
            }
        }

        if (null != obj["listMob"]) {
            Script.Evtavel.Cache.ListMob = obj["listMob"].ToObject<List<JObject>>();
            foreach (var item in Script.Evtavel.Cache.ListMob) {
                if (null != item["script"] && null != item["script"]["type"] &&
                    item["script"]["type"].ToString() == "only" && null != item["script"]["src"]) {
                    arrDownload.Add(item["script"]["src"].ToString());
                }
            }
        }

        if (null != obj["listNpc"]) {
            Script.Evtavel.Cache.ListNpc = obj["listNpc"].ToObject<List<JObject>>();
            foreach (var item in Script.Evtavel.Cache.ListNpc) {
                if (null != item["script"] && null != item["script"]["type"] &&
                    item["script"]["type"].ToString() == "only" && null != item["script"]["src"]) {
                    arrDownload.Add(item["script"]["src"].ToString());
                }
            }
        }

        if (null != obj["iconCost"]) {
            Clan.IconCost.Clear();
            var iconCost = obj["iconCost"].ToObject<List<ClassIconCost>>();
            Clan.IconCost.AddRange(iconCost);
            foreach (var item in Clan.IconCost) {
                if (item.icon.Length >= 1) {
                    arrDownload.Add(item.icon);
                }
            }
        }

        // Removes duplicates while keeping first-seen order: ["a.png","b.png","a.png"] becomes
        // ["a.png","b.png"], count 2.
        var newListArrayLink = new List<string>();

        foreach (var item in arrDownload) {
            if (!newListArrayLink.Contains(item)) {
                newListArrayLink.Add(item);
            }
        }

        var countNewArrayLink = newListArrayLink.Count;
        // The unique count is compared with the stored "assets2" setting; when they match, no
        // per-file device check runs. Otherwise only addresses not yet on the device are queued,
        // and the full count is passed along.
        if (countNewArrayLink != Setting.GetInt("assets2")) {
            var needDown = new List<string>();
            foreach (var item in newListArrayLink) {
                if (!Script.Evtavel.Evtavel.CheckHaveAssetsFromDevice(item)) {
                    needDown.Add(item);
                }
            }

            Debug.Log("Need" + needDown.Count);
            PanelLoadImages.Static.StartAssets(needDown, countNewArrayLink);
        }

        if (null != obj["thuoctinh"]) {
            Script.Evtavel.Cache.ThuocTinh = obj["thuoctinh"].ToObject<Dictionary<string, JArray>>();
        }

        if (null != obj["shop"]) {
            Script.Evtavel.Cache.Shop = obj["shop"].ToObject<JObject>();
        }

        if (null != obj["nangcap"]) {
            Script.Evtavel.Cache.NangCap = obj["nangcap"].ToObject<NangCapClass>();
        }

        if (null != obj["ghep"]) {
            Script.Evtavel.Cache.Ghep = obj["ghep"].ToObject<List<JArray>>();
        }

        if (null != obj["collider"]) {
            Script.Evtavel.Cache.Collider = obj["collider"].ToObject<Dictionary<string, Dictionary<string, string>>>();
        }

        if (null != obj["clanExp"]) {
            Clan.ExpClan.Clear();
            var clanExp = obj["clanExp"].ToObject<List<int>>();
            Clan.ExpClan.AddRange(clanExp);
        }

        if (null != obj["renluyen"]) {
            Script.Evtavel.Cache.RenLuyen = obj["renluyen"].ToObject<List<JArray>>();
            if(RenLuyenBoxMenu.Instance!=null) RenLuyenBoxMenu.Instance.UpdateWhenResetSocket();
        }

        if (null != obj["tiemNangBang"]) {
            Clan.TiemNang = obj["tiemNangBang"].ToObject<Dictionary<string, ClanDataTiemNang>>();
        }

        if (null != obj["skillLearnClass"]) {
            Script.Evtavel.Cache.SkillLearn.Clear();
            Script.Evtavel.Cache.SkillLearn = obj["skillLearnClass"].ToObject<List<SkillLearnClass>>();
        }

        if (null != obj["ruongLucky"]) {
            RuongLuckyScript.Instance.CallButton3(obj["ruongLucky"].ToObject<List<RuongLuckyClass>>());
        }

        if (null != obj["groupMap"]) {
            Script.Evtavel.Cache.GroupMap = obj["groupMap"].ToObject<List<GroupMap>>();
        }

        if (null != obj["nhiemvu"]) {
            Script.Evtavel.Cache.NhiemVu = obj["nhiemvu"].ToObject<List<JObject>>();
        }

        if (null != obj["listMobInMap"]) {
            Script.Evtavel.Cache.ListMobInMap = obj["listMobInMap"]
                .ToObject<Dictionary<string, Dictionary<string, ArrayList>>>();
        }

        if (null != obj["napthe"]) {
            NapTheInput.Instance.UpdateListType(obj["napthe"].ToObject<Dictionary<string, int[]>>());
        }

        if (null != obj["events"]) {
            // socket event
            EventMainControllers.Static.SetEvents(obj["events"]);
        }

        if (null != obj["wheelLucky"]) {
            LuckyWheelScriptControllers.Static.UpdateListSocket(obj["wheelLucky"].ToObject<List<LuckyWheelDefine>>());
        }

        // Ends by sending the first ping, whose reply also triggers the image-server request in
        // Pong.
        PingPong();
    }


    // play
    private static void PingPong() {
        // TimeSend is set before sending so that Pong measures from this send.
        TimeSend = Script.Evtavel.Function.GetTimeLocal();
        SendString("ping", "pong");
    }

    public static void CallPingPong() {
        PingPong();
    }

    /// <summary>
    /// Enters the game with the chosen character: the string is AES-decoded by Encode and parsed as
    /// JSON with keys my, friendList, sms, notice and infoBang, of which my, friendList and sms are
    /// read without null checks.
    /// </summary>
    private static void HandleMessagePlay(string data) {
        PingPong();
        GroupPlayers.Instance.FirstLogin();
        var convertData = JsonConvert.DeserializeObject<JObject>(Encode.AesDecode(data));
        var player = convertData["my"].ToObject<UsersClass>();
        player.type = "player";
        // Setting Cache.Id marks the session as in-game; DestroyAndReconnect uses it to decide
        // whether a disconnect also exits the game.
        Script.Evtavel.Cache.Id = player.id;
        player.PlayerID = 27620;
        var playerUI = CallUI.CreatePlayer(player);
        CallUI.ActiveUI("playerUI", false);
        CallUI.Goto(player.pos.map, null, player.pos.x, player.pos.y);
        // Cache.My must be set here, before the level check at the end reads it.
        Script.Evtavel.Cache.My = playerUI;

        Script.Main.Screen.TabMenuLeft.submit.ExitGame.LoginGame();
        CallUI.UpdateTextLoading(Msg.Sub("await"));

        var listFriend =
            JsonConvert.DeserializeObject<List<FriendsClass>>(convertData["friendList"].ToString());

        foreach (var item in listFriend) {
            FriendsControllers.Instance.Add(item);
        }

        var listSmsOld =
            JsonConvert.DeserializeObject<JArray>(convertData["sms"].ToString());

        if (null != listSmsOld) {
            // Each entry is [name, id, [messages]]; every message becomes its own SMS row, with
            // name and text passed through Msg.Sub.
            foreach (JToken item in listSmsOld) {
                var name = Script.Evtavel.Cover.String(item[0]);
                var id = Script.Evtavel.Cover.String(item[1]);
                var message = item[2].ToObject<List<string>>();
                name = Msg.Sub(name);
                foreach (var s in message) {
                    var text = Msg.Sub(s);
                    SmsListControllers.Instance.Add(name, id, text);
                }
            }
        }

        // Notices arrive as one string separated by '|': "a|b" gives two bottom notices, and an
        // empty string gives one empty notice.
        foreach (var item in Script.Evtavel.Cover.String(convertData["notice"]).Split('|')) {
            var itemMessage = Script.Evtavel.Cover.String(item);
            NoticeBottom.Instance.Add(itemMessage);
        }

        // Clan data comes as JSON text; a missing or empty value means the player has no clan.
        if (null != convertData["infoBang"] && convertData["infoBang"].ToString() != "") {
            var t = JsonConvert.DeserializeObject<JObject>(convertData["infoBang"].ToString());
            Clan.HandleDataClanCreateFromJObject(t);
            // chat bang
            InsertClanChat(t["chat"].ToObject<List<JObject>>());
        } else {
            Clan.NonClan();
        }

        // Players at level 2 or below see the tip panel.
        if (Script.Evtavel.Cache.My.My.info.coban.level <= 2) {
            Tipt.Static.ShowTip();
        }

        MyAction.ReloadQuestInScreen();

        EventMainControllers.Static.OpenMenu();
    }

    /// <summary>
    /// Walks the chat list from last to first, so the final entry is handed over first; created_at
    /// is passed as a number.
    /// </summary>
    private static void InsertClanChat(List<JObject> t) {
        for (int i = t.Count - 1; i >= 0; i--) {
            var item = t[i];
            var name = Script.Evtavel.Cover.String(item["name"]);
            var text = Script.Evtavel.Cover.String(item["text"]);
            var created_at = Script.Evtavel.Cover.Long(item["created_at"]);
            SmsListControllers.Instance.InsertFromChat(name, "-276", text, "", created_at);
        }
    }

    /// <summary>
    /// data[1] is the outcome string; only SUCCESS carries data[2], an AES-encoded JSON object for
    /// the login controller. Any other outcome is ignored.
    /// </summary>
    private static void HandleMessageLogin(ArrayList data) {
        var type = data[1] as string;
        if (type == "LOGIN_FAIL") {
            CallUI.Notice(Msg.Sub("login_error_d"), true);
        } else if (type == "PLAY_FAIL") {
            // exit game
            CallUI.FindObjectByName("playerUI").GetComponent<MainLoginPlayerController>().ExitGameSelectPlayer();
            // PLAY_FAIL shows the same notice as LOGIN_FAIL after leaving the character selection.
            CallUI.Notice(Msg.Sub("login_error_d"), true);
        } else if (type == "SUCCESS") {
            // get list player
            var obj = JsonConvert.DeserializeObject<JObject>(Encode.AesDecode(data[2] as string));
            CallUI.FindObjectByName("playerUI").GetComponent<MainLoginPlayerController>().ScenePlayerGame(obj);
        }
    }
}
