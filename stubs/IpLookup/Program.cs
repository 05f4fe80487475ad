// Stand-in for the IP location service that ReaperHelper.getAvatarStatus asks
// (http://int.dpool.sina.com.cn/iplookup/iplookup.php?format=js), which can't be had here.
// IpLookup PORT ADDRESS=COUNTRY [ADDRESS=COUNTRY ...] listens on 127.0.0.1:PORT, where the
// library reaches it as its proxy, and answers each request with the country that its table
// gives for the client's address, as the service writes it; it runs until it is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace IpLookup
{
    class Program
    {
        static void Main(string[] args)
        {
            var countries = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i++)
            {
                int idx = args[i].IndexOf('=');
                countries[args[i].Substring(0, idx)] = args[i].Substring(idx + 1);
            }

            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("IpLookup listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }

                    string address = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    string country;
                    string body = countries.TryGetValue(address, out country)
                        ? "var remote_ip_info = {\"ret\":1,\"country\":\"" + Escape(country) + "\"};"
                        : "var remote_ip_info = {\"ret\":-1};";
                    byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/javascript\r\nContent-Length: "
                        + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(response, 0, response.Length);
                }
            }
        }

        // Each non-ASCII character as a \uXXXX escape, as the service writes it.
        static string Escape(string text)
        {
            var escaped = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 0x80)
                {
                    escaped.Append(c);
                }
                else
                {
                    escaped.Append("\\u").Append(((int)c).ToString("x4"));
                }
            }
            return escaped.ToString();
        }
    }
}
