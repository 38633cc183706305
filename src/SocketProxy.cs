/*
 * Runs one TCP connection that exchanges AES-encrypted JSON strings with a server, bridging socket
 * thread-pool callbacks to the main thread. Connect, send and receive all use the Begin/End
 * asynchronous API. The callbacks only set flags, append bytes to recvBuffer or push a NET_STATE
 * into stateQueue. Update, which the owner must call regularly because the class is not a
 * MonoBehaviour, posts receives, cuts recvBuffer into length-prefixed packets, decrypts each for
 * the receive callback, and turns one queued state into the connect, connect-fail or close
 * callback. Outgoing strings are queued and sent one at a time, each fully written before the next
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Core.Framework;
public class SocketProxy
{
	/// <summary>
	/// Static, so one password is shared by every SocketProxy. The constructor that takes a
	/// password replaces it for all instances, and AESEncrypt and AESDecrypt read it.
	/// </summary>
	static string AES_PWD = string.Empty;
    /// <summary>
    /// Set on the callback thread after a successful connect and cleared by CloseSocket; sending
    /// and receiving only happen while it is true.
    /// </summary>
    public bool m_bConnected;
    /// <summary>
    /// Together with m_fStartWaitConnect (the Time.time of the attempt), lets ConnectToServer
    /// ignore new calls for five seconds while an attempt is pending.
    /// </summary>
    public bool m_bWaitConnect;
    public float m_fStartWaitConnect;

    /// <summary>
    /// DateTime.Now.Ticks of the last connect or received data.
    /// </summary>
    protected long m_lLastRecvTime;

    private Socket socket;

    /// <summary>
    /// Size of both socket buffers and of the scratch array recvByte used by each receive.
    /// </summary>
    private const int buffSize = 65535; 

    private byte[] recvByte;
    /// <summary>
    /// Collects raw bytes from receiveCallback until processRecvedMessage can cut whole packets out
    /// of it.
    /// </summary>
    protected RecvBuffer recvBuffer;
    private Queue<string> sendDataQueue;
    /// <summary>
    /// sendByte, sendBytePos and sendByteLength describe the single packet being written;
    /// sendCallback advances the position after each partial write.
    /// </summary>
    private int sendBytePos;
    private int sendByteLength;
    private byte[] sendByte;
    /// <summary>
    /// True while a packet is being written. It is changed under sendlock, so Send and sendCallback
    /// cannot start two writes at once.
    /// </summary>
    private bool isSend = false;

    private enum NET_STATE
    {
        Connect,
        ConnectFail,
        Close
    }
    /// <summary>
    /// Carries connection events from callback threads to Update; every enqueue and dequeue takes
    /// its lock.
    /// </summary>
    private Queue<NET_STATE> stateQueue;
    #region 初始化处理
    private object sendlock = new object();
    private object receLock = new object();

    /// <summary>
    /// Update invokes these four callbacks without null checks, so each must be assigned before its
    /// event can occur.
    /// </summary>
    private NetWraper.ConnectCallBack _connectCallBack;
    private NetWraper.ConnectFailCallBack _connectFailCallBack;
    private NetWraper.CloseCallBack _closeCallBack;
    private NetWraper.ReceiveCallBack _receiveCallBack;

    public NetWraper.ConnectCallBack connectCallBack
    {
        set
        {
            _connectCallBack = value;
        }

    }

    public NetWraper.ConnectFailCallBack connectFailCallBack
    {
        set
        {
            _connectFailCallBack = value;
        }
    }

    public NetWraper.CloseCallBack closeCallBack
    {
        set
        {
            _closeCallBack = value;
        }
    }

    public NetWraper.ReceiveCallBack receiveCallBack
    {
        set
        {
            _receiveCallBack = value;
        }
    }

    public SocketProxy()
    {
        Init();
    }

    public SocketProxy(string aes_psw)
    {
        AES_PWD = aes_psw;
        Init();
    }

    private void Init()
    {
        recvBuffer = new RecvBuffer();
        // 393210 bytes, six times buffSize, so several full receives fit before Update drains
        // them.
        recvBuffer.Init(393210);
        m_bConnected = false;
        m_bWaitConnect = false;
        m_fStartWaitConnect = 0;
        isSend = false;
        recvByte = new byte[buffSize];
        sendDataQueue = new Queue<string>();
        stateQueue = new Queue<NET_STATE>();
    }
    public static void GetIpType(string serverIp, string serverPort, out string newServerIp, out AddressFamily newServerAddressFamily)
    {
        // Defaults to IPv4 and the given address, and switches only when GetIPv6 returns
        // "address&&ipv6". Exceptions are logged and leave the defaults in place.
        newServerAddressFamily = AddressFamily.InterNetwork;
        newServerIp = serverIp;
        try
        {
			string newIp = GetIPv6(serverIp, serverPort);
			if(!string.IsNullOrEmpty(newIp))
			{
				var addr = Regex.Split(newIp, "&&");
				if (addr.Length >= 2)
				{
					string ipType = addr[1];
					if (ipType == "ipv6")
					{
						newServerIp = addr[0];
						newServerAddressFamily = AddressFamily.InterNetworkV6;
					}
				}
			}
			
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
        }
    }

    private static string GetIPv6(string host, string port)
    {
        // Always tags the host as IPv4, so GetIpType keeps the input address and InterNetwork.
        return host + "&&ipv4";
    }


    #endregion

    #region 连接
    public void ConnectToServer(string ip, int port)
    {
        // Does nothing while connected. If an attempt is pending, a call within five seconds
        // returns; a later call closes the old socket first, which also queues a Close event, and
        // retries. Example: an attempt at 10.0s, a call at 12.0s returns, and a call at 15.5s
        // restarts.
        if (!m_bConnected)
        {
            if (m_bWaitConnect)
            {
                if (Time.time >= m_fStartWaitConnect + 5.0f)
                {
                    CloseSocket();
                }
                else
                {
                    return;
                }
            }

            // Only a successful connect or CloseSocket clears this flag. After a failed attempt,
            // calls in the next five seconds therefore still return immediately.
            m_bWaitConnect = true;
            m_fStartWaitConnect = Time.time;
            TDDebug.Warn("Start Connect To " + ip + ":" + port);

            try
            {
                //IP类型ipv4或ipv6判定
                string newServerIp;
                AddressFamily newServerAddressFamily;
                GetIpType(ip, port.ToString(), out newServerIp, out newServerAddressFamily);

                socket = new Socket(newServerAddressFamily, SocketType.Stream, ProtocolType.Tcp);

                socket.SendBufferSize = buffSize;
                socket.ReceiveBufferSize = buffSize;
                TDDebug.Warn("套接字连接 IP:" + newServerIp);

                // IPAddress.Parse accepts only a literal address. A host name throws here, and the
                // catch block reports it as ConnectFail.
                IPAddress ipAdd = IPAddress.Parse(newServerIp);
                IPEndPoint serverEndPoint = new IPEndPoint(ipAdd, port);
                // Completion runs in connectCallback on a thread-pool thread.
                socket.BeginConnect(serverEndPoint, new AsyncCallback(connectCallback), null);
            }
            catch (Exception ex)
            {
                TDDebug.Log("socket connect error " + ex.Message);
                lock (stateQueue) stateQueue.Enqueue(NET_STATE.ConnectFail);
            }
        }
    }

    private void connectCallback(IAsyncResult iar)
    {
        // Finishes the connect, marks the proxy connected, re-arms receiving and records the time.
        // The Connect event is only queued; its callback fires later from Update. A
        // SocketException queues ConnectFail instead.
        try
        {
            socket.EndConnect(iar);
            m_bConnected = true;
            m_bWaitConnect = false;
            m_lLastRecvTime = DateTime.Now.Ticks;
            ReceiveFlag = true;
            lock (stateQueue) stateQueue.Enqueue(NET_STATE.Connect);
        }
        catch (SocketException se)
        {
            TDDebug.Warn("SocketException: " + se.ToString());
            lock (stateQueue) stateQueue.Enqueue(NET_STATE.ConnectFail);
        }
    }
    #endregion

    #region 加密压缩
    /// <summary>
    /// 压缩为gzip
    /// </summary>
    public static byte[] Compress(string json)
    {
        // Gzip-compresses the UTF-8 bytes of json in memory. Finish must run before ToArray so
        // that the trailer is written.
        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(json);
        byte[] zippedData = null;
        MemoryStream ms = new MemoryStream();
        GZipOutputStream compressedzipStream = new GZipOutputStream(ms);

        compressedzipStream.Write(buffer, 0, buffer.Length);
        compressedzipStream.Finish();
        compressedzipStream.Close();

        zippedData = ms.ToArray();
        ms.Close();
        return zippedData;
    }

    /// <summary>
    /// 解压缩gzip
    /// </summary>
    public static byte[] Decompress(byte[] zippedData)
    {
        GZipInputStream gzipsteam = new GZipInputStream(new MemoryStream(zippedData));
        MemoryStream _tempMs = new MemoryStream();
        int tempLen = 0;
        byte[] tempbytes = new byte[4096];
        // Reads the decompressed stream in 4096-byte chunks until Read returns 0, then logs the
        // result as UTF-8 text.
        while ((tempLen = gzipsteam.Read(tempbytes, 0, tempbytes.Length)) != 0)
        {
            _tempMs.Write(tempbytes, 0, tempLen);
        }
        byte[] unZippedData = _tempMs.ToArray();
        Debug.Log(System.Text.Encoding.UTF8.GetString(unZippedData));
        return unZippedData;
    }
	
    /// <summary>
    /// RijndaelManaged加密
    /// </summary>
    public static byte[] Encode(string data)
    {
        // Uses a fixed key, the UTF-8 bytes of a literal, instead of AES_PWD. ECB with PKCS7
        // rounds the output up to the next multiple of 16 bytes, e.g. 20 bytes become 32 and 16
        // become 32.
        byte[] bKey = Encoding.UTF8.GetBytes("PLACEHOLDER_AES_KEY_32_BYTES_000");
        byte[] bData = Encoding.UTF8.GetBytes(data);
        var DKey = new RijndaelManaged();
        DKey.Key = bKey;
        DKey.Mode = CipherMode.ECB;
        DKey.Padding = PaddingMode.PKCS7;
        ICryptoTransform DESEncrypt = DKey.CreateEncryptor();
        byte[] Result = DESEncrypt.TransformFinalBlock(bData, 0, bData.Length);
        return Result;
    }
    public static byte[] Decrypt(byte[] data)
    {
        byte[] bKey = Encoding.UTF8.GetBytes("PLACEHOLDER_AES_KEY_32_BYTES_000");
        // The Base64 round trip yields an array holding the same bytes as data.
        byte[] Data = Convert.FromBase64String(Convert.ToBase64String(data, 0, data.Length));
        var DKey = new RijndaelManaged();
        DKey.Key = bKey;
        DKey.Mode = CipherMode.ECB;
        DKey.Padding = PaddingMode.PKCS7;
        ICryptoTransform DESEncrypt = DKey.CreateDecryptor();
        byte[] Result = DESEncrypt.TransformFinalBlock(Data, 0, Data.Length);
        return Result;
    }

    public static byte[] AESEncrypt(string Data)
    {
        // Keyed with AES_PWD, which must be 16, 24 or 32 ASCII characters; otherwise the same
        // transform as Encode.
        byte[] bKey = Encoding.ASCII.GetBytes(AES_PWD);
        byte[] bData = Encoding.UTF8.GetBytes(Data);
        var DKey = new RijndaelManaged();
        DKey.Key = bKey;
        DKey.Mode = CipherMode.ECB;
        DKey.Padding = PaddingMode.PKCS7;
        ICryptoTransform DESEncrypt = DKey.CreateEncryptor();
        byte[] Result = DESEncrypt.TransformFinalBlock(bData, 0, bData.Length);
        return Result;
    }

    public static string AESDecrypt(byte[] toEncryptArray)
    {
        // Reverses AESEncrypt and decodes the result as UTF-8. A wrong key or bad padding makes
        // TransformFinalBlock throw CryptographicException.
        byte[] bKey = Encoding.ASCII.GetBytes(AES_PWD);
        var DKey = new RijndaelManaged();
        DKey.Key = bKey;
        DKey.Mode = CipherMode.ECB;
        DKey.Padding = PaddingMode.PKCS7;
        ICryptoTransform DESEncrypt = DKey.CreateDecryptor();
        byte[] Result = DESEncrypt.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Encoding.UTF8.GetString(Result);
    }
    #endregion

    #region 发送与接收
    public void Send(string jsonStr)
    {
        // Every string is queued, and a write starts only when none is in progress, so messages go
        // out in the order Send is called.
        lock (sendlock)
        {
            sendDataQueue.Enqueue(jsonStr);
            if (!isSend)
            {
                startSend();
            }
        }
    }
    public string GetMessageID(string json)
    {
        if(string.IsNullOrEmpty(json))
        {
            return string.Empty;
        }
        // Returns up to six characters after the last "mi": in the text. Example: {"mi":100001}
        // gives "100001", while {"mi":12} gives "12}", which int.TryParse turns into 0.
        var index = json.LastIndexOf("mi\":");
        if (index == -1)
        {
            return string.Empty;
        }
        string message_id = json.Substring(index + 4, Math.Min(6, json.Length - index - 4));
        return message_id;
    }

    private void startSend()
    {
        // Does nothing while disconnected or when the queue is empty. Such messages wait until a
        // later Send or a finished write calls this again.
        lock (sendlock)
        {
            if (m_bConnected && sendDataQueue.Count>0 )
            {
                try
                {
                    string _send = sendDataQueue.Dequeue();
                    if (GameMain.IsDebug())
                    {
                        int mssageId;
                        int.TryParse(GetMessageID(_send), out mssageId);
                        // Debug logging skips message id 100001.
                        if (mssageId != 100001)
                        {
                            TDDebug.Log("<color=\"#49CAFF\">send=" + _send + "</color>");
                        }
                    }

                    sendByte =  AESEncrypt(_send);
                    // Initial capacity is three times the encrypted length plus four, e.g. 32
                    // encrypted bytes give 100.
                    WriteBuffer writeBuffer = new WriteBuffer((sendByte.Length) * 3 + 4);
                    writeBuffer.WriteByte(sendByte);
                    sendByte = writeBuffer.GetBuffer();
                    sendBytePos = 0;
                    sendByteLength = sendByte.Length;
                    isSend = true;
                    socket.BeginSend(sendByte, 0, sendByteLength, SocketFlags.None, new AsyncCallback(sendCallback), null);
                }
                catch (Exception ex)
                {
                    TDDebug.Log("socket send error " + ex.Message);
                    // Any failure while preparing or starting the write closes the connection.
                    CloseSocket();
                }
            }
            
        }
    }
    private void sendCallback(IAsyncResult ir)
    {
        try
        {
            // EndSend may report fewer bytes than requested, so the remainder is resent from
            // sendBytePos until the packet is complete. Example: a 100-byte packet with 60 sent
            // continues at offset 60 for 40 bytes.
            int byteSend = socket.EndSend(ir);
            sendBytePos += byteSend;
            if (sendBytePos < sendByteLength)
            {
                socket.BeginSend(sendByte, sendBytePos, sendByteLength - sendBytePos, SocketFlags.None, new AsyncCallback(sendCallback), null);
            }
            else
            {
                // The lock is re-entrant for this thread, so startSend can take sendlock again
                // inside this block.
                lock (sendlock)
                {
                    isSend = false;
                    startSend();
                }
            }
        }
        catch (Exception ex)
        {
            TDDebug.Log("socket send error " + ex.Message);
            isSend = false;
            CloseSocket();
        }
    }

    /// <summary>
    /// True when no receive is outstanding. startReceive clears it and receiveCallback sets it
    /// again, so only one BeginReceive is ever in flight.
    /// </summary>
    protected bool ReceiveFlag = true;

    private void startReceive()
    {
        // Update calls this on every pass while connected; a new BeginReceive is issued only after
        // the previous one has completed.
        lock (receLock)
        {
            try
            {
                if (ReceiveFlag)
                {
                    ReceiveFlag = false;
                    socket.BeginReceive(recvByte, 0, recvByte.Length, SocketFlags.None, new AsyncCallback(receiveCallback), socket);
                }
            }
            catch (Exception ex)
            {
                TDDebug.Log("socket StartReceive error " + ex.Message);
                CloseSocket();
            }
        }
    }
          
    private void receiveCallback(IAsyncResult iar)
    {
        lock (receLock)
        {
            // Re-armed first, so the next Update posts another receive even if this one fails. If
            // the socket is already null or disconnected, the method returns without calling
            // EndReceive.
            ReceiveFlag = true;
            if (socket == null || socket.Connected == false)
            {
                Debug.Log("Socket Error recv invalid");
                return;
            }

            try
            {
                // The socket comes from AsyncState, as passed to BeginReceive.
                int _receBytes = ((Socket)iar.AsyncState).EndReceive(iar);
                if (_receBytes > 0)
                {
                    recvBuffer.AppendData(ref recvByte, _receBytes);
                    m_lLastRecvTime = DateTime.Now.Ticks;
                }
                // Zero bytes means the peer closed the connection.
                if (_receBytes == 0)
                {
                    Debug.Log("Socket Error recv = 0,Disconnect");
                    CloseSocket();
                }
            }
            catch (Exception ex)
            {
                Debug.Log("socket revecive callback error " + ex.Message);
                CloseSocket();
            }
        }
    }

    public static void printHexStr(byte[] data, int length, string desc = "")
    {
        // Writes each of the first length bytes as two hex digits, separated by spaces, and
        // upper-cases the whole line including desc, e.g. {0x0A, 0xFF} gives "0A FF".
        StringBuilder outstr = new StringBuilder(desc);
        string tmp;
        for (int idx = 0; idx < length; ++idx)
        {
            tmp = Convert.ToString(data[idx], 16);
            if(idx>0)
            {
                outstr.Append(" ");
            }
            if(tmp.Length<2)
            {
                outstr.Append("0");
            }
            outstr.Append(tmp);
        }
        Debug.Log(outstr.ToString().ToUpper());
    }
    #endregion

    #region Unity Update
    public void Update()
    {
        // While connected, keeps a receive posted and dispatches any complete packets before
        // handling events.
        if (m_bConnected) {
            startReceive();
            processRecvedMessage();
        }

        if (stateQueue.Count > 0)
        {
            NET_STATE state;
            // Only one event is handled per call; any others wait for later calls.
            lock (stateQueue) state = stateQueue.Dequeue();
            switch (state)
            {
                case NET_STATE.Connect:
                    TDDebug.Log("C# connect");
                    _connectCallBack();
                    break;
                case NET_STATE.ConnectFail:
                    TDDebug.Warn("C# connect fail");
                    _connectFailCallBack();
                    break;
                case NET_STATE.Close:
                    TDDebug.Warn("C# close");
                    _closeCallBack();
                    // After the close callback, the proxy removes itself from NetManager.
                    NetManager mgr = NetManager.GetInstance();
                    mgr.Remove(this);
                    break;
            }
        }
    }

    private void processRecvedMessage()
    {
        // Each packet is a 4-byte length field read with ReadInt, followed by that many bytes.
        // packLen adds the header, and all packLen bytes are popped together. Example: a field of
        // 32 gives packLen 36; with only 20 valid bytes the loop stops and waits for more data.
        int headerLen = 4;
        byte[] headerBuf = new byte[headerLen];
        while (recvBuffer.GetBuffValidSize() >= headerLen)
        {
            recvBuffer.GetData(ref headerBuf, headerLen);
            ReadBuffer recvBuf = new ReadBuffer(headerBuf);
            int packLen = recvBuf.ReadInt()+ headerLen;
            if(packLen > recvBuffer.GetBuffValidSize())
            {
                break;
            }
            if (packLen > 0)
            {
                byte[] packBuf = new byte[packLen];
                if (!recvBuffer.PopData(ref packBuf, packLen))
                {
                    break;
                }
                ReadBuffer readBuffer = new ReadBuffer(packBuf);
                string _Rece = AESDecrypt(readBuffer.ReadByte());
				if(GameMain.IsDebug())
				{
					int mssageId;
					int.TryParse(GetMessageID(_Rece), out mssageId);
					if (mssageId != 100001)
					{
						TDDebug.Log("<color=\"#00ff00\">rece=" + _Rece + "</color>");
					}
				}

                // Decrypted strings reach the receive callback in arrival order on the thread that
                // calls Update.
                _receiveCallBack(_Rece);
            }
        }
        // Called once after the loop, whether or not any packet was consumed.
        recvBuffer.Regroup();
    }

    public void CloseSocket()
    {
        // Closes the socket only if it still reports connected. The flags are then reset and
        // ReceiveFlag is re-armed for a later connect.
        try
        {
            if (socket != null && socket.Connected == true)
            {
                Debug.Log("Close socket,but socket is connect");
                socket.Close();
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("close socket error:" + ex.Message);
        }
		
        m_bConnected = false;
        m_bWaitConnect = false;
        ReceiveFlag = true;
        // Every call queues a Close event, even when the socket was already closed. Each call
        // therefore leads to one close callback and one removal from NetManager.
        lock (stateQueue) stateQueue.Enqueue(NET_STATE.Close);
    }
    #endregion
}
