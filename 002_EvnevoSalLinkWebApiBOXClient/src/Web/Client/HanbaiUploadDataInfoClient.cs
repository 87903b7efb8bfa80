/*
 * Uploads sales data by POSTing RequestParam to the HanbaiUpload endpoint and turns the response
 * into an error code and a typed result. The response body is decrypted with the shared password,
 * then deserialized from JSON into HanbaiUploadDataInfoResult. An empty body turns an apparent
 * success into eFailed. Callers set RequestParam, call SendRequest, then read FinalErrCode and
 * ReturnResult.
 */
using System.Web;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;
using Evnevo.SalLinkWebApi.BOXClient.Env;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;


namespace Evnevo.SalLinkWebApi.BOXClient.Web.Client
{
    class HanbaiUploadDataInfoClient : RestClient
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

        private HanbaiUploadDataInfoResult _returnResult;
        public HanbaiUploadDataInfoResult ReturnResult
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

        public HanbaiUploadDataInfoParam RequestParam;

        public HanbaiUploadDataInfoClient()
        {
            RestReturn = null;
            FinalErrCode = SLCErrCode.eFailed;
            RequestParam = new HanbaiUploadDataInfoParam();
        }

        ~HanbaiUploadDataInfoClient()
        {}

        /// <summary>
        /// ReturnResult is reset at the start, so after this call throws or returns an empty body
        /// it is null and holds nothing from an earlier upload.
        /// </summary>
        public void SendRequest()
        {
            _restReturn = null;
            _returnResult = null;
            _finalErrCode = SLCErrCode.eFailed;
            try
            {
                string targetUrl = EnvFacade.Inst.ModConf.WebApiUrl + @"HanbaiUpload";
                // Post writes straight into the _restReturn field through the out parameter, so
                // RestReturn reflects whatever Post assigned.
                Post(targetUrl, RequestParam, out _restReturn);
                _finalErrCode = _restReturn.ToSLCErrCode(false);
                // A non-empty body is decrypted and parsed even when FinalErrCode already signals
                // an error, so ReturnResult can be set on a failed call too.
                if (_restReturn.Result != string.Empty)
                {
                    // Decryption and JSON errors are not handled here; they reach the caller
                    // through the rethrow below.
                    string wk = _restReturn.Result.DecryptPassProtect();
                    _returnResult = Extensions.JsonFormatExtensions.Deserialize<HanbaiUploadDataInfoResult>(wk);
                }
                else
                {
                    // An empty body with a success code is reported as eFailed, so this branch
                    // never leaves a success code next to a null ReturnResult.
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
