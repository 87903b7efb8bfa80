/*
 * Queries a web API of registered invoice-issuer numbers over HTTP GET and hands the parsed JSON
 * reply to COM clients as plain structs. A caller first calls Initiate, which stores the security
 * code in the shared static Settings.id. Each of the three lookup methods then passes an endpoint
 * name and name/value pairs to Get. Get builds the query string, sends the request, reads the body
 * into IWAMRegistratedNumberInfo through TextIntConverter and maps the HTTP status to IWAMErrCode,
 * with LogMsg adding a log text for non-OK replies. ChkConnectedToInternet is a separate pre-check
 * through the system Network List Manager COM interface declared at the top.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NETWORKLIST;
using Evnevo.InvoiceWebApiMgr.Models;
using Newtonsoft.Json;

namespace NETWORKLIST
{
    /**
     * INetworkListManager
     */
    [ComImport]
    [Guid("DCB00000-570F-4A9B-8D69-199FDBA5723B")]
    public interface INetworkListManager
    {
        // Holds the vtable slots of the four methods before IsConnectedToInternet
        // (GetNetworks, GetNetwork, GetNetworkConnections, GetNetworkConnection).
        void _VtblGap1_4();

        /// <summary>
        /// DispId 5 and the Guid must match the system Network List Manager interface, so changing
        /// either breaks the binding. It carries no TypeIdentifier: a compiler hides such a local
        /// type from other assemblies, and 002 uses this declaration by name.
        /// </summary>
        [DispId(5)]
        bool IsConnectedToInternet
        {
            // InternalCall gives the getter no managed body, so a read of the property goes to the
            // COM object through this member of the interface layout.
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}

namespace Evnevo.InvoiceWebApiMgr
{
    //定義ファイル
    public static class Defines
    {
        //API基本情報
        public const string POSTMETHOD = "POST";
        public const string GETMETHOD = "GET";
        /// <summary>
        /// Get falls back to this when the calling program's config has no InvoiceWebApiBaseUrl
        /// entry, then appends "/" + VERSION + "/" + endpoint.
        /// </summary>
        public const string BASEURL = "https://web-api.invoice-kohyo.nta.go.jp";
        /// <summary>
        /// Version path segment; with the "num" endpoint a request goes to {base}/1/num?id=...
        /// </summary>
        public const string VERSION = "1";
        public const string APP_SYMBOL_SEL = "2";

        //パラメータ名
        public const string PrmId = "id";
        /// <summary>
        /// Query keys; the lookup methods pass each one followed by its value, and Get escapes only
        /// the value, so these names are sent exactly as written.
        /// </summary>
        public const string PrmNumber = "number";
        public const string PrmType = "type";
        public const string PrmHistory = "history";
        public const string PrmDay = "day";
        public const string PrmTransmitDatetimeFrom = "from";
        public const string PrmTransmitDatetimeTo = "to";
    }

    /**
     * IIWAMAccess
     */
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IIWAMAccess
    {
        void Initiate(string sAppSymbol, string sSecurityCode);
        IWAMErrCode GetDataByNumber(string number, int type, int history, out IWAMRegistratedNumberInfo json, out string errLogMsg);
        IWAMErrCode GetDataByTime(string transmit_datetime_from, string transmit_datetime_to, int type, out IWAMRegistratedNumberInfo json, out string errLogMsg);
        IWAMErrCode GetDataByNumTime(string number, string day, int type, out IWAMRegistratedNumberInfo json, out string errLogMsg);

        //事前チェック用
        bool ChkConnectedToInternet();
    }

    /**
     * Reterns Error Code List
     */
    public enum IWAMErrCode
    {
        /// <summary>
        /// Get maps HTTP 400, 403, 404 and 500 to 1 through 4; any other status, and any failure
        /// with no HTTP reply, becomes -99.
        /// </summary>
        ServerError = -99, //Server Error(e.g. Internet Connection Error?)
        OK = 0,   //無事
        NGBadRequest = 1, //	リクエストパラメーターが不正
        NGForbidden = 2, //事業者情報ダウンロードサービスを利用する権限がありません
        NGNotFound = 3, //対象データが存在しない
        NGInternalServerError = 4, //処理に失敗しました。再度、時間をおいてご確認ください。「部分的に事業者情報ダウンロードサービスが利用できない状態」です
    }

    static class Settings
    {
        /// <summary>
        /// Written by Initiate and read by every Get; being static, it is shared by all IWAMAccess
        /// instances in the process.
        /// </summary>
        internal static string id;
    }

    //TYPE
    public enum TYPE
    {
        /// <summary>
        /// Get formats type with "00", so these go out as "01", "11" and "21"; a value of 100 or
        /// more prints three digits.
        /// </summary>
        CSV=1,
        XML=1 * 10 + 1,
        JSON=2 * 10 + 1,
    }

    /**
     * IWAMAccess
     */
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class IWAMAccess : IIWAMAccess
    {
        /// <summary>
        /// appSettings key of the calling program's config file that replaces Defines.BASEURL.
        /// </summary>
        public const string BaseUrlSetting = "InvoiceWebApiBaseUrl";

        /// <summary>
        /// Must run before any lookup, since without it Settings.id is null and Get sends an empty
        /// id. The code goes into a static field, so a later call on any instance replaces it for
        /// all of them.
        /// </summary>
        public void Initiate(string sAppSymbol, string sSecurityCode)
        {
            Settings.id = sSecurityCode;
        }

        /// <summary>
        /// Calls the "num" endpoint with the number, type as two digits and history as plain
        /// digits; type 21 and history 0 add &amp;type=21&amp;history=0.
        /// </summary>
        public IWAMErrCode GetDataByNumber(string number, int type, int history, out IWAMRegistratedNumberInfo json, out string errLogMsg)
        {
            return Get("num", out json, out errLogMsg,
                Defines.PrmNumber, number, Defines.PrmType, type.ToString("00"), Defines.PrmHistory, history.ToString());
        }

        /// <summary>
        /// Calls the "diff" endpoint; the from and to texts are escaped but not checked, so their
        /// format is up to the caller.
        /// </summary>
        public IWAMErrCode GetDataByTime(string transmit_datetime_from, string transmit_datetime_to, int type, out IWAMRegistratedNumberInfo json, out string errLogMsg)
        {
            return Get("diff", out json, out errLogMsg,
                Defines.PrmTransmitDatetimeFrom, transmit_datetime_from, Defines.PrmTransmitDatetimeTo, transmit_datetime_to, Defines.PrmType, type.ToString("00"));
        }

        /// <summary>
        /// Calls the "valid" endpoint with the number and day texts, escaped but not checked, and
        /// the two-digit type.
        /// </summary>
        public IWAMErrCode GetDataByNumTime(string number, string day, int type, out IWAMRegistratedNumberInfo json, out string errLogMsg)
        {
            return Get("valid", out json, out errLogMsg,
                Defines.PrmNumber, number, Defines.PrmDay, day, Defines.PrmType, type.ToString("00"));
        }

        /// <summary>
        /// Creates a new Network List Manager COM object on each call and reads its internet flag,
        /// which reflects the system's view of connectivity, not whether the API host answers.
        /// </summary>
        public bool ChkConnectedToInternet()
        {
            INetworkListManager networkListManager = new NetworkListManagerClass();
            return networkListManager.IsConnectedToInternet;
        }

        /// <summary>
        /// GET {base}/{VERSION}/{api}?id=...&amp;name=value...; the reply, an error reply included,
        /// fills json, and the HTTP status gives the return code.
        /// </summary>
        private static IWAMErrCode Get(string api, out IWAMRegistratedNumberInfo json, out string errLogMsg, params string[] prms)
        {
            // Both outs are set first so every return path, the exception path included, leaves
            // them defined; json stays an empty struct with null arrays and zero counts if no body
            // is parsed.
            json = new IWAMRegistratedNumberInfo();
            errLogMsg = string.Empty;
            try
            {
                // The id pair always comes first; id "ab c" followed by the pair ("number", "T1")
                // gives id=ab%20c&number=T1.
                var query = Defines.PrmId + "=" + Uri.EscapeDataString(Settings.id ?? string.Empty);
                // prms must alternate name and value; an odd count makes prms[i + 1] throw, and
                // the outer catch returns ServerError.
                for (var i = 0; i < prms.Length; i += 2)
                {
                    query += "&" + prms[i] + "=" + Uri.EscapeDataString(prms[i + 1] ?? string.Empty);
                }
                // A missing key reads as null, which selects the constant.
                var baseUrl = ConfigurationManager.AppSettings[BaseUrlSetting] ?? Defines.BASEURL;
                var request = (HttpWebRequest)WebRequest.Create(baseUrl + "/" + Defines.VERSION + "/" + api + "?" + query);
                request.Method = Defines.GETMETHOD;

                HttpWebResponse response;
                // GetResponse throws WebException for error statuses such as 404. The filter keeps
                // those replies so their status and error body are still read, while failures with
                // no HTTP reply, such as a refused connection or a timeout, go to the outer catch.
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e) when (e.Response is HttpWebResponse)
                {
                    response = (HttpWebResponse)e.Response;
                }

                // Disposing the response and reader releases the connection on both the success
                // and the error-status paths.
                using (response)
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var body = reader.ReadToEnd();
                    // An empty body leaves json as created above; a body that is not valid JSON
                    // throws into the outer catch.
                    if (body.Length > 0)
                    {
                        // The converter applies to every int member, those of the nested
                        // IWAMPublicInfo entries and the counts included.
                        json = JsonConvert.DeserializeObject<IWAMRegistratedNumberInfo>(body, new TextIntConverter());
                    }

                    IWAMErrCode errCode;
                    switch (response.StatusCode)
                    {
                        // OK returns at once and leaves errLogMsg empty, so LogMsg runs only for
                        // the other statuses.
                        case HttpStatusCode.OK: return IWAMErrCode.OK;
                        case HttpStatusCode.BadRequest: errCode = IWAMErrCode.NGBadRequest; break;
                        case HttpStatusCode.Forbidden: errCode = IWAMErrCode.NGForbidden; break;
                        case HttpStatusCode.NotFound: errCode = IWAMErrCode.NGNotFound; break;
                        case HttpStatusCode.InternalServerError: errCode = IWAMErrCode.NGInternalServerError; break;
                        // Other statuses, such as 401 or 503, share the ServerError code with
                        // transport failures, but here errLogMsg carries the status line.
                        default: errCode = IWAMErrCode.ServerError; break;
                    }
                    errLogMsg = LogMsg(response, json);
                    return errCode;
                }
            }
            catch (Exception e)
            {
                // Transport, parsing and argument failures all end here; the caller gets
                // ServerError, the exception text and json as last assigned.
                errLogMsg = e.Message;
                return IWAMErrCode.ServerError;
            }
        }

        private static string LogMsg(HttpWebResponse response, IWAMRegistratedNumberInfo json)
        {
            // A 404 reply with description "Not Found" and one error {code "E1", message "none"}
            // gives "404 Not Found [E1] none".
            var msg = (int)response.StatusCode + " " + response.StatusDescription;
            // errorInfo is null when the reply had no errors array or no body was parsed, and then
            // the status line stands alone.
            if (json.errorInfo != null)
            {
                msg += string.Concat(json.errorInfo.Select(e => " [" + e.code + "] " + e.message));
            }
            return msg;
        }

        /// <summary>
        /// The API sends numbers as text ("01"), and "" where a value is absent, which reads as 0.
        /// </summary>
        private class TextIntConverter : JsonConverter<int>
        {
            public override int ReadJson(JsonReader reader, Type objectType, int existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                // Convert.ToString turns a null token into an empty string and a numeric token
                // into its digits, so "01", 1 and null read as 1, 1 and 0.
                var text = Convert.ToString(reader.Value);
                // Text that is not a whole number, such as "1.5", makes int.Parse throw
                // FormatException, which ends Get with ServerError.
                return string.IsNullOrEmpty(text) ? 0 : int.Parse(text);
            }

            public override void WriteJson(JsonWriter writer, int value, JsonSerializer serializer)
            {
                // Writing emits plain numbers, not the quoted text the API sends; ReadJson accepts
                // both forms.
                writer.WriteValue(value);
            }
        }
    }

}


namespace Evnevo.InvoiceWebApiMgr.Models
{
    // エラー応答
    [ComVisible(true)]
    public struct IWAMError
    {
        /// <summary>
        /// エラーコード
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string code;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string message;
    }

    // 公表情報
    [ComVisible(true)]
    public struct IWAMPublicInfo
    {
        /// <summary>
        /// 連番
        /// </summary>
        public int sequenceNumber;

        /// <summary>
        /// 登録番号
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string registratedNumber;

        /// <summary>
        /// 処理区分
        /// </summary>
        public int process;

        /// <summary>
        /// 訂正区分
        /// </summary>
        public int correct;

        /// <summary>
        /// 法人／人格のない社団等／人の区分
        /// </summary>
        public int kind;

        /// <summary>
        /// 国外事業者の区分
        /// </summary>
        public int country;

        /// <summary>
        /// 最新履歴
        /// </summary>
        public int latest;

        /// <summary>
        /// 登録年月日
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string registrationDate;

        /// <summary>
        /// 更新年月日
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string updateDate;

        /// <summary>
        /// 取消年月日
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string disposalDate;

        /// <summary>
        /// 失効年月日
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string expireDate;

        /// <summary>
        /// 本店又は主たる事務所の所在地 
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string address;

        /// <summary>
        /// 本店又は主たる事務所の所在地（都道府県）
        /// </summary>
        public int addressPrefectureCode;

        /// <summary>
        /// 本店又は主たる事務所の所在地（市区町村）
        /// </summary>
        public int addressCityCode;

        /// <summary>
        /// 再掲（国外事業者）
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string addressRequest;

        /// <summary>
        /// 再掲（国外事業者）（都道府県）
        /// </summary>
        public int addressRequestPrefectureCode;

        /// <summary>
        /// 再掲（国外事業者）（市区町村）
        /// </summary>
        public int addressRequestCityCode;

        /// <summary>
        /// フリガナ／英語表記
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string kana;

        /// <summary>
        /// 氏名又は名称
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string name;

        /// <summary>
        /// 国内事業者に該当する旨の事実
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string addressInside;

        /// <summary>
        /// 国内事業者に該当する旨の事実（都道府県）
        /// </summary>
        public int addressInsidePrefectureCode;

        /// <summary>
        /// 国内事業者に該当する旨の事実（市区町村）
        /// </summary>
        public int addressInsideCityCode;

        /// <summary>
        /// 主たる屋号
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string tradeName;

        /// <summary>
        /// 通称／旧姓
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string popularName_previousName;
    }


    // 登録番号等情報
    [ComVisible(true)]
    public struct IWAMRegistratedNumberInfo
    {
        /// <summary>
        /// ファイル（またはデータ）最終更新年月日
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string lastUpdateDate;

        /// <summary>
        /// 総レコード数（ヘッダ行を除く）
        /// </summary>
        public int count;

        /// <summary>
        /// 分割番号
        /// </summary>
        public int divideNumber;

        /// <summary>
        /// 分割数
        /// </summary>
        public int divideSize;

        /// <summary>
        /// 公表情報配列
        /// </summary>
        [JsonProperty("announcement")]
        public IWAMPublicInfo[] publicInfo;

        /// <summary>
        /// エラー情報配列
        /// </summary>
        [JsonProperty("errors")]
        public IWAMError[] errorInfo;
    }
}
