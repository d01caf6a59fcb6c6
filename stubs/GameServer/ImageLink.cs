// Stand-in for the game's server: the image link that src/SocketImages.cs opens. Requests are raw
// JSON arrays ([1,name], [2,package,device], [3,name], [9,time]); answers are JSON objects with a
// "type" and, for bytes, "buffer":{"type":"Buffer","data":[...]}. Images come from
// data/http/evtavel/NAME.png (the blank image when missing, as the art is not in the repo) and
// bundles from data/http/bundle/DEVICE/PACKAGE.
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer;

public sealed class ImageLink
{
    const int ChunkSize = 16 * 1024;
    readonly WebSocket _ws;
    readonly SemaphoreSlim _sendLock = new(1, 1);

    public ImageLink(WebSocket ws) => _ws = ws;

    public Task Run() => Program.ReceiveTexts(_ws, "images", OnMessage);

    async Task OnMessage(string message)
    {
        var req = JsonNode.Parse(message)!.AsArray();
        int kind = (int)req[0]!;
        string name = req.Count > 1 ? req[1]?.ToString() ?? "" : "";
        if (kind != 9) Console.WriteLine("[images] <- " + message);
        switch (kind)
        {
            case 1: // one image, answered without its name (the client saves it under the name it asked for)
                await Send(new JsonObject { ["type"] = "images", ["buffer"] = Buffer(Image(name) ?? File.ReadAllBytes(Program.BlankPng), 0, int.MaxValue) });
                return;
            case 2: // a bundle: META, CHUNKs, END; or NOT_FILE
            {
                string device = req.Count > 2 ? req[2]?.ToString() ?? "" : "";
                byte[]? bytes = Program.ReadHttpFile("bundle/" + device + "/" + name);
                if (bytes == null)
                {
                    await Send(new JsonObject { ["type"] = "NOT_FILE", ["name"] = name });
                    return;
                }
                await Send(new JsonObject { ["type"] = "META", ["name"] = name, ["size"] = bytes.Length });
                for (int at = 0; at < bytes.Length; at += ChunkSize)
                    await Send(new JsonObject { ["type"] = "CHUNK", ["name"] = name, ["buffer"] = Buffer(bytes, at, ChunkSize) });
                await Send(new JsonObject { ["type"] = "END", ["name"] = name });
                return;
            }
            case 3: // an image in chunks: CHUNK_IMAGES..., CHUCK_END_IMAGES (the client's spelling); or NO_IMAGES
            {
                byte[]? bytes = Image(name);
                if (bytes == null)
                {
                    await Send(new JsonObject { ["type"] = "NO_IMAGES", ["name"] = name });
                    return;
                }
                for (int at = 0; at < bytes.Length; at += ChunkSize)
                {
                    int end = Math.Min(bytes.Length, at + ChunkSize);
                    await Send(new JsonObject
                    {
                        ["type"] = "CHUNK_IMAGES", ["name"] = name, ["buffer"] = Buffer(bytes, at, ChunkSize),
                        ["progress"] = end, ["total"] = bytes.Length,
                    });
                }
                await Send(new JsonObject { ["type"] = "CHUCK_END_IMAGES", ["name"] = name });
                return;
            }
            default: // 9: sent after every pong; nothing to answer
                return;
        }
    }

    /// <summary>The image's bytes, the blank image when the file is missing, null for a bad name.</summary>
    static byte[]? Image(string name)
    {
        if (name.Length == 0 || name.Contains('/') || name.Contains('\\') || name.Contains("..")) return null;
        return Program.ReadHttpFile("evtavel/" + name + ".png") ?? File.ReadAllBytes(Program.BlankPng);
    }

    /// <summary>Bytes as Node's Buffer serializes them: {"type":"Buffer","data":[...]}.</summary>
    static JsonObject Buffer(byte[] bytes, int at, int count)
    {
        int end = (int)Math.Min(bytes.Length, (long)at + count);
        var data = new JsonArray();
        for (int i = at; i < end; i++) data.Add(bytes[i]);
        return new JsonObject { ["type"] = "Buffer", ["data"] = data };
    }

    async Task Send(JsonObject answer)
    {
        await _sendLock.WaitAsync();
        try { await _ws.SendAsync(Encoding.UTF8.GetBytes(answer.ToJsonString()), WebSocketMessageType.Text, true, CancellationToken.None); }
        finally { _sendLock.Release(); }
    }
}
