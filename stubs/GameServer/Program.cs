// Stand-in for the game's server. It is not the real server and rebuilds no game rules: it serves,
// on 127.0.0.1 only, the files the client's start path fetches under Cache.Home (from data/http/)
// and the two WebSocket links the client opens (the game link, see GameLink.cs, and the image
// link, see ImageLink.cs), answering with plain data from data/socket/.
//
// Usage: GameServer PORT [--data DIR]      e.g. dotnet run --project stubs/GameServer -- 5080
using System.Net;
using System.Text;

namespace GameServer;

public static class Program
{
    public const string Host = "127.0.0.1";
    public static int Port;
    /// <summary>Folder holding http/ and socket/; defaults to data/ beside the built program.</summary>
    public static string DataDir = "";

    public static async Task<int> Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out Port) || Port <= 0 || Port > 65535)
        {
            Console.Error.WriteLine("usage: GameServer PORT [--data DIR]");
            return 2;
        }
        DataDir = Path.Combine(AppContext.BaseDirectory, "data");
        for (int i = 1; i < args.Length - 1; i++)
        {
            if (args[i] == "--data") DataDir = Path.GetFullPath(args[i + 1]);
        }
        if (!Directory.Exists(Path.Combine(DataDir, "http")) || !Directory.Exists(Path.Combine(DataDir, "socket")))
        {
            Console.Error.WriteLine("data folder not found: " + DataDir);
            return 2;
        }

        var game = new GameData(Path.Combine(DataDir, "socket"));
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://{Host}:{Port}/");
        listener.Start();
        Console.WriteLine($"game server stand-in on http://{Host}:{Port}/ (data: {DataDir})");
        Console.WriteLine($"  game link  ws://{Host}:{Port}/game   image link  ws://{Host}:{Port}/images");

        using var stop = new CancellationTokenSource();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Cancel(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Cancel();
        stop.Token.Register(() => { try { listener.Stop(); } catch { } });

        while (!stop.IsCancellationRequested)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); }
            catch when (stop.IsCancellationRequested) { break; }
            catch (HttpListenerException) { break; }
            catch (ObjectDisposedException) { break; }
            _ = Task.Run(() => Handle(ctx, game));
        }
        return 0;
    }

    static async Task Handle(HttpListenerContext ctx, GameData game)
    {
        try
        {
            string[] parts = ctx.Request.Url!.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries)
                .Select(Uri.UnescapeDataString).ToArray();
            if (ctx.Request.IsWebSocketRequest)
            {
                string which = parts.Length > 0 ? parts[0] : "";
                if (which == "game" || which == "images")
                {
                    var ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket;
                    Console.WriteLine($"[{which}] link open");
                    if (which == "game") await new GameLink(ws, game).Run();
                    else await new ImageLink(ws).Run();
                    Console.WriteLine($"[{which}] link closed");
                    return;
                }
                Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("no such link"));
                return;
            }
            ServeFile(ctx, parts);
        }
        catch (Exception e)
        {
            Console.WriteLine("request failed: " + e.Message);
            try { ctx.Response.Abort(); } catch { }
        }
    }

    /// <summary>
    /// Any path maps to the same path under data/http/ (empty segments are dropped, so the client's
    /// "Home + /src/x" also finds src/x). Text files get their {{HOST}} and {{PORT}} filled in. A
    /// missing .png answers the blank image, since the game's art is not in the repo.
    /// </summary>
    static void ServeFile(HttpListenerContext ctx, string[] parts)
    {
        string rel = string.Join('/', parts);
        byte[]? body = null;
        if (ctx.Request.HttpMethod is "GET" or "HEAD")
        {
            body = ReadHttpFile(rel);
            if (body == null && rel.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                body = File.ReadAllBytes(BlankPng);
        }
        Console.WriteLine($"[http] {ctx.Request.HttpMethod} /{rel} -> {(body == null ? 404 : 200)}");
        if (body == null)
        {
            Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found: /" + rel));
            return;
        }
        Reply(ctx, 200, ContentType(rel), body, ctx.Request.HttpMethod == "HEAD");
    }

    /// <summary>Reads a link's text frames (joined across fragments) and answers each, until the link closes.</summary>
    public static async Task ReceiveTexts(System.Net.WebSockets.WebSocket ws, string link, Func<string, Task> onMessage)
    {
        var buffer = new byte[64 * 1024];
        var text = new MemoryStream();
        while (ws.State == System.Net.WebSockets.WebSocketState.Open)
        {
            System.Net.WebSockets.WebSocketReceiveResult r;
            try { r = await ws.ReceiveAsync(buffer, CancellationToken.None); }
            catch (System.Net.WebSockets.WebSocketException) { break; }
            if (r.MessageType == System.Net.WebSockets.WebSocketMessageType.Close)
            {
                try { await ws.CloseOutputAsync(System.Net.WebSockets.WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); } catch { }
                break;
            }
            text.Write(buffer, 0, r.Count);
            if (!r.EndOfMessage) continue;
            string message = Encoding.UTF8.GetString(text.ToArray());
            text.SetLength(0);
            try { await onMessage(message); }
            catch (Exception e) { Console.WriteLine($"[{link}] could not answer {(message.Length <= 160 ? message : message[..160] + "...")}: {e.Message}"); }
        }
    }

    public static string BlankPng => Path.Combine(DataDir, "http", "evtavel", "blank.png");

    /// <summary>Reads data/http/REL, or null when it is missing or leaves the folder.</summary>
    public static byte[]? ReadHttpFile(string rel)
    {
        string root = Path.GetFullPath(Path.Combine(DataDir, "http")) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(root, rel));
        if (!full.StartsWith(root, StringComparison.Ordinal) || !File.Exists(full)) return null;
        if (IsText(full)) return Encoding.UTF8.GetBytes(Fill(File.ReadAllText(full)));
        return File.ReadAllBytes(full);
    }

    /// <summary>Fills the address placeholders of a data file with this run's values.</summary>
    public static string Fill(string text) => text.Replace("{{HOST}}", Host).Replace("{{PORT}}", Port.ToString());

    static bool IsText(string path) => Path.GetExtension(path).ToLowerInvariant() is ".json" or ".txt" or ".tmj" or ".tsj";

    static string ContentType(string rel) => Path.GetExtension(rel).ToLowerInvariant() switch
    {
        ".json" or ".tmj" or ".tsj" => "application/json; charset=utf-8",
        ".txt" => "text/plain; charset=utf-8",
        ".png" => "image/png",
        _ => "application/octet-stream",
    };

    static void Reply(HttpListenerContext ctx, int status, string type, byte[] body, bool headOnly = false)
    {
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = body.Length;
        if (!headOnly) ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }
}
