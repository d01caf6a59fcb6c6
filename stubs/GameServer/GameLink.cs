// Stand-in for the game's server: the game link that src/Socket.cs opens. Frames are text:
// the client opens with "40" and sends events as 42["name",payload]; answers go back the same way.
// Every answer is plain data from data/socket/; no game rules are rebuilt.
using System.Net.WebSockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer;

/// <summary>The files under data/socket/, read once, plus the characters created while running.</summary>
public sealed class GameData
{
    static readonly JsonDocumentOptions Lenient = new() { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

    public readonly string Key;
    public readonly JsonNode SharedVersion;
    public readonly int MaxCharacters;
    public readonly JsonObject Shared;
    readonly JsonArray _characters;
    readonly JsonArray _presets;
    readonly JsonObject _play;
    readonly JsonObject _mapOthers;
    readonly JsonObject _replies;
    readonly Dictionary<string, List<JsonObject>> _accounts = new();
    int _nextId = 1000;

    public GameData(string dir)
    {
        JsonNode Load(string name) => JsonNode.Parse(Program.Fill(File.ReadAllText(Path.Combine(dir, name))), null, Lenient)!;
        var link = Load("link.json").AsObject();
        Key = (string)link["key"]!;
        SharedVersion = link["sharedVersion"]!.DeepClone();
        MaxCharacters = (int)link["maxCharacters"]!;
        Shared = Load("shared.json").AsObject();
        _characters = Load("characters.json").AsArray();
        _presets = Load("presets.json").AsArray();
        _play = Load("play.json").AsObject();
        _mapOthers = Load("map.json").AsObject();
        _replies = Load("replies.json").AsObject();
    }

    /// <summary>An account's characters: a copy of characters.json the first time it logs in.</summary>
    public List<JsonObject> Characters(string account)
    {
        lock (_accounts)
        {
            if (!_accounts.TryGetValue(account, out var list))
            {
                list = _characters.Select(c => c!.DeepClone().AsObject()).ToList();
                _accounts[account] = list;
            }
            return list;
        }
    }

    /// <summary>
    /// Appends a character to the account's in-memory list. Answers the code the client's
    /// TaoNhanVatMoi.XuLyDoiTuong reads: "e" and the new id, or "a" (name length), "c" (name taken),
    /// "d" (list full).
    /// </summary>
    public JsonArray Create(string account, string name, int preset)
    {
        var list = Characters(account);
        lock (_accounts)
        {
            if (name.Length < 5 || name.Length > 15) return new JsonArray("a");
            if (_accounts.Values.Any(l => l.Any(c => (string?)c["name"] == name))) return new JsonArray("c");
            if (list.Count >= MaxCharacters) return new JsonArray("d");
            int p = Math.Clamp(preset, 1, _presets.Count) - 1;
            string id = "c" + (++_nextId);
            list.Add(new JsonObject
            {
                ["id"] = id,
                ["name"] = name,
                ["level"] = 1,
                ["money"] = 0,
                ["skin"] = _presets[p]!.DeepClone(),
            });
            return new JsonArray("e", id);
        }
    }

    /// <summary>
    /// The PLAY data: play.json with the chosen character's id, name, skin and level put into "my".
    /// </summary>
    public JsonObject Play(JsonObject character)
    {
        var play = _play.DeepClone().AsObject();
        var my = play["my"]!.AsObject();
        my["id"] = (string?)character["id"];
        my["_id"] = (string?)character["id"];
        my["name"] = (string?)character["name"];
        my["skin"] = character["skin"]!.DeepClone();
        my["info"]!["coban"]!["level"] = character["level"]!.DeepClone();
        return play;
    }

    public JsonObject MapOthers() => _mapOthers.DeepClone().AsObject();

    /// <summary>Canned answers from replies.json: key "event/code" first, then "event".</summary>
    public JsonArray? Replies(string name, string? code)
    {
        var r = (code != null ? _replies[name + "/" + code] : null) ?? _replies[name];
        return r?.DeepClone().AsArray();
    }
}

public sealed class GameLink
{
    static readonly JsonSerializerOptions Plain = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>For the tests, which play the server's side: every frame the client sent, and the newest link.</summary>
    public static readonly System.Collections.Concurrent.ConcurrentQueue<string> Received = new();
    public static GameLink? Last;

    readonly WebSocket _ws;
    readonly GameData _data;
    readonly SemaphoreSlim _sendLock = new(1, 1);
    string? _account;

    public GameLink(WebSocket ws, GameData data)
    {
        _ws = ws;
        _data = data;
        Last = this;
    }

    public Task Run() => Program.ReceiveTexts(_ws, "game", OnMessage);

    async Task OnMessage(string message)
    {
        Console.WriteLine("[game] <- " + Short(message));
        Received.Enqueue(message);
        if (message == "40")
        {
            // The handshake: "40" back (the client skips frames of two characters or fewer), then
            // the server time and the shared game data, whose last field is the link's AES key.
            await SendRaw("40");
            await Send("time", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            await Send("_", new JsonArray(_data.Shared.DeepClone(), _data.SharedVersion.DeepClone(), _data.Key));
            return;
        }
        if (message == "2") { await SendRaw("3"); return; }
        if (!message.StartsWith("42")) return;

        var frame = JsonNode.Parse(message.Substring(2))!.AsArray();
        string name = (string)frame[0]!;
        JsonNode? payload = frame.Count > 1 ? frame[1] : null;
        string? code = payload is JsonArray a && a.Count > 0 && a[0] is JsonValue v ? v.ToString() : null;

        switch (name, code)
        {
            case ("ping", _):
                await Send("pong", new JsonArray(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
                return;
            case ("-1", "2"): await Login(payload!.AsArray()); return;
            case ("-1", "3"): await CreateCharacter(payload!.AsArray()); return;
            case ("-1", "4"): await Play(payload![1]?.ToString()); return;
            case ("-1", "5"): // leaving the game for the login screen: nothing to answer
            case ("-1", "8"): // back from the character list to the login screen
                return;
            case ("-1", "6"): // the registration form's captcha: a data URL of a blank image
                await Send("hex", new JsonArray("data:image/png;base64," + Convert.ToBase64String(File.ReadAllBytes(Program.BlankPng))));
                return;
            case ("-1", "7"): // registration: accepted ("e"), as any non-empty name/password logs in
                await Send("reg", new JsonArray("e"));
                return;
            case ("-2", "1"): await Goto(payload![1]!.AsArray()); return;
        }

        var replies = _data.Replies(name, code);
        if (replies == null)
        {
            Console.WriteLine($"[game] no answer for {name}" + (code != null ? "/" + code : ""));
            return;
        }
        foreach (var reply in replies)
        {
            var r = reply!.AsArray();
            await SendFrame(r);
        }
    }

    /// <summary>
    /// Payload [2, [AES("user|password|version")], device]. Any non-empty name and password logs in:
    /// 42["LOGIN","SUCCESS",AES({"id":account,"players":[...]})]; otherwise 42["LOGIN","LOGIN_FAIL"].
    /// </summary>
    async Task Login(JsonArray payload)
    {
        string[] fields;
        try { fields = LinkAes.Decode((string)payload[1]![0]!, _data.Key).Split('|'); }
        catch (Exception) { fields = Array.Empty<string>(); }
        if (fields.Length < 2 || fields[0].Length == 0 || fields[1].Length == 0)
        {
            await SendFrame(new JsonArray("LOGIN", "LOGIN_FAIL"));
            return;
        }
        _account = fields[0];
        Console.WriteLine($"[game] login {_account} (client {(fields.Length > 2 ? fields[2] : "?")})");
        await SendCharacterList();
    }

    async Task SendCharacterList()
    {
        var players = new JsonArray(_data.Characters(_account!).Select(c => (JsonNode)c.DeepClone()).ToArray());
        var list = new JsonObject { ["id"] = "acc-" + _account, ["players"] = players };
        await SendFrame(new JsonArray("LOGIN", "SUCCESS", LinkAes.Encode(list.ToJsonString(Plain), _data.Key)));
    }

    /// <summary>Payload [3, [name, preset 1..5]]; answer 42["NEW",["e",id]] or 42["NEW",[error]].</summary>
    async Task CreateCharacter(JsonArray payload)
    {
        if (_account == null) { await Send("NEW", new JsonArray("b")); return; }
        var args = payload[1]!.AsArray();
        string name = args[0]?.ToString() ?? "";
        int preset = int.TryParse(args[1]?.ToString(), out var p) ? p : 1;
        await Send("NEW", _data.Create(_account, name, preset));
    }

    /// <summary>Payload [4, characterId]; answer 42["PLAY",AES(play data)] or 42["LOGIN","PLAY_FAIL"].</summary>
    async Task Play(string? id)
    {
        var character = _account == null ? null : _data.Characters(_account).FirstOrDefault(c => (string?)c["id"] == id);
        if (character == null)
        {
            await SendFrame(new JsonArray("LOGIN", "PLAY_FAIL"));
            return;
        }
        string play = _data.Play(character).ToJsonString(Plain);
        await Send("PLAY", LinkAes.Encode(play, _data.Key));
    }

    /// <summary>
    /// Payload [1, [mapId, zone, x, y]] (CallUI.Goto). Answer 42["map",[true,[mapId,zone,x,y],others]]
    /// with others from map.json; a missing zone becomes "1", missing x/y the map's pos from shared.json.
    /// An unknown map id answers [false, [...], {}].
    /// </summary>
    async Task Goto(JsonArray where)
    {
        string mapId = where[0]?.ToString() ?? "";
        var map = (_data.Shared["map"] as JsonArray)?.FirstOrDefault(m => m?["id"]?.ToString() == mapId);
        JsonNode Num(int i, int posIndex) =>
            where.Count > i && where[i] != null ? where[i]!.DeepClone()
            : (map?["pos"] as JsonArray)?[posIndex]?.DeepClone() ?? JsonValue.Create(0);
        string zone = where.Count > 1 && where[1] != null ? where[1]!.ToString() : "1";
        var at = new JsonArray(mapId, zone, Num(2, 0), Num(3, 1));
        if (map == null)
        {
            await Send("map", new JsonArray(false, at, new JsonObject()));
            return;
        }
        await Send("map", new JsonArray(true, at, _data.MapOthers()));
    }

    Task Send(string name, JsonNode? payload) => SendFrame(new JsonArray(name, payload));
    Task Send(string name, long payload) => SendFrame(new JsonArray(name, payload));
    Task Send(string name, string payload) => SendFrame(new JsonArray(name, payload));

    Task SendFrame(JsonArray frame) => SendRaw("42" + frame.ToJsonString(Plain));

    /// <summary>For the tests: the link drops, as when the network goes.</summary>
    public void Drop() => _ws.CloseOutputAsync(WebSocketCloseStatus.EndpointUnavailable, "", CancellationToken.None).Wait();

    public async Task SendRaw(string text)
    {
        Console.WriteLine("[game] -> " + Short(text));
        await _sendLock.WaitAsync();
        try { await _ws.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None); }
        finally { _sendLock.Release(); }
    }

    static string Short(string s) => s.Length <= 160 ? s : s.Substring(0, 160) + "...";
}
