/*
 * Sends a de-authentication POST to the configured web API and records the raw response and the
 * derived error code. Callers fill RequestParam, call SendRequest, then read RestReturn and
 * FinalErrCode. Unlike the other clients, this one does not decrypt or parse the response body.
 */
using System.Web;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;
using Evnevo.SalLinkWebApi.BOXClient.Env;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;


namespace Evnevo.SalLinkWebApi.BOXClient.Web.Client
{
    class DeAuthClient : RestClient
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

        public DeAuthParam RequestParam;

        public DeAuthClient()
        {
            RestReturn = null;
            FinalErrCode = SLCErrCode.eFailed;
            RequestParam = new DeAuthParam();
        }

        ~DeAuthClient()
        {}

        public void SendRequest()
        {
            // FinalErrCode is reset first, so if Post throws it stays eFailed rather than keeping
            // an earlier call's value.
            _restReturn = null;
            _finalErrCode = SLCErrCode.eFailed;
            try
            {
                // WebApiUrl is joined directly to the endpoint name, so it must end with a path
                // separator for the URL to be well formed.
                string targetUrl = EnvFacade.Inst.ModConf.WebApiUrl + @"DeAuth";
                Post(targetUrl, RequestParam, out _restReturn);
                // Passing false makes the body error code count, not just the HTTP status.
                _finalErrCode = _restReturn.ToSLCErrCode(false);
            }
            catch
            {
                throw;
            }
        }

    }
}
