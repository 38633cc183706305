// Stand-in for the patch and web servers: serves a folder over plain HTTP GET and answers a POST with the body it received.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace StandInServer
{
	public sealed class PatchServer : LoopbackServer
	{
		readonly string m_Root;
		/// <summary>A GET's path, once its file is read and before it is answered.</summary>
		public event Action<string> Served;

		public PatchServer(int port, string root) : base(port)
		{
			m_Root = Path.GetFullPath(root);
			Task.Run(AcceptLoop);
		}

		protected override void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream s = client.GetStream();
					string head = ReadHead(s);
					string[] request = head.Split("\r\n")[0].Split(' ');
					int length = 0;
					foreach (var line in head.Split("\r\n"))
						if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
					var body = new byte[length];
					ReadAll(s, body);
					string path = Uri.UnescapeDataString(request[1].Split('?')[0]).TrimStart('/');
					if (request[0] == "POST") { Console.WriteLine("patch server: POST /" + path + " " + Encoding.UTF8.GetString(body)); Answer(s, 200, body); return; }
					string file = Path.GetFullPath(Path.Combine(m_Root, path));
					bool ok = file.StartsWith(m_Root) && File.Exists(file);
					Console.WriteLine("patch server: GET /" + path + (ok ? "" : " (not found)"));
					byte[] data = ok ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
					Served?.Invoke(path);
					Answer(s, ok ? 200 : 404, data);
				}
				catch (IOException) { }
			}
		}

		static string ReadHead(Stream s)
		{
			var sb = new StringBuilder();
			while (!sb.ToString().EndsWith("\r\n\r\n"))
			{
				int b = s.ReadByte();
				if (b < 0) break;
				sb.Append((char)b);
			}
			return sb.ToString();
		}

		static void Answer(Stream s, int status, byte[] body)
		{
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			s.Write(head, 0, head.Length);
			s.Write(body, 0, body.Length);
		}
	}
}
