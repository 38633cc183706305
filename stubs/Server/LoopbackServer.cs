// Part of the stand-in servers: listens on 127.0.0.1 and serves each connection on a task of its own.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace StandInServer
{
	public abstract class LoopbackServer : IDisposable
	{
		readonly TcpListener m_Listener;
		public int Port { get; }

		protected LoopbackServer(int port)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, port);
			m_Listener.Start();
			Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		}

		/// <summary>Called by a server once its own settings are in place.</summary>
		protected async Task AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try { client = await m_Listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
				_ = Task.Run(() => Serve(client));
			}
		}

		protected abstract void Serve(TcpClient client);

		protected static bool ReadAll(Stream s, byte[] buf)
		{
			for (int got = 0, n; got < buf.Length; got += n)
				if ((n = s.Read(buf, got, buf.Length - got)) <= 0) return false;
			return true;
		}

		public virtual void Dispose() { m_Listener.Stop(); }
	}
}
