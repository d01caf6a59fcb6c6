// Stands in for the NativeWebSocket client library (namespace NativeWebSocket), the members Socket.cs and
// SocketImages.cs use. A real client on System.Net.WebSockets.ClientWebSocket. As in the library: Connect() raises
// OnOpen once connected, then runs the receive loop and returns when the link is gone; OnOpen, OnError and OnClose
// are raised by Connect on the caller's SynchronizationContext (the frame loop's thread); received messages (text or
// binary, fragments joined) are queued and raised by DispatchMessageQueue on the caller's thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sys = System.Net.WebSockets;

namespace NativeWebSocket
{
    public delegate void WebSocketOpenEventHandler();
    public delegate void WebSocketMessageEventHandler(byte[] data);
    public delegate void WebSocketErrorEventHandler(string errorMsg);
    public delegate void WebSocketCloseEventHandler(WebSocketCloseCode closeCode);

    public enum WebSocketState { Connecting, Open, Closing, Closed }

    public enum WebSocketCloseCode
    {
        NotSet = 0, Normal = 1000, Away = 1001, ProtocolError = 1002, UnsupportedData = 1003, Undefined = 1004,
        NoStatus = 1005, Abnormal = 1006, InvalidData = 1007, PolicyViolation = 1008, TooBig = 1009,
        MandatoryExtension = 1010, ServerError = 1011, TlsHandshakeFailure = 1015
    }

    public class WebSocket
    {
        public event WebSocketOpenEventHandler OnOpen;
        public event WebSocketMessageEventHandler OnMessage;
        public event WebSocketErrorEventHandler OnError;
        public event WebSocketCloseEventHandler OnClose;

        private readonly Uri _uri;
        private ClientWebSocket _socket;
        private CancellationTokenSource _cancel;
        private readonly List<byte[]> _messages = new List<byte[]>();
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);

        public WebSocket(string url)
        {
            _uri = new Uri(url);
            if (_uri.Scheme != "ws" && _uri.Scheme != "wss") throw new ArgumentException("Unsupported protocol: " + _uri.Scheme);
        }

        public WebSocketState State
        {
            get
            {
                switch (_socket?.State)
                {
                    case Sys.WebSocketState.Connecting: return WebSocketState.Connecting;
                    case Sys.WebSocketState.Open: return WebSocketState.Open;
                    case Sys.WebSocketState.CloseSent:
                    case Sys.WebSocketState.CloseReceived: return WebSocketState.Closing;
                    default: return WebSocketState.Closed;
                }
            }
        }

        public async Task Connect()
        {
            try
            {
                _cancel = new CancellationTokenSource();
                _socket = new ClientWebSocket();
                await _socket.ConnectAsync(_uri, _cancel.Token);
                OnOpen?.Invoke();
                var code = await Receive(_socket, _cancel.Token);
                OnClose?.Invoke(code);
            }
            catch (Exception e)
            {
                OnError?.Invoke(e.Message);
                OnClose?.Invoke(WebSocketCloseCode.Abnormal);
            }
            finally
            {
                _cancel?.Cancel();
                _socket?.Dispose();
            }
        }

        // Runs off the caller's context; returns the close code once the link is gone.
        private async Task<WebSocketCloseCode> Receive(ClientWebSocket socket, CancellationToken token)
        {
            var buffer = new byte[8192];
            try
            {
                while (socket.State == Sys.WebSocketState.Open)
                {
                    using var ms = new MemoryStream();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token).ConfigureAwait(false);
                        ms.Write(buffer, 0, r.Count);
                    } while (!r.EndOfMessage);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        if (socket.State == Sys.WebSocketState.CloseReceived)
                            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, token).ConfigureAwait(false);
                        return r.CloseStatus.HasValue ? (WebSocketCloseCode)(int)r.CloseStatus.Value : WebSocketCloseCode.NoStatus;
                    }
                    lock (_messages) _messages.Add(ms.ToArray());
                }
            }
            catch (Exception) { }
            return WebSocketCloseCode.Abnormal;
        }

        public void DispatchMessageQueue()
        {
            byte[][] batch;
            lock (_messages)
            {
                if (_messages.Count == 0) return;
                batch = _messages.ToArray();
                _messages.Clear();
            }
            foreach (var m in batch) OnMessage?.Invoke(m);
        }

        public Task Send(byte[] bytes) => SendFrame(bytes, WebSocketMessageType.Binary);
        public Task SendText(string message) => SendFrame(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text);

        // Sends one at a time, in call order; does nothing unless the link is open.
        private async Task SendFrame(byte[] bytes, WebSocketMessageType type)
        {
            var socket = _socket;
            if (socket == null || socket.State != Sys.WebSocketState.Open) return;
            await _sendLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (socket.State == Sys.WebSocketState.Open)
                    await socket.SendAsync(new ArraySegment<byte>(bytes), type, true, _cancel.Token).ConfigureAwait(false);
            }
            catch (Exception) { }
            finally { _sendLock.Release(); }
        }

        public async Task Close()
        {
            if (State != WebSocketState.Open) return;
            try { await _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, _cancel.Token); }
            catch (Exception) { }
        }

        public void CancelConnection() => _cancel?.Cancel();
    }
}
