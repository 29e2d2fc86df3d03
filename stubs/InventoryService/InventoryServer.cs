// Stands in for the inventory server: serves the inventory web service's GetInvLocationsSSO over SOAP.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace InventoryService
{
    /// <summary>
    /// Answers GetInvLocationsSSO with the locations, joined by ':', for a valid ticket, and with
    /// "ERROR: Not a valid Ticket" for any other.
    /// </summary>
    public class InventoryServer
    {
        private const string ServiceNamespace = "urn:COWSWebServiceMethods";
        private readonly HttpListener listener = new HttpListener();
        private readonly string locationsReply;
        private readonly string[] tickets;

        public InventoryServer(string prefix, string[] locations, string[] tickets)
        {
            this.listener.Prefixes.Add(prefix);
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("locations")).InnerText = string.Concat(locations.Select(l => l + ":"));
            this.locationsReply = doc.OuterXml;
            this.tickets = tickets;
        }

        /// <summary>Reads the locations file, one location a line.</summary>
        public static string[] ReadLocations(string path)
        {
            return File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = this.listener.GetContext(); }
                catch (Exception) { return; } // stopped
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlNode ticket = request.GetElementsByTagName("ticket", ServiceNamespace)[0];
                string reply = ticket != null && this.tickets.Contains(ticket.InnerText) ? this.locationsReply : "ERROR: Not a valid Ticket";
                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<GetInvLocationsSSOResponse xmlns=\"" + ServiceNamespace + "\"><GetInvLocationsSSOResult>" + SecurityElement.Escape(reply)
                    + "</GetInvLocationsSSOResult></GetInvLocationsSSOResponse></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
