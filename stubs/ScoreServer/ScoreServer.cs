// Stand-in of the game's score server (in-memory, HTTP on 127.0.0.1), not the real server.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace ScoreServer
{
    public class Server
    {
        class Player
        {
            public int Id, Score;
            public string Name, Email, Mark;
        }

        readonly object gate = new object();
        readonly Dictionary<(string, string), Player> players = new Dictionary<(string, string), Player>();
        int nextId = 1;
        HttpListener listener;

        public string Start()
        {
            for (int attempt = 1; ; attempt++)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                HttpListener l = new HttpListener { Prefixes = { url + "/" } };
                try
                {
                    l.Start();
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    l.Close();
                    continue;
                }
                listener = l;
                Task.Run(() => Serve(l));
                return url;
            }
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        void Serve(HttpListener l)
        {
            while (l.IsListening)
            {
                try
                {
                    HttpListenerContext ctx = l.GetContext();
                    string type = "text/plain";
                    int status = 200;
                    string body;
                    lock (gate)
                    {
                        body = Answer(ctx.Request, ref status, ref type);
                    }
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentType = type + "; charset=utf-8";
                    ctx.Response.Close(Encoding.UTF8.GetBytes(body), false);
                }
                catch (Exception)
                {
                    // Listener stopped or client went away; the loop condition decides.
                }
            }
        }

        string Answer(HttpListenerRequest req, ref int status, ref string type)
        {
            NameValueCollection q = HttpUtility.ParseQueryString(req.Url.Query);
            string game = q["game_id"] ?? "", mark = q["mark"] ?? "";
            string path = req.HttpMethod == "GET" ? req.Url.AbsolutePath : "";
            int n = 0;
            if ((path == "/sc/score.jsp" && !int.TryParse(q["score"], out n)) || (path == "/sc/GetDC" && !int.TryParse(q["page"], out n)))
            {
                status = 400;
                return "bad number";
            }
            if (path == "/sc/score.jsp")
            {
                if (!players.TryGetValue((game, mark), out Player p))
                {
                    players[(game, mark)] = p = new Player { Id = nextId++, Mark = mark };
                }
                p.Score = n;
                p.Name = q["name"] ?? "";
                p.Email = q["email"] ?? "";
                return "OK";
            }
            if (path == "/sc/GetDC")
            {
                List<Player> list = players.Where(kv => kv.Key.Item1 == game).Select(kv => kv.Value)
                    .OrderByDescending(x => x.Score).ThenBy(x => x.Id).ToList();
                XElement results = new XElement("results", new XAttribute("count", list.Count), "");
                for (int i = Math.Max(0, (n - 1) * 30); n > 0 && i < Math.Min(list.Count, n * 30); i++)
                {
                    Player x = list[i];
                    results.Add(new XElement("items", new XElement("id", x.Id), new XElement("name", x.Name), new XElement("score", x.Score),
                        new XElement("email", x.Email), new XElement("mark", x.Mark), new XElement("pos", i + 1)));
                }
                type = "text/xml";
                return results.ToString(SaveOptions.DisableFormatting);
            }
            if (path == "/sc/getDiem")
            {
                return (players.TryGetValue((game, mark), out Player me) ? me.Score : 0).ToString();
            }
            status = 404;
            return "not found";
        }
    }
}
