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
    [Collection("SLCAccess")]
    public class SLCAccessTests
    {
        private readonly BoxFixture _box;

        public SLCAccessTests(BoxFixture box)
        {
            _box = box;
        }

        [Fact]
        public void Init_SucceedsOnceAndRefusesASecondInit()
        {
            var access = _box.Init();
            Assert.Equal(SLCErrCode.eModuleAlreadyInitialized, access.Init(out var msg));
            Assert.Equal("", msg);
        }

        [Fact]
        public void ChkConToNetBOX_Answers()
        {
            new SLCAccess().ChkConToNetBOX();
        }

        [Fact]
        public void GetDataJsonFile_ReadsRecordsInPathOrder()
        {
            var first = _box.Json("first.json", new
            {
                TorihikisakiName = "株式会社テスト", Kubun = "1", TorihikiDate = 20240401, TorihikiAmt = 11000, FileCount = 1,
                FileInfoList = new[] { new { FileName = "請求書.pdf", FileData = "C:\\data\\請求書.pdf" } },
                VoucherInfoList = new[] { new { DetailLine = 1, DetailContent = "ソフトウェア保守", ItemCount = 2.5m, TaxRate = 10, ItemPrice = 10000 } }
            });
            var second = _box.Json("second.json", new { TorihikisakiName = "二番目商店" }, new { TorihikisakiName = "三番目商店" });

            Assert.Equal(SLCErrCode.sSucceeded, new SLCAccess().GetDataJsonFile(new[] { first, second }, out var records));

            Assert.Equal(new[] { "株式会社テスト", "二番目商店", "三番目商店" }, records.Select(r => r.TorihikisakiName));
            Assert.Equal(20240401, records[0].TorihikiDate);
            Assert.Equal("請求書.pdf", records[0].FileInfoList.Single().FileName);
            var line = records[0].VoucherInfoList.Single();
            Assert.Equal(("ソフトウェア保守", 2.5m, (byte)10, 10000L), (line.DetailContent, line.ItemCount, line.TaxRate, line.ItemPrice));
        }

        [Fact]
        public void GetDataJsonFile_WithoutDataInfoList_Fails()
        {
            var path = _box.Json("other.json");
            File.WriteAllText(path.FileData, "{\"Other\":[]}");
            Assert.Equal(SLCErrCode.eExceptionOccurred, new SLCAccess().GetDataJsonFile(new[] { path }, out var records));
            Assert.Null(records);
        }
    }
}
