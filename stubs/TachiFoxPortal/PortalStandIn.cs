// Stand-in for the TachiFox portal (the licence server's SOAP web service): a local HTTP listener that refuses every call with a SOAP fault.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace TachiFoxPortal
{
    /// <summary>
    /// Listens on the address the portal setting names (e.g. http://127.0.0.1:18733/TachiFoxPortal.asmx)
    /// and answers each SOAP request, whatever its operation, with a soap:Client fault naming the
    /// refused operation. Dispose stops it.
    /// </summary>
    public sealed class PortalStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        public PortalStandIn(string webServiceUrl)
        {
            Uri uri = new Uri(webServiceUrl);
            _listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>Number of SOAP requests refused so far.</summary>
        public int RefusedCalls { get; private set; }

        private void Serve()
        {
            while (_listener.IsListening)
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

                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    reader.ReadToEnd();
                }

                // SOAPAction: "https://tachifox.portal.example/AuthenticateInstClient"
                string action = (context.Request.Headers["SOAPAction"] ?? string.Empty).Trim('"');
                string operation = action.Substring(action.LastIndexOf('/') + 1);

                string fault =
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                    "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>" +
                    "<faultcode>soap:Client</faultcode>" +
                    "<faultstring>" + System.Security.SecurityElement.Escape(operation) + ": refused</faultstring>" +
                    "<detail /></soap:Fault></soap:Body></soap:Envelope>";
                byte[] body = Encoding.UTF8.GetBytes(fault);

                RefusedCalls++;
                context.Response.StatusCode = 500;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
