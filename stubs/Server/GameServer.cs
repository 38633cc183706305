// Stand-in for the game server: answers every frame a client sends by sending it back unchanged (no game rules).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace StandInServer
{
	// Frames both ways: [int32 big-endian N][N bytes], the body AES-ECB/PKCS7 with the ASCII key, the plain text JSON.
	public sealed class GameServer : IDisposable
	{
		readonly TcpListener m_Listener;
		readonly byte[] m_Key;
		readonly List<TcpClient> m_Clients = new List<TcpClient>();
		public int Port { get; }
		public event Action<string> Received;

		public GameServer(int port, string key)
		{
			m_Key = Encoding.ASCII.GetBytes(key);
			m_Listener = new TcpListener(IPAddress.Loopback, port);
			m_Listener.Start();
			Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			Task.Run(AcceptLoop);
		}

		async Task AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try { client = await m_Listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
				lock (m_Clients) m_Clients.Add(client);
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			try
			{
				using (var aes = Aes.Create())
				{
					aes.Key = m_Key;
					NetworkStream s = client.GetStream();
					var header = new byte[4];
					while (ReadAll(s, header))
					{
						var body = new byte[(header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3]];
						if (!ReadAll(s, body)) break;
						string text = Encoding.UTF8.GetString(aes.DecryptEcb(body, PaddingMode.PKCS7));
						Console.WriteLine("game server: received " + text);
						Received?.Invoke(text);
						Send(client, text);
					}
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is CryptographicException) { }
			lock (m_Clients) m_Clients.Remove(client);
			client.Close();
		}

		static bool ReadAll(Stream s, byte[] buf)
		{
			for (int got = 0, n; got < buf.Length; got += n)
				if ((n = s.Read(buf, got, buf.Length - got)) <= 0) return false;
			return true;
		}

		/// <summary>Sends one message to a client as a frame.</summary>
		public void Send(TcpClient client, string json)
		{
			byte[] body;
			using (var aes = Aes.Create()) { aes.Key = m_Key; body = aes.EncryptEcb(Encoding.UTF8.GetBytes(json), PaddingMode.PKCS7); }
			var frame = new byte[4 + body.Length];
			frame[0] = (byte)(body.Length >> 24); frame[1] = (byte)(body.Length >> 16); frame[2] = (byte)(body.Length >> 8); frame[3] = (byte)body.Length;
			body.CopyTo(frame, 4);
			lock (client) client.GetStream().Write(frame, 0, frame.Length);
		}

		/// <summary>Drops every connection, as a server that goes away.</summary>
		public void DropClients()
		{
			lock (m_Clients) { foreach (var c in m_Clients) c.Close(); m_Clients.Clear(); }
		}

		public void Dispose() { m_Listener.Stop(); DropClients(); }
	}
}
