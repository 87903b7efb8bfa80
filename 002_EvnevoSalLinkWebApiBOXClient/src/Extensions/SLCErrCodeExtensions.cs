/*
 * Maps a web API call result, or a code string, onto an SLCErrCode value. For a result, the checks
 * run in this order: a manually set error code, the HTTP status offset by 30000, a status-only 2xx
 * test, the body error code offset by 20000, and finally zero versus non-zero. Each numeric
 * candidate is turned into the enum through the string overload.
 */
using System;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;

namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    //Apiとのエラーコードの橋渡しをします。
    static class SLCErrCodeExtensions
    {

        /// <summary>
        /// resultを、SLCErrCode に変換を行います。
        /// </summary>
        /// <returns>変換結果</returns>
        public static SLCErrCode ToSLCErrCode(this RestReturnWithProtect source, bool bStatsOnly = false)
        {

            try
            {
                // When the manual flag is set, none of the status-based or offset-based checks
                // below run, and an undefined ErrCode yields eEvalResultExceptionOccurred.
                if (source.ErrorCodeUpdateManualy)
                {
                    // 返却値をエラーコードに変換
                    if (Enum.IsDefined(typeof(SLCErrCode), source.ErrCode))
                    {
                        return ((int)source.ErrCode).ToString().ToSLCErrCode();
                    }
                    else
                    {
                        return SLCErrCode.eEvalResultExceptionOccurred;
                    }
                }


                // HTTP STATUSコードをベースに返却値をエラーコードに変換
                int iErrCode = 0;

                // Example: status 404 gives 30404, which is returned only if SLCErrCode defines
                // that value; otherwise the checks below run.
                iErrCode = source.StatusCode + 30000;
                if (Enum.IsDefined(typeof(SLCErrCode), iErrCode))
                {
                    return iErrCode.ToString().ToSLCErrCode();
                }

                // With bStatsOnly the body error code is never consulted: any status from 200 to
                // 299 counts as success and anything else as a protocol error.
                if (bStatsOnly)
                {
                    //ごみ捨て処理の場合は、HTTPステータスのみで判定（正常としておく）
                    if ((source.StatusCode >= 200) && (source.StatusCode <= 299))
                    {
                        return SLCErrCode.sSucceeded;
                    }

                    return SLCErrCode.eHttpProtocolError;
                }

                // 返却値をエラーコード用オフセットして、エラーコードに変換
                iErrCode = source.ErrCode + 20000;
                // Example: ErrCode 5 gives 20005, used only when defined; otherwise the code falls
                // back to the zero/non-zero test.
                if (Enum.IsDefined(typeof(SLCErrCode), iErrCode))
                {
                    return iErrCode.ToString().ToSLCErrCode();
                }

                // 返却値をエラーコードに変換
                if (source.ErrCode == 0)
                {
                    return SLCErrCode.sSucceeded;
                }
                else
                {
                    return SLCErrCode.eFailed;
                }
            }
            catch
            {
                // Any exception, including one from a null source, yields
                // eEvalResultExceptionOccurred instead of reaching the caller.
                return SLCErrCode.eEvalResultExceptionOccurred;
            }

        }

        /// <summary>
        /// 文字列をSLCErrCodeに変換を行います。
        /// </summary>
        /// <param name="source">変換対象のString</param>
        /// <returns>変換結果</returns>
        public static SLCErrCode ToSLCErrCode(this string source)
        {
            try
            {
                // Enum.Parse accepts a member name or a numeric string; null, empty or unmatched
                // text throws and falls back to eFailed.
                return (SLCErrCode)Enum.Parse(typeof(SLCErrCode), source);
            }
            catch
            {
                return SLCErrCode.eFailed;
            }
        }
    }
}
