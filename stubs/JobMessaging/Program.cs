// Stand-in for the Pinpoint JobMessaging web service, which can't be had here. It answers the two
// SOAP operations that the service calls, SendDataMessage and GetDataMessages: sent messages are
// delivered by printing "<vehicleCode> <text>" to standard output, and messages from vehicles are
// typed on standard input in the same form and wait in a queue until they are fetched.
namespace JobMessaging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;

    static class Program
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace pp = "http://www.pinpointmds.com/";

        static readonly object locker = new object();
        static readonly List<XElement> queue = new List<XElement>();
        /// <summary>
        /// The batch each request id received, given again when the same id asks again.
        /// </summary>
        static readonly Dictionary<string, List<XElement>> batches = new Dictionary<string, List<XElement>>();
        static int messageCode = 0;

        static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8731/Portal/JobMessaging.asmx";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Start();
            Console.WriteLine("Listening on " + url);

            Thread vehicles = new Thread(ReadVehicleMessages);
            vehicles.IsBackground = true;
            vehicles.Start();

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// Each line "&lt;vehicleCode&gt; &lt;text&gt;" queues one message from that vehicle.
        /// </summary>
        static void ReadVehicleMessages()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                int space = line.IndexOf(' ');
                if (space <= 0)
                {
                    continue;
                }
                lock (locker)
                {
                    queue.Add(new XElement("MessageTransferClass",
                        new XElement(pp + "Body", Convert.ToBase64String(Encoding.UTF8.GetBytes(line.Substring(space + 1)))),
                        new XElement(pp + "CreationTime", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local)),
                        new XElement(pp + "MessageCode", (messageCode++).ToString()),
                        new XElement(pp + "VehicleCode", line.Substring(0, space))));
                }
            }
        }

        static void Answer(HttpListenerContext context)
        {
            string action = context.Request.Headers["SOAPAction"].Trim('"');
            string operation = action.Substring(action.LastIndexOf('/') + 1);
            XElement request = XDocument.Load(context.Request.InputStream).Descendants("request").First();
            string requestId = (string)request.Element(pp + "RequestId");
            XElement result;

            if (operation == "SendDataMessage")
            {
                result = new XElement(pp + "Result");
                foreach (XElement message in request.Element(pp + "SendMessages").Elements("MessageTransferClass"))
                {
                    string vehicleCode = (string)message.Element(pp + "VehicleCode");
                    bool accepted = !String.IsNullOrEmpty(vehicleCode);
                    if (accepted)
                    {
                        byte[] body = Convert.FromBase64String((string)message.Element(pp + "Body") ?? "");
                        Console.WriteLine(vehicleCode + " " + Encoding.UTF8.GetString(body));
                    }
                    result.Add(new XElement("boolean", accepted ? "true" : "false"));
                }
            }
            else if (operation == "GetDataMessages")
            {
                List<XElement> batch;
                lock (locker)
                {
                    if (!batches.TryGetValue(requestId, out batch))
                    {
                        batch = new List<XElement>(queue);
                        queue.Clear();
                        if (batch.Count > 0)
                        {
                            batches[requestId] = batch;
                        }
                    }
                }
                // Nothing waiting gives no message array at all.
                result = batch.Count > 0 ? new XElement(pp + "ReceivedMessages", batch) : null;
            }
            else
            {
                context.Response.StatusCode = 500;
                return;
            }

            string name = operation + "Response";
            XDocument reply = new XDocument(new XElement(soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", soap),
                new XElement(soap + "Body", new XElement(pp + name, new XElement(pp + name,
                    new XElement(pp + "RequestId", requestId), result)))));
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (XmlWriter writer = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                reply.Save(writer);
            }
        }
    }
}
