/*
 * Sends one POST with a request object serialized as JSON and turns the reply into a
 * RestReturnWithProtect. The timeouts and Expect100Continue come from the module configuration. A
 * reply with an error HTTP status is still read as an envelope. A timeout becomes an eTimeOut
 * envelope built locally. Any other exception leaves Post.
 */
using System.IO;
using System.Net;
using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.Env;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;


namespace Evnevo.SalLinkWebApi.BOXClient.Web.Client
{
    /// <summary>
    /// Posts a request object as JSON and reads the reply envelope, whatever the HTTP status.
    /// </summary>
    class RestClient
    {
        protected void Post<T>(string targetUrl, T requestParam, out RestReturnWithProtect restReturn)
        {
            var request = (HttpWebRequest)WebRequest.Create(targetUrl);
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            // Timeout covers GetRequestStream and GetResponse, and ReadWriteTimeout covers the
            // stream writes and reads; both use the same configured value.
            request.Timeout = EnvFacade.Inst.ModConf.WebRequestTimeout;
            request.ReadWriteTimeout = EnvFacade.Inst.ModConf.WebRequestTimeout;
            request.ServicePoint.Expect100Continue = EnvFacade.Inst.ModConf.Expect100Continue;

            HttpWebResponse response;
            try
            {
                var body = requestParam.SerializeToByteArray();
                request.ContentLength = body.Length;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                // Statuses such as 400 or 500 arrive as a WebException, but its response still
                // holds the server's JSON envelope, so it is read the same way as a success.
                response = (HttpWebResponse)e.Response;
            }
            catch (WebException e) when (e.Status == WebExceptionStatus.Timeout)
            {
                restReturn = new RestReturnWithProtect
                {
                    ErrCode = (int)SLCErrCode.eTimeOut,
                    ErrMessage = e.Message,
                    Result = string.Empty,
                    ErrorCodeUpdateManualy = true
                };
                return;
            }

            using (response)
            using (var stream = response.GetResponseStream())
            {
                // A null from Deserialize is replaced by an empty envelope, so StatusCode and a
                // non-null Result are set for every reply read.
                restReturn = stream.Deserialize<RestReturnWithProtect>() ?? new RestReturnWithProtect();
                restReturn.StatusCode = (int)response.StatusCode;
                restReturn.Result = restReturn.Result ?? string.Empty;
            }
        }
    }
}
