// Stand-in for the tax agency's invoice-registration Web-API server, which can't be had here: serves
// /1/num, /1/diff and /1/valid on http://127.0.0.1:PORT/ for one application ID, type 21 (JSON) only,
// computing each answer from the made-up registrations in registrations.json beside it (one entry
// per registration as it stood after each update).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using Stubs;

namespace InvoiceApiServer
{
    public class InvoiceApiServer : JsonHttpServer
    {
        private readonly string _applicationId;
        private readonly List<JObject> _registrations;

        public InvoiceApiServer(int port, string applicationId)
        {
            _applicationId = applicationId;
            var dir = Path.GetDirectoryName(typeof(InvoiceApiServer).Assembly.Location);
            _registrations = JArray.Parse(File.ReadAllText(Path.Combine(dir, "registrations.json"))).OfType<JObject>()
                .OrderBy(r => (string)r["updateDate"], StringComparer.Ordinal).ToList();
            Start("http://127.0.0.1:" + port + "/");
        }

        public static void Main(string[] args)
        {
            using (new InvoiceApiServer(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("invoice-registration stand-in on http://127.0.0.1:" + args[0] + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        protected override object Answer(HttpListenerRequest request, out int status)
        {
            try
            {
                status = 200;
                return Answer(request.Url.AbsolutePath, request.QueryString);
            }
            catch (ApiError e)
            {
                status = e.Status;
                return new { errors = new[] { new { code = e.Code, message = e.Message } } };
            }
        }

        private object Answer(string path, System.Collections.Specialized.NameValueCollection query)
        {
            if (query["id"] != _applicationId) throw new ApiError(403, "0403", "The application ID is not permitted.");
            if (query["type"] != "21") throw new ApiError(400, "0401", "type must be 21 (JSON).");
            IEnumerable<JObject> found;
            switch (path)
            {
                case "/1/num":
                    var history = query["history"];
                    if (history != "0" && history != "1") throw new ApiError(400, "0402", "history must be 0 or 1.");
                    found = Numbers(query["number"]).SelectMany(n => Of(n).Where(r => history == "1" || Latest(r)));
                    break;
                case "/1/diff":
                    var from = Date(query["from"], "from");
                    var to = Date(query["to"], "to");
                    if (string.CompareOrdinal(from, to) > 0) throw new ApiError(400, "0405", "from is after to.");
                    found = _registrations.Where(r => string.CompareOrdinal((string)r["updateDate"], from) >= 0
                                                      && string.CompareOrdinal((string)r["updateDate"], to) <= 0);
                    break;
                case "/1/valid":
                    var day = Date(query["day"], "day");
                    found = Numbers(query["number"]).Select(n =>
                        Of(n).LastOrDefault(r => string.CompareOrdinal((string)r["updateDate"], day) <= 0)).Where(r => r != null);
                    break;
                default:
                    throw new ApiError(404, "0404", "No such API: " + path);
            }

            var announcement = found.Select((r, i) =>
            {
                var entry = new JObject { ["sequenceNumber"] = (i + 1).ToString() };
                entry.Merge(r);
                entry["latest"] = Latest(r) ? "1" : "0";
                return entry;
            }).ToList();
            if (announcement.Count == 0) throw new ApiError(404, "0404", "No registration matches the request.");
            return new
            {
                lastUpdateDate = (string)_registrations.Last()["updateDate"],
                count = announcement.Count.ToString(),
                divideNumber = "1",
                divideSize = "1",
                announcement
            };
        }

        private IEnumerable<JObject> Of(string number) => _registrations.Where(r => (string)r["registratedNumber"] == number);

        private bool Latest(JObject registration) => Of((string)registration["registratedNumber"]).Last() == registration;

        private static string[] Numbers(string numbers)
        {
            var list = (numbers ?? "").Split(',');
            if (list.Length > 10 || list.Any(n => !Regex.IsMatch(n, @"^T\d{13}$")))
                throw new ApiError(400, "0400", "number must be T and 13 digits, at most ten separated by commas.");
            return list;
        }

        private static string Date(string value, string name)
        {
            if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                throw new ApiError(400, "0406", name + " must be a date YYYY-MM-DD.");
            return value;
        }

        private class ApiError : Exception
        {
            public int Status { get; }
            public string Code { get; }

            public ApiError(int status, string code, string message) : base(message)
            {
                Status = status;
                Code = code;
            }
        }
    }
}
