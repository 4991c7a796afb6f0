// Stand-in for the client's web server, on 127.0.0.1 (HttpListener):
// - GET: files under --root (the upgrade answer upgrade.json, book zips, pinyin texts). Mono's
//   WebBrowser renders no page, so pages are not served.
// - POST /userData: the userDataHandler; the form field datatype selects the call. Its state (units,
//   histories, credits, feeds, uploads, study records, evaluations) is kept in the --state file,
//   first copied from seed.json.
//   Usage: mono Server.exe --port 8765 --state state.json --root www
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Program
    {
        private static string _stateFile, _root;
        private static JObject _state;
        private static readonly string[] Kinds = { "DianDuRes:PointRead", "ListenTestRes:ListenTest", "ReadAssistRes:ReadAssist", "SpeakTestRes:SpeakenTest", "SituDlgRes:SituDlg" };

        public static void Main(string[] args)
        {
            string port = Arg(args, "--port", "8765");
            _stateFile = Path.GetFullPath(Arg(args, "--state", "state.json"));
            _root = Path.GetFullPath(Arg(args, "--root", "www"));
            Directory.CreateDirectory(_root);
            if (!File.Exists(_stateFile))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"), _stateFile);
            _state = JObject.Parse(File.ReadAllText(_stateFile));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("server: listening on 127.0.0.1:" + port + ", root " + _root + ", state " + _stateFile);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("server: " + ex);
                    Reply(context, 500, ex.Message);
                }
            }
        }

        private static string Arg(string[] args, string name, string value)
        {
            int at = Array.IndexOf(args, name);
            return at >= 0 && at + 1 < args.Length ? args[at + 1] : value;
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            Console.WriteLine("server: " + request.HttpMethod + " " + request.Url.AbsolutePath);
            if (request.HttpMethod == "GET")
            {
                string file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/')));
                if (!file.StartsWith(_root) || !File.Exists(file))
                {
                    Reply(context, 404, "not found");
                    return;
                }
                byte[] data = File.ReadAllBytes(file);
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
                return;
            }
            Dictionary<string, string> form = new Dictionary<string, string>();
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            ReadForm(request, form, files);
            string answer;
            lock (_state)
            {
                answer = Call(Field(form, "datatype"), form, files);
                File.WriteAllText(_stateFile, _state.ToString());
            }
            if (answer == null) Reply(context, 400, "unknown datatype");
            else Reply(context, 200, answer);
        }

        private static string Call(string datatype, Dictionary<string, string> form, Dictionary<string, byte[]> files)
        {
            JObject unit;
            switch (datatype)
            {
                case "getServerTime":
                    return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case "addUserHistory":
                    JObject history = Entry(form, "RecordType", "StartTime", "EndTime", "UnitID", "UserName");
                    history["HistoryId"] = NextId();
                    history["Closed"] = false;
                    ((JArray)_state["histories"]).Add(history);
                    return (string)history["HistoryId"];
                case "updateUserHistory":
                    JObject found = ((JArray)_state["histories"]).OfType<JObject>().FirstOrDefault(h => (string)h["HistoryId"] == Field(form, "HistoryId"));
                    if (found == null) return "false";
                    foreach (string key in new[] { "RecordType", "StartTime", "EndTime", "UnitID", "UserName" })
                        if (form.ContainsKey(key)) found[key] = form[key];
                    found["Closed"] = true;
                    return "true";
                case "getStudyProgress":
                    return Progress(Field(form, "userName"), Field(form, "unitId")).ToString(CultureInfo.InvariantCulture);
                case "addCredit":
                    Add("credits", Entry(form, "UserName", "CreditType"));
                    return "true";
                case "addDynamic":
                    Add("feeds", Entry(form, "UserName", "ModuleType", "Dynamic"));
                    return "true";
                case "getUnitDetail":
                    unit = Unit(Field(form, "unitId"));
                    return unit == null ? "{}" : unit.ToString(Formatting.None);
                case "getPointReadId":
                    unit = Unit(Field(form, "unitId"));
                    return unit == null ? string.Empty : ((string)unit["DianDuRes"] ?? string.Empty).Split(',')[0];
                case "uploadUserRecord":
                    JObject upload = Entry(form, "FileType", "ModualType", "Score", "HistoryId", "UserName");
                    string folder = Path.Combine(Path.GetDirectoryName(_stateFile), "uploads", Field(form, "HistoryId"));
                    Directory.CreateDirectory(folder);
                    foreach (KeyValuePair<string, byte[]> file in files)
                        File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(file.Key)), file.Value);
                    upload["Files"] = new JArray(files.Keys.Select(Path.GetFileName));
                    Add("uploads", upload);
                    return "true";
                case "evaluate":
                    return Evaluate(Field(form, "evaloptions"), files);
                case "addStudyRecord":
                    JObject record = Entry(form, "historyID", "moduleType", "degree", "scores", "detailRecordID");
                    record["recordId"] = NextId();
                    Add("records", record);
                    return new JObject(new JProperty("recordId", record["recordId"])).ToString(Formatting.None);
                case "updateStudyRecord":
                    JObject kept = ((JArray)_state["records"]).OfType<JObject>().FirstOrDefault(r => (string)r["recordId"] == Field(form, "recordId"));
                    if (kept == null) return "{}";
                    foreach (string key in new[] { "degree", "scores", "detailRecordID" })
                        if (form.ContainsKey(key)) kept[key] = form[key];
                    return new JObject(new JProperty("recordId", kept["recordId"])).ToString(Formatting.None);
                default:
                    return null;
            }
        }

        /// <summary>Share of the unit's kinds of study (its non-empty resources, and word study) that the user has finished.</summary>
        private static int Progress(string userName, string unitId)
        {
            JObject unit = Unit(unitId);
            if (unit == null) return 0;
            List<string> kinds = Kinds.Where(k => !string.IsNullOrEmpty((string)unit[k.Split(':')[0]])).Select(k => k.Split(':')[1]).ToList();
            kinds.Add("WordStudy");
            int done = ((JArray)_state["histories"]).OfType<JObject>()
                .Where(h => (bool)h["Closed"] && (string)h["UnitID"] == unitId && ((string)h["UserName"] ?? string.Empty) == userName)
                .Select(h => (string)h["RecordType"]).Distinct().Count(kinds.Contains);
            return 100 * done / kinds.Count;
        }

        /// <summary>The score is the share of voiced frames in the uploaded dist.dat.</summary>
        private static string Evaluate(string options, Dictionary<string, byte[]> files)
        {
            byte[] dist;
            if (!files.TryGetValue("dist.dat", out dist))
                return new JObject(new JProperty("result", "false"), new JProperty("message", "no dist.dat")).ToString(Formatting.None);
            Dictionary<string, string> values = Encoding.UTF8.GetString(dist).Split('\n').Where(l => l.Contains("="))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
            int frames = int.Parse(Field(values, "frames") == string.Empty ? "0" : values["frames"]);
            int voiced = int.Parse(Field(values, "voiced") == string.Empty ? "0" : values["voiced"]);
            JObject result = new JObject(
                new JProperty("result", "true"),
                new JProperty("score", frames == 0 ? 0 : 100 * voiced / frames),
                new JProperty("paper", Field(values, "paper")),
                new JProperty("options", options));
            Add("evaluations", (JObject)result.DeepClone());
            return result.ToString(Formatting.None);
        }

        private static JObject Unit(string unitId)
        {
            return _state["units"][unitId ?? string.Empty] as JObject;
        }

        private static string NextId()
        {
            int id = (int)_state["nextId"];
            _state["nextId"] = id + 1;
            return id.ToString(CultureInfo.InvariantCulture);
        }

        private static void Add(string list, JObject entry)
        {
            entry["Time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            ((JArray)_state[list]).Add(entry);
        }

        private static JObject Entry(Dictionary<string, string> form, params string[] keys)
        {
            JObject entry = new JObject();
            foreach (string key in keys) entry[key] = Field(form, key);
            return entry;
        }

        private static string Field(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : string.Empty;
        }

        private static void ReadForm(HttpListenerRequest request, Dictionary<string, string> form, Dictionary<string, byte[]> files)
        {
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            byte[] data = body.ToArray();
            string type = request.ContentType ?? string.Empty;
            if (!type.StartsWith("multipart/form-data"))
            {
                foreach (string pair in Encoding.UTF8.GetString(data).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                    form[key] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
                return;
            }
            // multipart/form-data: parts between "--boundary" lines, headers, a blank line, content.
            byte[] boundary = Encoding.ASCII.GetBytes("--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"'));
            int at = IndexOf(data, boundary, 0);
            while (at >= 0)
            {
                int start = at + boundary.Length + 2;
                int next = IndexOf(data, boundary, start);
                if (next < 0) break;
                int headerEnd = IndexOf(data, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                string headers = Encoding.UTF8.GetString(data, start, headerEnd - start);
                byte[] content = new byte[next - 2 - (headerEnd + 4)];
                Array.Copy(data, headerEnd + 4, content, 0, content.Length);
                string name = Between(headers, "name=\"", "\"");
                string fileName = Between(headers, "filename=\"", "\"");
                if (fileName != null) files[fileName] = content;
                else if (name != null) form[name] = Encoding.UTF8.GetString(content);
                at = next;
            }
        }

        private static string Between(string text, string before, string after)
        {
            int at = text.IndexOf(before, StringComparison.Ordinal);
            if (at < 0) return null;
            at += before.Length;
            return text.Substring(at, text.IndexOf(after, at, StringComparison.Ordinal) - at);
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }

        private static void Reply(HttpListenerContext context, int status, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
