/*
 * Exposes the client library to COM callers. Each public method wraps a call on a newly made
 * WebFacade and returns its SLCErrCode plus out values. Any exception becomes eExceptionOccurred,
 * with the exception text as the message. Authenticate yields a token that JigyoshoAuth,
 * HanbaiUploadData and DeAuthenticate take back as authToken. HanbaiUploadData first loads records
 * through GetDataJsonFile and reads and base64-encodes each attachment. It then sends the records
 * one request at a time, passing the group number each response returns into the next request. The
 * only instance state is the flag guarding Init.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.ComStruct;
using Evnevo.SalLinkWebApi.BOXClient.Env;
using Evnevo.SalLinkWebApi.BOXClient.Mgr;
using Evnevo.SalLinkWebApi.BOXClient.Web;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;

namespace Evnevo.SalLinkWebApi.BOXClient
{
    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so COM clients reach these
    /// methods only through ISLCAccess.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class SLCAccess : ISLCAccess
    {
        /// <summary>
        /// Set only after EnvFacade.Inst.InitialLoad returns without throwing, so a failed load
        /// leaves it false and Init can be called again.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// A new facade per call, so no request state carries from one call to the next.
        /// </summary>
        private IWebFacade GetWebFacade() => new WebFacade();

        /// <summary>
        /// Runs the environment load once per instance: after a successful call, a second call
        /// returns eModuleAlreadyInitialized without reloading.
        /// </summary>
        public SLCErrCode Init(out string exceptionMsg)
        {
            exceptionMsg = string.Empty;
            if (_initialized)
            {
                return SLCErrCode.eModuleAlreadyInitialized;
            }

            try
            {
                EnvFacade.Inst.InitialLoad();
                _initialized = true;
            }
            catch (Exception e)
            {
                exceptionMsg = e.ToString();
                return SLCErrCode.eExceptionOccurred;
            }

            return SLCErrCode.sSucceeded;
        }

        /// <summary>
        /// On success the server's JigyoshoInfo entries are copied field by field into a
        /// JigyoshoStruct array for the COM caller. On any other code jigyoshoList stays null,
        /// while authToken and errMsg carry whatever the facade set.
        /// </summary>
        public SLCErrCode Authenticate([In] ref SLCAccountStruct account, out JigyoshoStruct[] jigyoshoList,
            out string authToken, out string errMsg)
        {
            authToken = string.Empty;
            errMsg = string.Empty;
            jigyoshoList = null;

            var errCode = SLCErrCode.sSucceeded;

            try
            {
                var facade = GetWebFacade();
                // Passed by ref; the facade swaps in the server's list only when a result body
                // came back.
                var jigyoshoListLib = new List<JigyoshoInfo>();
                errCode = facade.Authenticate(account, ref jigyoshoListLib, out authToken, out errMsg);

                if (errCode == SLCErrCode.sSucceeded)
                {
                    var jigyoshoStructTmp = new List<JigyoshoStruct>();
                    foreach (var jigyoshoStruct in jigyoshoListLib)
                    {
                        var jigyoshoStrTmp = new JigyoshoStruct
                        {
                            UniCCd = jigyoshoStruct.UniCCd,
                            JigyoshoName = jigyoshoStruct.JigyoshoName
                        };
                        jigyoshoStructTmp.Add(jigyoshoStrTmp);
                    }

                    // An empty server list yields an empty array, not null.
                    jigyoshoList = jigyoshoStructTmp.ToArray();
                }
            }
            catch (Exception e)
            {
                // Exceptions that the facade rethrows land here; the full exception text, stack
                // trace included, becomes the message.
                errMsg = e.ToString();
                return SLCErrCode.eExceptionOccurred;
            }

            return errCode;
        }

        /// <summary>
        /// The facade's code and message pass through unchanged unless it throws.
        /// </summary>
        public SLCErrCode DeAuthenticate(string authToken, out string errMsg)
        {
            errMsg = string.Empty;
            var errCode = SLCErrCode.sSucceeded;

            try
            {
                errCode = GetWebFacade().DeAuthenticate(authToken, out errMsg);
            }
            catch (Exception e)
            {
                errMsg = e.ToString();
                return SLCErrCode.eExceptionOccurred;
            }

            return errCode;
        }

        /// <summary>
        /// jsonPath lists JSON files of records, and arraySize, the index-3 parameter, is what the
        /// marshaller reads to size jsonPath for native callers. result ends as the UniCCd from the
        /// last successful response, or stays 0 when nothing is sent.
        /// </summary>
        public SLCErrCode HanbaiUploadData(string authToken, long uniCCd,
            [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] JsonPathStruct[] jsonPath, int arraySize,
            out long result, out string errMsg)
        {
            result = 0;
            errMsg = string.Empty;

            HanbaiDataInfoStruct[] hanbaiInfoListStruct;
            var errCode = SLCErrCode.sSucceeded;

            try
            {
                // A file that can't be read stops the upload with GetDataJsonFile's code.
                errCode = GetDataJsonFile(jsonPath, out hanbaiInfoListStruct);
                if (errCode != SLCErrCode.sSucceeded)
                {
                    return errCode;
                }
                // Every record and attachment is converted before the first request, so an
                // unreadable attachment path throws here and no request is made.
                var hanbaiInfoList = new List<HanbaiFileInfo>();
                if (hanbaiInfoListStruct != null)
                {
                    foreach (var hanbaiInfoStructTmp in hanbaiInfoListStruct)
                    {
                        var hanbaiInfoTmp = new HanbaiFileInfo();
                        hanbaiInfoTmp.UpdateDate = hanbaiInfoStructTmp.UpdateDate;
                        hanbaiInfoTmp.RegistratedNumber = hanbaiInfoStructTmp.RegistratedNumber;
                        hanbaiInfoTmp.TorihikisakiName = hanbaiInfoStructTmp.TorihikisakiName;
                        hanbaiInfoTmp.AnkenNo = hanbaiInfoStructTmp.AnkenNo;
                        hanbaiInfoTmp.Subject = hanbaiInfoStructTmp.Subject;
                        hanbaiInfoTmp.Memo = hanbaiInfoStructTmp.Memo;
                        hanbaiInfoTmp.TorihikiDate = hanbaiInfoStructTmp.TorihikiDate;
                        hanbaiInfoTmp.TorihikiAmt = hanbaiInfoStructTmp.TorihikiAmt;
                        hanbaiInfoTmp.TorihikiAmtSub = hanbaiInfoStructTmp.TorihikiAmtSub;
                        hanbaiInfoTmp.GensenZeigaku = hanbaiInfoStructTmp.GensenZeigaku;
                        hanbaiInfoTmp.Shohizei08 = hanbaiInfoStructTmp.Shohizei08;
                        hanbaiInfoTmp.Shohizei10 = hanbaiInfoStructTmp.Shohizei10;
                        hanbaiInfoTmp.RoundType = hanbaiInfoStructTmp.RoundType;
                        hanbaiInfoTmp.FlgHakko = hanbaiInfoStructTmp.FlgHakko;
                        hanbaiInfoTmp.FlgEtrading = hanbaiInfoStructTmp.FlgEtrading;
                        hanbaiInfoTmp.Kubun = hanbaiInfoStructTmp.Kubun;
                        hanbaiInfoTmp.TaxAtmSub1 = hanbaiInfoStructTmp.TaxAtmSub1;
                        hanbaiInfoTmp.TaxAtmSub2 = hanbaiInfoStructTmp.TaxAtmSub2;
                        hanbaiInfoTmp.SubTotalAtm08 = hanbaiInfoStructTmp.SubTotalAtm08;
                        hanbaiInfoTmp.SubTotalAtm10 = hanbaiInfoStructTmp.SubTotalAtm10;
                        hanbaiInfoTmp.FileCount = hanbaiInfoStructTmp.FileCount;
                        hanbaiInfoTmp.TaxStatus = hanbaiInfoStructTmp.TaxStatus;
                        hanbaiInfoTmp.FileInfoList = new List<FileStr>();
                        if (hanbaiInfoStructTmp.FileInfoList != null)
                        {
                            foreach (var fileStructTmp in hanbaiInfoStructTmp.FileInfoList)
                            {
                                // FileData in the incoming struct is a file path; its bytes are
                                // read and sent as a base64 string in FileData of the outgoing
                                // FileStr.
                                var str64 = Convert.ToBase64String(File.ReadAllBytes(fileStructTmp.FileData));
                                var fileTmp = new FileStr {FileName = fileStructTmp.FileName, FileData = str64};
                                hanbaiInfoTmp.FileInfoList.Add(fileTmp);
                            }
                        }

                        hanbaiInfoTmp.VoucherInfoList = new List<VoucherInfo>();
                        if (hanbaiInfoStructTmp.VoucherInfoList != null)
                        {
                            foreach (var voucherStructTmp in hanbaiInfoStructTmp.VoucherInfoList)
                            {
                                var voucherTmp = new VoucherInfo();
                                voucherTmp.DetailLine = voucherStructTmp.DetailLine;
                                voucherTmp.DetailKubun = voucherStructTmp.DetailKubun;
                                voucherTmp.DetailContent = voucherStructTmp.DetailContent;
                                voucherTmp.ItemCount = voucherStructTmp.ItemCount;
                                voucherTmp.ItemUnit = voucherStructTmp.ItemUnit;
                                voucherTmp.ItemUnitPrice = voucherStructTmp.ItemUnitPrice;
                                voucherTmp.ItemTaxInfo = voucherStructTmp.ItemTaxInfo;
                                voucherTmp.TaxRate = voucherStructTmp.TaxRate;
                                voucherTmp.ItemPrice = voucherStructTmp.ItemPrice;
                                hanbaiInfoTmp.VoucherInfoList.Add(voucherTmp);
                            }
                        }

                        hanbaiInfoTmp.HabaiUuid = hanbaiInfoStructTmp.HabaiUuid;
                        hanbaiInfoTmp.FlgDel = hanbaiInfoStructTmp.FlgDel;
                        hanbaiInfoTmp.DelDate = hanbaiInfoStructTmp.DelDate;
                        hanbaiInfoTmp.DelMen = hanbaiInfoStructTmp.DelMen;
                        hanbaiInfoTmp.DelReason = hanbaiInfoStructTmp.DelReason;

                        hanbaiInfoList.Add(hanbaiInfoTmp);
                    }
                }

                var facade = GetWebFacade();

                // i counts records already accepted, for the progress note on failure. groupNo_bak
                // holds the group number to send with the next record, and is empty for the first.
                var i = 0;
                var groupNo_bak = string.Empty;
                var groupNoNew = string.Empty;

                foreach (var hanbaiInfoTmp1 in hanbaiInfoList)
                {
                    // Each request carries a one-element list, so when one fails the records
                    // before it have already been sent.
                    var hanbaiInfoList1 = new List<HanbaiFileInfo> {hanbaiInfoTmp1};

                    errCode = facade.HanbaiUploadData(authToken, uniCCd, hanbaiInfoList1, groupNo_bak, out result,
                        out groupNoNew, out errMsg);
                    if (errCode != SLCErrCode.sSucceeded)
                    {
                        // Appends a progress note of accepted/total: with 3 records and the second
                        // failing, i is 1 and the note reads 1/3.
                        errMsg = errMsg + Environment.NewLine + "【状態: " + i + "/" + hanbaiInfoList.Count +
                                 " ファイルが正常にアップロードされました。】";
                        return errCode;
                    }

                    i++;
                    // The GroupNo returned for this record is sent with the next one, so every
                    // request after the first carries the previous response's number.
                    groupNo_bak = groupNoNew;
                }
            }
            catch (Exception e)
            {
                errMsg = e.ToString();
                return SLCErrCode.eExceptionOccurred;
            }

            // Reached with sSucceeded after all records are sent, including when the files held no
            // records and no request was made.
            return errCode;
        }

        /// <summary>
        /// result is the UniCCd from the server's response, or 0 if no result body came back.
        /// </summary>
        public SLCErrCode JigyoshoAuth(string authToken, long uniCCd, out long result, out string errMsg)
        {
            result = 0;
            errMsg = string.Empty;
            var errCode = SLCErrCode.sSucceeded;

            try
            {
                errCode = GetWebFacade().JigyoshoAuth(authToken, uniCCd, out result, out errMsg);
            }
            catch (Exception e)
            {
                errMsg = e.ToString();
                return SLCErrCode.eExceptionOccurred;
            }

            return errCode;
        }


        /// <summary>
        /// Reads each path in order as Shift-JIS text, parses it as a JSON object and converts
        /// every element of its DataInfoList array into a HanbaiDataInfoStruct. For example, files
        /// with 2 and 3 entries give a 5-element array in file order.
        /// </summary>
        public SLCErrCode GetDataJsonFile(JsonPathStruct[] jsonPath, out HanbaiDataInfoStruct[] hanbaiInfoList)
        {
            hanbaiInfoList = null;
            var errCode = SLCErrCode.sSucceeded;
            try
            {
                var list = new List<HanbaiDataInfoStruct>();
                foreach (var objSoruce in jsonPath)
                {
                    var hanbaiDataInfoStruct = new HanbaiDataInfoStruct();
                    var jsonFile = File.ReadAllText(objSoruce.FileData, System.Text.Encoding.GetEncoding("shift-jis"));
                    var orders = JsonConvert.DeserializeObject<JObject>(jsonFile);
                    foreach (var orderItems in orders["DataInfoList"])
                    {
                        hanbaiDataInfoStruct = orderItems.ToObject<HanbaiDataInfoStruct>();

                        list.Add(hanbaiDataInfoStruct);
                    }
                }

                hanbaiInfoList = list.ToArray();
            }
            catch (Exception)
            {
                // A null jsonPath, unreadable file, bad JSON or missing DataInfoList all end here.
                // The method returns eExceptionOccurred with hanbaiInfoList null and no message,
                // since it has no errMsg out parameter.
                return SLCErrCode.eExceptionOccurred;
            }


            return errCode;
        }

        /// <summary>
        ///     通信確認LIB側
        /// </summary>
        /// <returns></returns>
        public bool ChkConToNetBOX()
        {
            // A new checker per call; the answer is whatever its IsConnected reports.
            var internetConnectionChk = new InternetConnectionChecker();
            return internetConnectionChk.IsConnected();
        }
    }
}
