using System;
using System.Configuration;
using System.Linq;
using Evnevo.InvoiceWebApiMgr;
using Xunit;

namespace Evnevo.Tests
{
    /// <summary>
    /// The invoice-registration stand-in at the address that App.config gives IWAMAccess.
    /// </summary>
    public class InvoiceFixture : IDisposable
    {
        public const string ApplicationId = "TEST-APP-ID";
        private readonly InvoiceApiServer.InvoiceApiServer _server =
            new InvoiceApiServer.InvoiceApiServer(new Uri(ConfigurationManager.AppSettings[IWAMAccess.BaseUrlSetting]).Port, ApplicationId);

        public void Dispose() => _server.Dispose();
    }

    /// <summary>
    /// Settings.id is one per process, so these tests share one collection; the class fixture is gone
    /// when the other class of the collection runs.
    /// </summary>
    [CollectionDefinition("IWAMAccess")]
    public class IWAMAccessCollection
    {
    }

    [Collection("IWAMAccess")]
    public class IWAMAccessTests : IClassFixture<InvoiceFixture>
    {
        private readonly IIWAMAccess _access = new IWAMAccess();

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with the right ID, even
        /// after WrongApplicationId_IsForbidden has changed it.
        /// </summary>
        public IWAMAccessTests()
        {
            _access.Initiate(Defines.APP_SYMBOL_SEL, InvoiceFixture.ApplicationId);
        }

        [Fact]
        public void GetDataByNumber_LatestOrWithHistory()
        {
            Assert.Equal(IWAMErrCode.OK, _access.GetDataByNumber("T1000000000001", (int)TYPE.JSON, 0, out var latest, out var msg));
            Assert.Equal("", msg);
            var info = latest.publicInfo.Single();
            // With history 0 only the newest state comes back, so latest is 1.
            Assert.Equal(("株式会社サンプルホールディングス", 2, 1, 13, 103), (info.name, info.process, info.latest, info.addressPrefectureCode, info.addressCityCode));
            Assert.Equal(0, info.addressRequestCityCode);

            Assert.Equal(IWAMErrCode.OK, _access.GetDataByNumber("T1000000000001,T2000000000002", (int)TYPE.JSON, 1, out var all, out _));
            Assert.Equal(3, all.count);
            // With history 1 the states come grouped by number and then ordered by update date,
            // and sequence numbers run from 1 to 3 across both numbers.
            Assert.Equal(new[] { "2023-10-01", "2024-04-01", "2023-11-15" }, all.publicInfo.Select(p => p.updateDate));
            Assert.Equal(new[] { 1, 2, 3 }, all.publicInfo.Select(p => p.sequenceNumber));
        }

        [Fact]
        public void GetDataByTime_RecordsUpdatedInThePeriod()
        {
            Assert.Equal(IWAMErrCode.OK, _access.GetDataByTime("2024-01-01", "2024-12-31", (int)TYPE.JSON, out var json, out _));
            // Only states updated within 2024 are listed; lastUpdateDate is the newest update in
            // the whole data set, not only in this result.
            Assert.Equal(new[] { "T1000000000001", "T3000000000003" }, json.publicInfo.Select(p => p.registratedNumber));
            Assert.Equal("2024-06-30", json.publicInfo[1].expireDate);
            Assert.Equal("2024-07-01", json.lastUpdateDate);
        }

        [Fact]
        public void GetDataByNumTime_TheRecordAsItStoodOnTheDay()
        {
            // The update made on 2024-04-01 already counts on that day, so T1000000000001 shows
            // its newer name.
            Assert.Equal(IWAMErrCode.OK, _access.GetDataByNumTime("T1000000000001,T2000000000002", "2024-04-01", (int)TYPE.JSON, out var json, out _));
            Assert.Equal(new[] { "株式会社サンプルホールディングス", "有限会社テスト販売" }, json.publicInfo.Select(p => p.name));

            // One day earlier the older state comes back, with latest 0 because a newer state
            // exists.
            Assert.Equal(IWAMErrCode.OK, _access.GetDataByNumTime("T1000000000001", "2024-03-31", (int)TYPE.JSON, out json, out _));
            var older = json.publicInfo.Single();
            Assert.Equal(("株式会社サンプル商事", 0), (older.name, older.latest));
        }

        [Fact]
        public void ChkConnectedToInternet_EqualsNetworkAvailability()
        {
            Assert.Equal(System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable(), _access.ChkConnectedToInternet());
        }

        [Fact]
        public void WrongApplicationId_IsForbidden()
        {
            // Only this test instance is changed; the next test's constructor resets the ID.
            _access.Initiate(Defines.APP_SYMBOL_SEL, "OTHER-APP");
            Assert.Equal(IWAMErrCode.NGForbidden, _access.GetDataByNumber("T1000000000001", (int)TYPE.JSON, 0, out var json, out var msg));
            Assert.Equal("0403", json.errorInfo.Single().code);
            Assert.StartsWith("403", msg);
        }

        [Fact]
        public void MalformedNumber_IsABadRequest()
        {
            // T123 lacks the 13 digits, so the server answers 400 with its own message, and the
            // client's message starts with that status.
            Assert.Equal(IWAMErrCode.NGBadRequest, _access.GetDataByNumber("T123", (int)TYPE.JSON, 0, out var json, out var msg));
            Assert.Contains("13 digits", json.errorInfo.Single().message);
            Assert.StartsWith("400", msg);
        }

        [Fact]
        public void NumberNotRegistered_IsNotFound()
        {
            Assert.Equal(IWAMErrCode.NGNotFound, _access.GetDataByNumber("T9999999999999", (int)TYPE.JSON, 0, out var json, out _));
            // A 404 leaves publicInfo null rather than empty.
            Assert.Null(json.publicInfo);
        }
    }

    [Collection("IWAMAccess")]
    public class IWAMAccessNoServerTests
    {
        [Fact]
        public void NoServerListening_IsServerError()
        {
            // No fixture is used here, so nothing listens on the configured port, and the failed
            // connection maps to ServerError with a non-empty message.
            IIWAMAccess access = new IWAMAccess();
            access.Initiate(Defines.APP_SYMBOL_SEL, InvoiceFixture.ApplicationId);
            Assert.Equal(IWAMErrCode.ServerError, access.GetDataByNumber("T1000000000001", (int)TYPE.JSON, 0, out _, out var msg));
            Assert.NotEmpty(msg);
        }
    }
}
