// Stand-in for the document-box Web API server, which can't be had here: serves SalAuth,
// JigyoshoAuth, HanbaiUpload and DeAuth on http://127.0.0.1:PORT/api/ from the made-up accounts in
// accounts.json beside it, stores uploads under a folder, and encrypts each reply's result with the
// PassProtect2 stand-in and the client's shared password.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Evnevo.PassProtect2;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs;

namespace BoxApiServer
{
    public class BoxApiServer : JsonHttpServer
    {
        private const string CommonPassword = "YOUR_COMMON_PASSWORD";
        private readonly string _uploadFolder;
        private readonly JArray _accounts;
        private readonly Dictionary<string, Func<JObject, object>> _handlers;
        private readonly Dictionary<string, JObject> _tokens = new Dictionary<string, JObject>();

        public BoxApiServer(int port, string uploadFolder)
        {
            _uploadFolder = uploadFolder;
            var dir = Path.GetDirectoryName(typeof(BoxApiServer).Assembly.Location);
            _accounts = JArray.Parse(File.ReadAllText(Path.Combine(dir, "accounts.json")));
            _handlers = new Dictionary<string, Func<JObject, object>>
            {
                ["SalAuth"] = SalAuth, ["JigyoshoAuth"] = JigyoshoAuth, ["HanbaiUpload"] = HanbaiUpload, ["DeAuth"] = DeAuth
            };
            Start("http://127.0.0.1:" + port + "/api/");
        }

        public static void Main(string[] args)
        {
            using (new BoxApiServer(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("document-box stand-in on http://127.0.0.1:" + args[0] + "/api/, uploads in " + args[1]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        protected override object Answer(HttpListenerRequest request, out int status)
        {
            status = 200;
            var api = request.Url.AbsolutePath.Substring("/api/".Length);
            if (request.HttpMethod != "POST" || !_handlers.TryGetValue(api, out var handler))
            {
                status = 404;
                return null;
            }
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                try
                {
                    return Reply(0, handler(JObject.Parse(reader.ReadToEnd())));
                }
                catch (ApiError e)
                {
                    return Reply(e.Code, null, e.Message);
                }
            }
        }

        private static object Reply(int errCode, object result, string errMessage = "")
        {
            var sOut = string.Empty;
            return new
            {
                errCode,
                errMessage,
                result = result == null ? "" : Protect.EncryptStringAES(JsonConvert.SerializeObject(result), CommonPassword, ref sOut),
                getTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")
            };
        }

        private object SalAuth(JObject request)
        {
            var productKey = (string)request["ProductKey"];
            var password = (string)request["Password"];
            if (string.IsNullOrEmpty(productKey)) throw new ApiError(90, "ProductKey is not set.");
            if (string.IsNullOrEmpty(password)) throw new ApiError(30, "Password is not set.");
            var account = _accounts.OfType<JObject>().FirstOrDefault(a =>
                (string)a["ProductKey"] == productKey && (string)a["Password"] == password);
            if (account == null) throw new ApiError(32, "The product key and password do not match.");
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = account;
            return new { Token = token, JigyoshoList = account["JigyoshoList"] };
        }

        private object JigyoshoAuth(JObject request)
        {
            return new { UniCCd = Office(Account(request), request) };
        }

        private object HanbaiUpload(JObject request)
        {
            var uniCCd = Office(Account(request), request);
            var records = request["DataInfoList"] as JArray ?? new JArray();
            foreach (var record in records)
            {
                var files = record["FileInfoList"] as JArray ?? new JArray();
                if (string.IsNullOrEmpty((string)record["Kubun"])) throw new ApiError(91, "Kubun is not set.");
                if ((int?)record["FileCount"] != files.Count) throw new ApiError(77, "FileCount does not match the files sent.");
                if (files.Any(f => string.IsNullOrEmpty((string)f["FileName"]))) throw new ApiError(76, "A file has no name.");
                if (files.Any(f => string.IsNullOrEmpty((string)f["FileData"]))) throw new ApiError(73, "A file has no data.");
            }

            var companyFolder = Path.Combine(_uploadFolder, uniCCd.ToString());
            Directory.CreateDirectory(companyFolder);
            var groupNo = (string)request["GroupNo"];
            if (string.IsNullOrEmpty(groupNo))
            {
                groupNo = (Directory.GetDirectories(companyFolder).Length + 1).ToString();
            }
            var groupFolder = Path.Combine(companyFolder, Path.GetFileName(groupNo));
            Directory.CreateDirectory(groupFolder);
            foreach (var record in records)
            {
                var seq = Directory.GetFiles(groupFolder, "*.json").Length + 1;
                foreach (var file in record["FileInfoList"] as JArray ?? new JArray())
                {
                    var name = seq + "_" + Path.GetFileName((string)file["FileName"]);
                    File.WriteAllBytes(Path.Combine(groupFolder, name), Convert.FromBase64String((string)file["FileData"]));
                    file["FileData"] = name;
                }
                File.WriteAllText(Path.Combine(groupFolder, seq + ".json"), record.ToString(), Encoding.UTF8);
            }
            return new { UniCCd = uniCCd, GroupNo = groupNo };
        }

        private object DeAuth(JObject request)
        {
            Account(request);
            _tokens.Remove((string)request["Token"]);
            return null;
        }

        private JObject Account(JObject request)
        {
            var token = (string)request["Token"] ?? "";
            if (!_tokens.TryGetValue(token, out var account)) throw new ApiError(40, "The token is not set or has ended.");
            return account;
        }

        private static long Office(JObject account, JObject request)
        {
            var uniCCd = (long?)request["UniCCd"] ?? 0;
            if (uniCCd == 0) throw new ApiError(87, "UniCCd is not set.");
            if (!account["JigyoshoList"].Any(j => (long)j["UniCCd"] == uniCCd)) throw new ApiError(89, "UniCCd " + uniCCd + " is not an office of this account.");
            return uniCCd;
        }

        private class ApiError : Exception
        {
            public int Code { get; }
            public ApiError(int code, string message) : base(message) => Code = code;
        }
    }
}
