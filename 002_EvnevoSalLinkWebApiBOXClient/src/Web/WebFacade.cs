/*
 * Sends each API call through its own client. Each method fills the client's RequestParam, calls
 * SendRequest, takes FinalErrCode as the answer and copies a non-empty server ErrMessage into
 * errMsg. Authenticate, HanbaiUploadData and JigyoshoAuth turn a success code with no parsed
 * ReturnResult into eFailed, so callers never see sSucceeded without data. Exceptions are rethrown
 * unchanged for SLCAccess to turn into eExceptionOccurred.
 */
using System.Collections.Generic;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.ComStruct;
using Evnevo.SalLinkWebApi.BOXClient.Web.Client;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;

namespace Evnevo.SalLinkWebApi.BOXClient.Web
{
    internal class WebFacade : IWebFacade
    {
        /// <summary>
        ///     認証処理
        /// </summary>
        /// <param name="account">外部会社情報</param>
        /// <returns>SLCErrCode</returns>
        public SLCErrCode Authenticate(SLCAccountStruct account, ref List<JigyoshoInfo> jigyoshoList,
            out string authToken, out string errMsg)
        {
            errMsg = string.Empty;
            authToken = string.Empty;
            var errCode = SLCErrCode.eFailed;

            try
            {
                var authClient = new SalAuthClient();
                authClient.RequestParam.ProductKey = account.ProductKey;
                authClient.RequestParam.Password = account.Password;

                authClient.SendRequest();
                errCode = authClient.FinalErrCode;

                if (authClient.ReturnResult != null)
                {
                    authToken = authClient.ReturnResult.Token;
                    // Replaces the caller's list reference with the server's; when no result came
                    // back, the caller's own list is left in place.
                    jigyoshoList = authClient.ReturnResult.JigyoshoList;
                }
                else if (errCode == SLCErrCode.sSucceeded)
                {
                    // Success with no parsed body still counts as failure, so the caller never
                    // gets sSucceeded with an empty token.
                    errCode = SLCErrCode.eFailed;
                }

                if (authClient.RestReturn != null)
                {
                    // Only a non-empty server message overwrites errMsg, so it can stay empty even
                    // with a failure code.
                    if (!string.IsNullOrEmpty(authClient.RestReturn.ErrMessage))
                        errMsg = authClient.RestReturn.ErrMessage;
                }
            }
            catch
            {
                // A bare throw keeps the original stack; SLCAccess catches it and reports
                // eExceptionOccurred with the exception text.
                throw;
            }

            return errCode;
        }

        /// <summary>
        ///     認証解除処理
        /// </summary>
        /// <returns>SLCErrCode</returns>
        public SLCErrCode DeAuthenticate(string authToken, out string errMsg)
        {
            var errCode = SLCErrCode.eFailed;
            errMsg = string.Empty;

            try
            {
                var authClient = new DeAuthClient();
                authClient.RequestParam.Token = authToken;

                authClient.SendRequest();
                // No ReturnResult is read for this call, so FinalErrCode is returned exactly as
                // the client set it.
                errCode = authClient.FinalErrCode;

                if (authClient.RestReturn != null)
                {
                    if (!string.IsNullOrEmpty(authClient.RestReturn.ErrMessage))
                        errMsg = authClient.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errCode;
        }

        /// <summary>
        ///     販売データを送信
        /// </summary>
        /// <param name="authToken"></param>
        /// <param name="uniCCd"></param>
        /// <param name="hanbaiInfoList"></param>
        /// <param name="errMsg"></param>
        /// <returns>SLCErrCode</returns>
        public SLCErrCode HanbaiUploadData(string authToken, long uniCCd, List<HanbaiFileInfo> hanbaiInfoList,
            string groupNo_bak, out long result, out string groupNo, out string errMsg)
        {
            result = 0;
            errMsg = string.Empty;
            groupNo = string.Empty;
            var errCode = SLCErrCode.eFailed;

            try
            {
                var client = new HanbaiUploadDataInfoClient();
                client.RequestParam.Token = authToken;
                client.RequestParam.UniCCd = uniCCd;
                client.RequestParam.DataInfoList = hanbaiInfoList;
                // Empty for the first record of an upload; after that, the GroupNo returned by the
                // previous request.
                client.RequestParam.GroupNo = groupNo_bak;

                client.SendRequest();
                errCode = client.FinalErrCode;

                if (client.ReturnResult != null)
                {
                    // result is the UniCCd from the response, and groupNo is what SLCAccess passes
                    // into its next call.
                    result = client.ReturnResult.UniCCd;
                    groupNo = client.ReturnResult.GroupNo;
                }
                else if (errCode == SLCErrCode.sSucceeded)
                {
                    // Without a body there is no group number to pass on, so success becomes
                    // eFailed and SLCAccess's upload loop stops at this record.
                    errCode = SLCErrCode.eFailed;
                }

                if (client.RestReturn != null)
                {
                    if (!string.IsNullOrEmpty(client.RestReturn.ErrMessage))
                        errMsg = client.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errCode;
        }

        /// <summary>
        ///     事業所認証処理
        /// </summary>
        /// <param name="authToken">認証結果</param>
        /// <returns>SLCErrCode</returns>
        public SLCErrCode JigyoshoAuth(string authToken, long uniCCd, out long result, out string errMsg)
        {
            result = 0;
            errMsg = string.Empty;
            var errCode = SLCErrCode.eFailed;

            try
            {
                var client = new JigyoshoAuthClient();
                client.RequestParam.Token = authToken;
                client.RequestParam.UniCCd = uniCCd;

                client.SendRequest();
                errCode = client.FinalErrCode;

                if (client.ReturnResult != null)
                {
                    // Only UniCCd is taken from the body; result stays 0 when none was parsed.
                    result = client.ReturnResult.UniCCd;
                }
                else if (errCode == SLCErrCode.sSucceeded)
                {
                    // As in the other calls, a success code without a parsed body is reported as
                    // eFailed.
                    errCode = SLCErrCode.eFailed;
                }

                if (client.RestReturn != null)
                {
                    if (!string.IsNullOrEmpty(client.RestReturn.ErrMessage))
                        errMsg = client.RestReturn.ErrMessage;
                }
            }
            catch
            {
                throw;
            }

            return errCode;
        }
    }
}
