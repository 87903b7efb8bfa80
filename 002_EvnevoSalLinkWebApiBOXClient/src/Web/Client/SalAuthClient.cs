/*
 * Sends the sign-in request to the SalAuth endpoint and stores the raw response, the mapped error
 * code and, for a non-empty body, a SalAuthResult decrypted with the shared password and parsed
 * from JSON. Set RequestParam, call SendRequest, then read FinalErrCode and ReturnResult. An empty
 * body never yields sSucceeded.
 */
using System.Web;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;
using Evnevo.SalLinkWebApi.BOXClient.Env;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;


namespace Evnevo.SalLinkWebApi.BOXClient.Web.Client
{
    /// <summary>
    /// Signs in the installation; ReturnResult is cleared both in the constructor and before each
    /// send.
    /// </summary>
    class SalAuthClient : RestClient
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

        private SalAuthResult _returnResult;
        public SalAuthResult ReturnResult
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

        public SalAuthParam RequestParam;

        public SalAuthClient()
        {
            RestReturn = null;
            // Unlike the other result clients, this constructor also clears ReturnResult, so it
            // reads null before the first send.
            ReturnResult = null;
            FinalErrCode = SLCErrCode.eFailed;
            RequestParam = new SalAuthParam();
        }

        ~SalAuthClient()
        {}

        public void SendRequest()
        {
            // The fields are reset directly rather than through the private setters; the effect is
            // the same, since the setters only assign.
            _restReturn = null;
            _returnResult = null;
            _finalErrCode = SLCErrCode.eFailed;
            try
            {
                // The base URL is concatenated with the endpoint name as is, so it must already
                // end with a separator.
                string targetUrl = EnvFacade.Inst.ModConf.WebApiUrl + @"SalAuth";
                Post(targetUrl, RequestParam, out _restReturn);
                _finalErrCode = _restReturn.ToSLCErrCode(false);
                // Error responses that carry a body are decrypted and parsed too, so ReturnResult
                // may be non-null while FinalErrCode reports an error.
                if (_restReturn.Result != string.Empty)
                {
                    string wk = _restReturn.Result.DecryptPassProtect();
                    // A decryption or parse failure propagates out of SendRequest, leaving
                    // FinalErrCode at whatever the mapping above produced.
                    _returnResult = Extensions.JsonFormatExtensions.Deserialize<SalAuthResult>(wk);
                }
                else
                {
                    // An error code is left untouched; only an apparent success without a body is
                    // turned into eFailed.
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
