/*
 * When UpdateLoop is called and the main socket is connected, it dispatches queued messages for
 * both websockets. On quit it closes both sockets, the main one first.
 */
using UnityEngine;
namespace Script
{
    public class SocketEvent : MonoBehaviour
    {
        public void UpdateLoop()
        {
            if (!Socket.isConnect)
            {
                return;
            }
            Socket.WebSocket.DispatchMessageQueue();
            SocketImages.websocket.DispatchMessageQueue();
        }
        async void OnApplicationQuit()
        {
            if (!Socket.isConnect) return;
            await Socket.WebSocket.Close();
            await SocketImages.websocket.Close();
        }
    }
}
