using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Evnevo.SalLinkWebApi.BOXClient;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.ComStruct;
using Newtonsoft.Json;
using Xunit;

namespace Evnevo.Tests
{
    /// <summary>
    /// The document-box stand-in on 127.0.0.1, and the config file that ModuleConfig reads beside
    /// the DLL; EnvFacade is one per process, so these tests share one collection.
    /// </summary>
    public class BoxFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "box-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string UploadFolder;
        public readonly string ApiUrl;
        private readonly BoxApiServer.BoxApiServer _server;

        public BoxFixture()
        {
            UploadFolder = Path.Combine(Folder, "upload");
            var port = FreePort();
            ApiUrl = "http://127.0.0.1:" + port + "/api/";
            _server = new BoxApiServer.BoxApiServer(port, UploadFolder);
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Writes Evnevo.SalLinkWebApi.Client.config beside the DLL, then runs Init on a new SLCAccess.
        /// </summary>
        public SLCAccess Init(string apiUrl = null, string timeout = "00:00:30")
        {
            // The config file goes next to the SLCAccess assembly and is overwritten on each call,
            // so each Init replaces the URL and timeout of the previous one.
            var dll = typeof(SLCAccess).Assembly.Location;
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(dll), "Evnevo.SalLinkWebApi.Client.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
                "<add key=\"webboxapiurl\" value=\"" + (apiUrl ?? ApiUrl) + "\" />" +
                "<add key=\"timeout\" value=\"" + timeout + "\" /></appSettings></configuration>");
            var access = new SLCAccess();
            Assert.Equal(SLCErrCode.sSucceeded, access.Init(out _));
            return access;
        }

        public string SignIn(SLCAccess access)
        {
            var account = new SLCAccountStruct { ProductKey = "PK-0001-DEMO", Password = "demo-pass" };
            Assert.Equal(SLCErrCode.sSucceeded, access.Authenticate(ref account, out _, out var token, out _));
            return token;
        }

        /// <summary>
        /// Writes a Shift-JIS JSON file holding a DataInfoList of the given records.
        /// </summary>
        public JsonPathStruct Json(string name, params object[] records)
        {
            Directory.CreateDirectory(Folder);
            var path = Path.Combine(Folder, name);
            // Encoded as Shift-JIS. The returned FileData is the full path, and no PDF path is
            // given.
            File.WriteAllText(path, JsonConvert.SerializeObject(new { DataInfoList = records }), Encoding.GetEncoding("shift-jis"));
            return new JsonPathStruct { FileData = path, PDFFilePath = "" };
        }

        public void Dispose()
        {
            _server.Dispose();
            // Removes the whole temp folder, uploads included, once the server has stopped taking
            // requests.
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Tests marked Collection("SLCAccess") share one BoxFixture and do not run in parallel with
    /// each other.
    /// </summary>
    [CollectionDefinition("SLCAccess")]
    public class SLCAccessCollection : ICollectionFixture<BoxFixture>
    {
    }
}
