// Stand-in for the game server: answers every frame a client sends by sending it back unchanged (no game rules).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace StandInServer
{
	// Frames both ways: [int32 big-endian N][N bytes], the body AES-ECB/PKCS7 with the ASCII key, the plain text JSON.
	public sealed class GameServer : LoopbackServer
	{
		readonly byte[] m_Key;
		readonly List<TcpClient> m_Clients = new List<TcpClient>();
		public event Action<string> Received;

		public GameServer(int port, string key) : base(port)
		{
			m_Key = Encoding.ASCII.GetBytes(key);
			Task.Run(AcceptLoop);
		}

		protected override void Serve(TcpClient client)
		{
			lock (m_Clients) m_Clients.Add(client);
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

		public override void Dispose() { base.Dispose(); DropClients(); }
	}
}
