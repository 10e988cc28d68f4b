// Stands in for the online leaderboard service that HighscoreManager talks to: a small HTTP server on
// loopback (127.0.0.1). Each board has a private code, for adding scores, and a public code, for reading
// them. GET {Url}{privateCode}/add/{name}/{score} stores the score under the name (a name keeps its
// best score); GET {Url}{publicCode}/pipe/ answers the board best first, one "name|score" line each.
// Names are kept as they were sent, after percent-decoding ('+' stays '+'), with '|' and line breaks
// turned into spaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Leaderboards
{
    public class LeaderboardServer
    {
        private class Entry
        {
            public string name;
            public int score;
        }

        private readonly Dictionary<string, List<Entry>> boardsByPrivateCode = new Dictionary<string, List<Entry>>();
        private readonly Dictionary<string, List<Entry>> boardsByPublicCode = new Dictionary<string, List<Entry>>();
        private readonly object boardsLock = new object();
        private TcpListener listener;

        /// <summary>The port it listens on, once started: a free one of 127.0.0.1, picked by the system.</summary>
        public int Port { get; private set; }

        /// <summary>The base address to give HighscoreManager's webURL, e.g. http://127.0.0.1:5000/lb/.</summary>
        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/lb/"; }
        }

        /// <summary>Opens an empty board written with privateCode and read with publicCode.</summary>
        public void AddBoard(string privateCode, string publicCode)
        {
            var entries = new List<Entry>();
            lock (boardsLock)
            {
                boardsByPrivateCode[privateCode] = entries;
                boardsByPublicCode[publicCode] = entries;
            }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptClients);
        }

        private async Task AcceptClients()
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
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    stream.ReadTimeout = 5000;
                    string requestLine = ReadHead(stream);
                    int status;
                    string body = Answer(requestLine, out status);
                    WriteResponse(stream, status, body);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>Reads the request head up to the blank line and returns its first line.</summary>
        private static string ReadHead(Stream stream)
        {
            var head = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                head.Append((char)b);
                if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
                {
                    break;
                }
            }
            string text = head.ToString();
            int lineEnd = text.IndexOf("\r\n", StringComparison.Ordinal);
            return lineEnd < 0 ? text : text.Substring(0, lineEnd);
        }

        private static void WriteResponse(Stream stream, int status, string body)
        {
            byte[] content = Encoding.UTF8.GetBytes(body);
            string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request";
            string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
                + "Content-Type: text/plain; charset=utf-8\r\n"
                + "Content-Length: " + content.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(content, 0, content.Length);
        }

        /// <summary>Serves "GET /lb/CODE/add/NAME/SCORE" and "GET /lb/CODE/pipe/".</summary>
        private string Answer(string requestLine, out int status)
        {
            string[] parts = requestLine.Split(' ');
            if (parts.Length < 2 || parts[0] != "GET")
            {
                status = 400;
                return "ERROR: only GET is served";
            }
            string path = parts[1];
            int query = path.IndexOf('?');
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }
            string[] segments = path.Trim('/').Split('/');
            if (segments.Length == 3 && segments[0] == "lb" && segments[2] == "pipe")
            {
                return Pipe(Uri.UnescapeDataString(segments[1]), out status);
            }
            if (segments.Length == 5 && segments[0] == "lb" && segments[2] == "add")
            {
                // A name may not break the "name|score" lines it is answered in.
                string name = Uri.UnescapeDataString(segments[3]).Replace('|', ' ').Replace('\n', ' ').Replace('\r', ' ');
                return Add(Uri.UnescapeDataString(segments[1]), name, segments[4], out status);
            }
            status = 400;
            return "ERROR: unknown request " + path;
        }

        private string Add(string privateCode, string name, string scoreText, out int status)
        {
            int score;
            if (!int.TryParse(scoreText, out score))
            {
                status = 400;
                return "ERROR: score is not a whole number";
            }
            lock (boardsLock)
            {
                List<Entry> entries;
                if (!boardsByPrivateCode.TryGetValue(privateCode, out entries))
                {
                    status = 404;
                    return "ERROR: no board with this private code";
                }
                Entry entry = entries.Find(e => e.name == name);
                if (entry == null)
                {
                    entries.Add(new Entry { name = name, score = score });
                }
                else if (score > entry.score)
                {
                    entry.score = score;
                }
            }
            status = 200;
            return "OK";
        }

        private string Pipe(string publicCode, out int status)
        {
            var answer = new StringBuilder();
            lock (boardsLock)
            {
                List<Entry> entries;
                if (!boardsByPublicCode.TryGetValue(publicCode, out entries))
                {
                    status = 404;
                    return "ERROR: no board with this public code";
                }
                // A stable sort: equal scores keep the order in which they were first sent.
                foreach (Entry entry in entries.OrderByDescending(e => e.score))
                {
                    answer.Append(entry.name).Append('|').Append(entry.score).Append('\n');
                }
            }
            status = 200;
            return answer.ToString();
        }
    }
}
