// Shared by the stand-in servers in stubs/: an HttpListener on 127.0.0.1 that answers each request
// with the JSON of what Answer returns.
using System;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Stubs
{
    public abstract class JsonHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// The reply to one request and its HTTP status; null sends an empty body, and what it
        /// throws answers 500.
        /// </summary>
        protected abstract object Answer(HttpListenerRequest request, out int status);

        protected void Start(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose() => _listener.Close();

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                using (var response = context.Response)
                {
                    object reply = null;
                    int status;
                    try
                    {
                        reply = Answer(context.Request, out status);
                    }
                    catch (Exception)
                    {
                        status = 500;
                    }
                    response.StatusCode = status;
                    if (reply != null)
                    {
                        var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
                        response.ContentType = "application/json; charset=utf-8";
                        response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
        }
    }
}
