/*
 * Tests for SLCAccess that cover module init, the network check, reading JSON record files,
 * sign-in, office checks, upload and sign-out. Each test gets its access object from the shared
 * BoxFixture, and most then get a token through the fixture's SignIn. Calls run in a fixed order:
 * Init, then Authenticate or SignIn, then JigyoshoAuth or HanbaiUploadData with the token, and
 * DeAuthenticate ends that token. Errors come back as SLCErrCode values with a message in an out
 * parameter, not as exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Evnevo.SalLinkWebApi.BOXClient;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.ComStruct;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evnevo.Tests
{
    /// <summary>
    /// xUnit runs the tests of a named collection one at a time instead of in parallel, and the
    /// BoxFixture passed to the constructor is shared across that collection.
    /// </summary>
    [Collection("SLCAccess")]
    public class SLCAccessTests
    {
        /// <summary>
        /// One fixture instance serves the whole collection, so files it writes under its folders
        /// stay for later tests.
        /// </summary>
        private readonly BoxFixture _box;

        public SLCAccessTests(BoxFixture box)
        {
            _box = box;
        }

        [Fact]
        public void Init_SucceedsOnceAndRefusesASecondInit()
        {
            var access = _box.Init();
            // The fixture's Init already succeeded on this object, so a second Init is refused
            // with an empty message.
            Assert.Equal(SLCErrCode.eModuleAlreadyInitialized, access.Init(out var msg));
            Assert.Equal("", msg);
        }

        [Fact]
        public void ChkConToNetBOX_EqualsNetworkAvailability()
        {
            // Comparing against the OS network flag lets the test pass on both online and offline
            // machines.
            Assert.Equal(System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable(), new SLCAccess().ChkConToNetBOX());
        }

        [Fact]
        public void GetDataJsonFile_ReadsRecordsInPathOrder()
        {
            // The first file holds one record with one attachment entry and one voucher line, and
            // the second holds two records, so three records are expected.
            var first = _box.Json("first.json", new
            {
                TorihikisakiName = "株式会社テスト", Kubun = "1", TorihikiDate = 20240401, TorihikiAmt = 11000, FileCount = 1,
                FileInfoList = new[] { new { FileName = "請求書.pdf", FileData = "C:\\data\\請求書.pdf" } },
                VoucherInfoList = new[] { new { DetailLine = 1, DetailContent = "ソフトウェア保守", ItemCount = 2.5m, TaxRate = 10, ItemPrice = 10000 } }
            });
            var second = _box.Json("second.json", new { TorihikisakiName = "二番目商店" }, new { TorihikisakiName = "三番目商店" });

            Assert.Equal(SLCErrCode.sSucceeded, new SLCAccess().GetDataJsonFile(new[] { first, second }, out var records));

            // Records come out in the order of the paths, then in their order inside each file.
            Assert.Equal(new[] { "株式会社テスト", "二番目商店", "三番目商店" }, records.Select(r => r.TorihikisakiName));
            Assert.Equal(20240401, records[0].TorihikiDate);
            Assert.Equal("請求書.pdf", records[0].FileInfoList.Single().FileName);
            var line = records[0].VoucherInfoList.Single();
            // The casts set the expected tuple's element types to byte and long, so all four
            // fields are checked in one comparison.
            Assert.Equal(("ソフトウェア保守", 2.5m, (byte)10, 10000L), (line.DetailContent, line.ItemCount, line.TaxRate, line.ItemPrice));
        }

        [Fact]
        public void GetDataJsonFile_WithoutDataInfoList_Fails()
        {
            var path = _box.Json("other.json");
            // The file is overwritten with a top-level object that has no DataInfoList property.
            File.WriteAllText(path.FileData, "{\"Other\":[]}");
            Assert.Equal(SLCErrCode.eExceptionOccurred, new SLCAccess().GetDataJsonFile(new[] { path }, out var records));
            Assert.Null(records);
        }

        [Fact]
        public void Authenticate_ReturnsTokenAndOffices()
        {
            var access = _box.Init();
            var account = new SLCAccountStruct { ProductKey = "PK-0001-DEMO", Password = "demo-pass" };
            Assert.Equal(SLCErrCode.sSucceeded, access.Authenticate(ref account, out var offices, out var token, out _));
            Assert.NotEmpty(token);
            // This account has two offices, 1001 and 1002, in that order, which the office and
            // upload tests depend on.
            Assert.Equal(new[] { 1001L, 1002L }, offices.Select(o => o.UniCCd));
            Assert.Equal("大阪支店", offices[1].JigyoshoName);
        }

        [Fact]
        public void Authenticate_WrongPassword_IsAnAuthError()
        {
            var access = _box.Init();
            var account = new SLCAccountStruct { ProductKey = "PK-0001-DEMO", Password = "wrong" };
            Assert.Equal(SLCErrCode.eApiAuthError, access.Authenticate(ref account, out var offices, out var token, out var msg));
            Assert.Null(offices);
            // On an auth error the token is an empty string, not null, and the office list is
            // null.
            Assert.Equal("", token);
            Assert.Contains("do not match", msg);
        }

        [Fact]
        public void JigyoshoAuth_AcceptsAnOfficeOfTheAccount()
        {
            var access = _box.Init();
            Assert.Equal(SLCErrCode.sSucceeded, access.JigyoshoAuth(_box.SignIn(access), 1001, out var result, out _));
            Assert.Equal(1001, result);
        }

        [Fact]
        public void JigyoshoAuth_OfficeNotOnTheAccount_IsRefused()
        {
            var access = _box.Init();
            // 2001 is not one of the account's offices, so the call is refused and the result
            // stays 0.
            Assert.Equal(SLCErrCode.NotExistUniCCd, access.JigyoshoAuth(_box.SignIn(access), 2001, out var result, out _));
            Assert.Equal(0, result);
        }

        [Fact]
        public void HanbaiUploadData_StoresTheRecordsInOneGroup()
        {
            var access = _box.Init();
            var attachment = Path.Combine(_box.Folder, "invoice.pdf");
            File.WriteAllBytes(attachment, new byte[] { 0x25, 0x50, 0x44, 0x46, 0x00, 0xff });
            var json = _box.Json("upload.json",
                new
                {
                    TorihikisakiName = "株式会社テスト", Kubun = "1", FileCount = 1,
                    FileInfoList = new[] { new { FileName = "請求書.pdf", FileData = attachment } },
                    VoucherInfoList = new[] { new { DetailLine = 1, DetailContent = "保守料", ItemPrice = 10000 } }
                },
                new { TorihikisakiName = "二番目商店", Kubun = "2" });

            Assert.Equal(SLCErrCode.sSucceeded, access.HanbaiUploadData(_box.SignIn(access), 1002, new[] { json }, 1, out var result, out var msg));

            Assert.Equal(1002, result);
            // Single() needs exactly one group folder under office 1002, which holds only while
            // this is the only test uploading to that office.
            var group = Directory.GetDirectories(Path.Combine(_box.UploadFolder, "1002")).Single();
            // Inside the group, each record is saved as its position number plus ".json", and its
            // attachment gets that number and "_" as a prefix.
            Assert.Equal(new byte[] { 0x25, 0x50, 0x44, 0x46, 0x00, 0xff }, File.ReadAllBytes(Path.Combine(group, "1_請求書.pdf")));
            var first = JObject.Parse(File.ReadAllText(Path.Combine(group, "1.json")));
            Assert.Equal("保守料", (string)first["VoucherInfoList"][0]["DetailContent"]);
            Assert.Equal("二番目商店", (string)JObject.Parse(File.ReadAllText(Path.Combine(group, "2.json")))["TorihikisakiName"]);
        }

        [Fact]
        public void HanbaiUploadData_RecordWithoutKubun_StopsWithItsCode()
        {
            var access = _box.Init();
            var json = _box.Json("nokubun.json", new { TorihikisakiName = "一番目", Kubun = "1" }, new { TorihikisakiName = "二番目" });
            // The first record is valid and the second has no Kubun, and the whole call returns
            // that record's error code.
            Assert.Equal(SLCErrCode.eApiNoShoruiKubun, access.HanbaiUploadData(_box.SignIn(access), 1001, new[] { json }, 1, out _, out var msg));
            Assert.Contains("1/2", msg);
        }

        [Fact]
        public void DeAuthenticate_EndsTheToken()
        {
            var access = _box.Init();
            var token = _box.SignIn(access);
            Assert.Equal(SLCErrCode.sSucceeded, access.DeAuthenticate(token, out _));

            var json = _box.Json("after.json", new { TorihikisakiName = "一番目", Kubun = "1" });
            // The same token that worked before DeAuthenticate is now reported as no token.
            Assert.Equal(SLCErrCode.eApiNoToken, access.HanbaiUploadData(token, 1001, new[] { json }, 1, out _, out _));
        }

        [Fact]
        public void HanbaiUploadData_JsonPathThatDoesNotExist_Fails()
        {
            var access = _box.Init();
            var missing = new JsonPathStruct { FileData = Path.Combine(_box.Folder, "missing.json"), PDFFilePath = "" };
            Assert.Equal(SLCErrCode.eExceptionOccurred, access.HanbaiUploadData(_box.SignIn(access), 1001, new[] { missing }, 1, out _, out _));
        }

        [Fact]
        public void Authenticate_ServerThatDoesNotAnswerInTime_TimesOut()
        {
            // Port 0 lets the OS pick a free port; the listener accepts connections but never
            // replies, so the request waits until the short "00:00:01" value given to Init runs
            // out.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                var access = _box.Init("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/api/", "00:00:01");
                var account = new SLCAccountStruct { ProductKey = "PK-0001-DEMO", Password = "demo-pass" };
                Assert.Equal(SLCErrCode.eTimeOut, access.Authenticate(ref account, out _, out _, out _));
            }
            finally
            {
                // Stopping in finally frees the port even when the assertion fails.
                silent.Stop();
            }
        }

        [Fact]
        public void Authenticate_NothingListening_Fails()
        {
            // No one listens on this port, so the connection fails at once and the message names a
            // WebException instead of a timeout.
            var access = _box.Init("http://127.0.0.1:" + BoxFixture.FreePort() + "/api/");
            var account = new SLCAccountStruct { ProductKey = "PK-0001-DEMO", Password = "demo-pass" };
            Assert.Equal(SLCErrCode.eExceptionOccurred, access.Authenticate(ref account, out _, out _, out var msg));
            Assert.Contains("WebException", msg);
        }
    }
}
