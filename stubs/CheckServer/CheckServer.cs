// Stand-in for the check-in server that the settings' ProcessURL, ProcessURL2 and ResultURL name (the maker's web
// service). Usage: mono CheckServer.exe PORT FOLDER [DELIMITER [MINUTES]]
// It listens on http://127.0.0.1:PORT/. The members are the lines "card number<TAB>name" of FOLDER/members.txt, read
// at each check-in. /result is the result page; any other path takes a check-in: cardnum, ai_code and portnum from the
// query (GET) or the form body (POST, where pimg and pimg2 carry percent-encoded base64 JPEGs). The answer is one
// record of 16 '|' fields (0 name, 1 card, 2 time, 3 port, 5 time from which leaving is allowed,
// 6 academy code, 15 code), then DELIMITER (default ^^) and the number of the card's check-ins today. The code is
// err_notregcrd for a card not in the members, suc_1 for its first check-in of the day, err_doublecheck for a later
// one within MINUTES (default 0) of the first, suc_2 after that. Each check-in is added to FOLDER/received.txt as
// "path<TAB>cardnum<TAB>ai_code<TAB>portnum<TAB>code<TAB>image files", the images saved as FOLDER/N-pimg.jpg.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace CheckServer
{
    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;
        private readonly string delimiter;
        private readonly TimeSpan stay;
        private readonly Dictionary<string, List<DateTime>> today = new Dictionary<string, List<DateTime>>();
        private readonly List<string> results = new List<string>();
        private int count;

        public Server(int port, string folder, string delimiter = "^^", int minutes = 0)
        {
            this.folder = folder;
            this.delimiter = delimiter;
            stay = TimeSpan.FromMinutes(minutes);
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(Serve, null);
        }

        public static void Main(string[] args)
        {
            new Server(int.Parse(args[0]), args[1], args.Length > 2 ? args[2] : "^^", args.Length > 3 ? int.Parse(args[3]) : 0);
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/, Ctrl+C ends.");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(Serve, null);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is HttpListenerException)
            {
                return;
            }
            string answer;
            lock (today)
                answer = context.Request.Url.AbsolutePath == "/result" ? Page(context.Request.QueryString["ai_code"]) : CheckIn(context.Request);
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = context.Request.Url.AbsolutePath == "/result" ? "text/html; charset=utf-8" : "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>With an academy code, the page once logged in with it: its script calls setAiCodeWithLogin, as the
        /// real page's login does.</summary>
        private string Page(string code)
        {
            return "<html><head><title>출결 결과</title><script>function RecvEvent(r) { document.getElementById('last').innerText = r; }</script>"
                + (code == null ? "" : "<script>cardView.setAiCodeWithLogin('" + WebUtility.HtmlEncode(code) + "');</script>") + "</head>"
                + "<body><h1>오늘의 출결</h1><p id=\"last\"></p><ul>" + string.Concat(results.Select(r => "<li>" + WebUtility.HtmlEncode(r) + "</li>")) + "</ul></body></html>";
        }

        private string CheckIn(HttpListenerRequest request)
        {
            string query = request.Url.Query.TrimStart('?');
            if (request.HttpMethod == "POST")
                query = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var fields = new Dictionary<string, string>();
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    fields[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            string Field(string name) => fields.TryGetValue(name, out string value) ? value : "";

            var images = new List<string>();
            count++;
            foreach (string name in new[] { "pimg", "pimg2" })
                if (fields.ContainsKey(name))
                {
                    string file = Path.Combine(folder, count + "-" + name + ".jpg");
                    File.WriteAllBytes(file, Field(name) == "fail" ? new byte[0] : Convert.FromBase64String(Field(name)));
                    images.Add(file);
                }

            string card = Field("cardnum");
            string membersFile = Path.Combine(folder, "members.txt");
            var members = (File.Exists(membersFile) ? File.ReadAllLines(membersFile) : new string[0])
                .Select(l => l.Split('\t')).Where(l => l.Length == 2).ToDictionary(l => l[0], l => l[1]);
            DateTime now = DateTime.Now;
            string memberName = "", code, leave = "";
            if (!members.TryGetValue(card, out memberName))
            {
                memberName = "";
                code = "err_notregcrd";
            }
            else
            {
                string key = card + now.ToString("yyyyMMdd");
                if (!today.ContainsKey(key))
                    today[key] = new List<DateTime>();
                List<DateTime> times = today[key];
                if (times.Count == 0)
                    code = "suc_1";
                else if (now < times[0] + stay)
                    code = "err_doublecheck";
                else
                    code = "suc_2";
                times.Add(now);
                leave = (times[0] + stay).ToString("yyyy-MM-dd HH:mm:ss");
            }
            File.AppendAllText(Path.Combine(folder, "received.txt"), string.Join("\t", request.Url.AbsolutePath, card, Field("ai_code"), Field("portnum"), code, string.Join(",", images)) + "\n");

            var record = new string[16];
            record[0] = memberName;
            record[1] = card;
            record[2] = now.ToString("yyyy-MM-dd HH:mm:ss");
            record[3] = Field("portnum");
            record[5] = leave;
            record[6] = Field("ai_code");
            record[15] = code;
            string line = string.Join("|", record);
            results.Add(line);
            int checkIns = today.TryGetValue(card + now.ToString("yyyyMMdd"), out List<DateTime> list) ? list.Count : 0;
            return line + delimiter + checkIns;
        }
    }
}
