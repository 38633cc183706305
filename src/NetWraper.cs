/*
 * Exposes a socket connection to the SLua scripting layer. Create builds a SocketProxy from a key,
 * registers it with NetManager and wraps it; the caller then sets the connect, fail and close
 * callbacks and calls Connect. Send takes no payload: it sends whatever JSON the JsonLua singleton
 * produces at that moment, so the script must fill JsonLua first. Every received JSON string goes
 * back into JsonLua.
 */
using UnityEngine;
using System.Net.Sockets;
using SLua;
using Core.Framework;

[CustomLuaClass]
public class NetWraper
{
    public delegate void ConnectCallBack();
    public delegate void ConnectFailCallBack();
    public delegate void CloseCallBack();
    public delegate void ReceiveCallBack(string jsonStr);
    private SocketProxy socket;
    public NetWraper(SocketProxy _socket)
    {
        socket = _socket;
        // The constructor always replaces the socket's receive callback, so incoming text reaches
        // JsonLua and never a handler set elsewhere.
        socket.receiveCallBack = new ReceiveCallBack(receiveCallBack);
    }

    public static NetWraper Create(string password = "YOUR_SOCKET_KEY_")
    {
        SocketProxy socket = new SocketProxy(password);
        NetManager manager = NetManager.GetInstance();
        manager.Add(socket);
        return new NetWraper(socket);
    }

    public void Connect(string ip,int port)
    {
        socket.ConnectToServer(ip, port);
    }

    public void Send()
    {
        string s = JsonLua.GetInstance().LuaToJson();
        socket.Send(s);
    }

    public void SetConnectCallBack(ConnectCallBack callback)
    {
        socket.connectCallBack = callback;
    }

    public void SetConnectFailCallBack(ConnectFailCallBack callback)
    {
        socket.connectFailCallBack = callback;
    }

    public void SetCloseCallBack(CloseCallBack callback)
    {
        socket.closeCallBack = callback;
    }

    private void receiveCallBack(string jsonStr)
    {
        JsonLua.GetInstance().JasonToLua(jsonStr, true);
    }

    public void CloseSocket()
    {
        socket.CloseSocket();
    }

    public bool IsConneted()
    {
        return socket.m_bConnected;
    }

    public static bool IsInternetReachable()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            return true;
        }
        return false;
    }
}
