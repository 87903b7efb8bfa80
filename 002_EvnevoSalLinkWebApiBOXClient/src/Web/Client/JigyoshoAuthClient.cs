/*
 * Authenticates against the JigyoshoAuth endpoint with RequestParam and exposes the raw response,
 * a mapped error code and, when the body is non-empty, the decrypted and JSON-parsed
 * JigyoshoAuthResult. A caller fills RequestParam before SendRequest and reads FinalErrCode and
 * ReturnResult after it. A success status with an empty body is reported as eFailed.
 */
using System.Web;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;
using Evnevo.SalLinkWebApi.BOXClient.Env;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;


namespace Evnevo.SalLinkWebApi.BOXClient.Web.Client
{
    class JigyoshoAuthClient : RestClient
    {
        private RestReturnWithProtect _restReturn;
        public RestReturnWithProtect RestReturn
        {
            get
            {
                return _restReturn;
            }
            private set
            {
                _restReturn = value;
            }
        }

        private JigyoshoAuthResult _returnResult;
        public JigyoshoAuthResult ReturnResult
        {
            get
            {
                return _returnResult;
            }
            private set
            {
                _returnResult = value;
            }
        }

        private SLCErrCode _finalErrCode;
        public SLCErrCode FinalErrCode
        {
            get
            {
                return _finalErrCode;
            }
            private set
            {
                _finalErrCode = value;
            }
        }

        /// <summary>
        /// A public field rather than a property; it is created empty in the constructor and is
        /// sent as is by SendRequest.
        /// </summary>
        public JigyoshoAuthParam RequestParam;

        public JigyoshoAuthClient()
        {
            RestReturn = null;
            FinalErrCode = SLCErrCode.eFailed;
            RequestParam = new JigyoshoAuthParam();
        }

        ~JigyoshoAuthClient()
        {}

        /// <summary>
        /// ReturnResult is cleared here, so after a failed call it holds nothing from an earlier
        /// successful one.
        /// </summary>
        public void SendRequest()
        {
            _restReturn = null;
            _returnResult = null;
            // eFailed is the starting value, so an exception from Post leaves the client reporting
            // failure.
            _finalErrCode = SLCErrCode.eFailed;
            try
            {
                // The endpoint name is appended with no separator, so the configured base URL
                // needs its trailing slash.
                string targetUrl = EnvFacade.Inst.ModConf.WebApiUrl + @"JigyoshoAuth";
                Post(targetUrl, RequestParam, out _restReturn);
                // Mapped from both HTTP status and body error code because the flag is false.
                _finalErrCode = _restReturn.ToSLCErrCode(false);
                // The body is processed regardless of FinalErrCode, so an error response with a
                // body still fills ReturnResult.
                if (_restReturn.Result != string.Empty)
                {
                    string wk = _restReturn.Result.DecryptPassProtect();
                    // The decrypted text must be JSON matching JigyoshoAuthResult; a mismatch
                    // throws out of SendRequest.
                    _returnResult = Extensions.JsonFormatExtensions.Deserialize<JigyoshoAuthResult>(wk);
                }
                else
                {
                    // Only a success code is overridden here; an error code from the mapping is
                    // kept as is.
                    if (_finalErrCode == SLCErrCode.sSucceeded)
                    {
                        _finalErrCode = SLCErrCode.eFailed;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

    }
}
