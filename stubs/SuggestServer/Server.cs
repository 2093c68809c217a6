// Stand-in for the suggestion server: it listens on 127.0.0.1 and answers any GET whose address has q= with the
// toolbar XML of up to ten phrases from its phrase file that start with the query, ignoring case, in Windows-1251
// with no byte order mark.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace SuggestServer
{
    public class Server : IDisposable
    {
        static readonly Encoding Windows1251 = CodePagesEncodingProvider.Instance.GetEncoding(1251);

        readonly TcpListener listener;
        readonly string[] phrases;

        /// <summary>
        /// Starts listening at the port (0: a free one).
        /// </summary>
        public Server(int port)
        {
            phrases = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "phrases.txt"));
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(Serve);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                _ = Task.Run(() => Answer(client));
            }
        }

        void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                string query = request.Length > 1 ? Query(request[1]) : null;
                byte[] body = query == null ? new byte[0] : Suggest(query);
                string head = (query == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/xml; charset=windows-1251\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                stream.Write(body);
            }
        }

        /// <summary>
        /// The unescaped q= value of a request's address, or null without one.
        /// </summary>
        static string Query(string target)
        {
            string pair = target.Substring(target.IndexOf('?') + 1).Split('&').FirstOrDefault(p => p.StartsWith("q="));
            return pair == null ? null : Uri.UnescapeDataString(pair.Substring(2));
        }

        byte[] Suggest(string query)
        {
            var xml = new XElement("toplevel", phrases.Where(p => p.StartsWith(query, StringComparison.OrdinalIgnoreCase)).Take(10)
                .Select(p => new XElement("CompleteSuggestion", new XElement("suggestion", new XAttribute("data", p)))));
            return Windows1251.GetBytes(xml.ToString(SaveOptions.DisableFormatting));
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
