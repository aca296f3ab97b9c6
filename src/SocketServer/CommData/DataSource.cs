/*
 * Holds plain data classes for drivers and for messages in both directions. MessageBase keeps the
 * body as a string and converts it to and from bytes with ASCII. MessageIn is built from received
 * bytes and a vehicle code, while MessageOut carries a driver, an MDT id and the send outcome and
 * retry count that PinpointWSConnector.SendMessages writes back.
 */
using System;
using System.Text;
using PinPointWebService.Util;

namespace SocketServer.CommData
{
    public class DataSource
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataSource()
        {
        }

        /// <summary>
        /// Driver class
        /// </summary>
        public class Driver
        {
            /// <summary>
            /// -1 stands for no driver set yet.
            /// </summary>
            private int m_driverId = -1;
            private string m_mdtId = null;

            // Constructor
            public Driver()
            {
            }

            public int DriverId
            {
                get { return m_driverId; }
                set { m_driverId = value; }
            }

            public string MdtId
            {
                get { return m_mdtId; }
                set { m_mdtId = value; }
            }
        }

        /// <summary>
        /// MessageBase class
        /// </summary>
        public class MessageBase
        {
            /// <summary>
            /// BodyInBytes does not consult this setting; its conversions use ASCII either way.
            /// </summary>
            public enum Encodings { ASCII, UNICODE };

            private int m_recordId = -1;
            protected System.DateTime creationTime;
            protected Encodings m_bodyEncoding = Encodings.ASCII;
            protected string m_body = "";
            protected int m_driverId = -1;
            protected string m_mdtId = null;            

            public System.DateTime CreationTime
            {
                get { return creationTime; }
                set { creationTime = value; }
            }

            public int RecordId
            {
                get { return m_recordId; }
                set { m_recordId = value; }
            }

            public Encodings BodyEncoding
            {
                get { return m_bodyEncoding; }
                set { m_bodyEncoding = value; }
            }

            public string Body
            {
                get { return m_body; }
                set { m_body = value; }
            }

            /// <summary>
            /// No byte field backs this; each get re-encodes Body, and characters outside ASCII
            /// become '?' in both directions, so "é" round-trips as "?".
            /// </summary>
            public byte[] BodyInBytes
            {
                set
                {
                   if (value != null)
                   {
                      m_body = Encoding.ASCII.GetString(value);
                   }
                   else
                   {
                        // Null bytes give a null body, unlike the "" a new message starts with.
                        m_body = null;
                   }
               }

               get
               {
                   if (m_body != null)
                   {
                       return Encoding.ASCII.GetBytes(m_body); 
                   }
                   return null;
               }
            }

            public int DriverId
            {
                get { return m_driverId; }
                set { m_driverId = value; }
            }
            
            public string MdtId
            {
                get { return m_mdtId; }
                set { m_mdtId = value; }
            }

            // Constructor
            public MessageBase()
            {
            }
        }

        /// <summary>
        /// MessageIn class
        /// </summary>
        public class MessageIn : MessageBase
        {

            // Constructor
            public MessageIn(byte[] body, string vehicleCode)
            {
                // Goes through BodyInBytes, so the received bytes are decoded as ASCII.
                BodyInBytes = body;
                MdtId = vehicleCode;
                CreationTime = DateTime.Now;
            }

            public override string ToString()
            {
                // The body is cut to its first 150 characters, and a null body prints as empty.
                return String.Format("{0}, MdtID={1}, BODY={2}",
                    creationTime, this.MdtId, StringUtil.getSubstring(this.Body, 150));
            }
        }

        /// <summary>
        /// MessageOut class
        /// </summary>
        public class MessageOut : MessageBase
        {
            private int m_referenceId = -1;
            private bool m_sentSucceeded = false;
            /// <summary>
            /// Raised by one for each failed send in PinpointWSConnector.SendMessages.
            /// </summary>
            private int retries = 0;
                        
            // Constructor
            public MessageOut(int driverId, string mdtId, string body)
            {
                // The string body is stored as given; the byte constructor below decodes its bytes
                // as ASCII instead.
                this.m_body = body;
                this.m_driverId = driverId;
                this.m_mdtId = mdtId;
                // Local time of construction; the connector stamps its own send time on the wire
                // rather than this one.
                CreationTime = DateTime.Now;
            }

            // Constructor
            public MessageOut(int driverId, string mdtId, byte[] body)
            {
                this.BodyInBytes = body;
                this.m_driverId = driverId;
                this.m_mdtId = mdtId;
                CreationTime = DateTime.Now;
            }

            public int ReferenceId
            {
                get { return m_referenceId; }
                set { m_referenceId = value; }
            }
            public bool SentSucceeded
            {
                get { return m_sentSucceeded; }
                set { m_sentSucceeded = value; }
            }

            public int Retries
            {
                get { return retries; }
                set { retries = value; }
            }

            public override string ToString()
            {
                return String.Format("{0}, SENT={1}, MdtID={2}, BODY={3}", 
                    this.creationTime, this.SentSucceeded, this.MdtId, StringUtil.getSubstring(this.Body, 150));
            }
        }
    }
}
