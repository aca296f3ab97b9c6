/*
 * Exchanges messages with the JobMessaging SOAP service for a host control. StartListening runs a
 * background thread that polls GetDataMessages at a configured interval and raises the messages it
 * gets. SendMessages sends a list of outgoing messages in one SendDataMessage call and reports
 * each result. Both web calls share one JobMessaging client and one lock, so a send and a poll
 * never overlap. Each event is marshalled through the parent control's BeginInvoke when that
 * control is live and the caller is off its thread. StopListening blocks until the polling thread
 * has left its loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using SocketServer;
using SocketServer.CommData;
using PinPointWebService.PPWebReference;

namespace PinPointWebService
{
    public class PinpointWSConnector
    {
        /// <summary>
        /// Raised after a poll that returned at least one message, with the request id used for
        /// that poll.
        /// </summary>
        public delegate void MessageReceivedStatus(string requestId, MessageTransferClass[] messages);
        public event MessageReceivedStatus OnMessageReceivedStatus;

        /// <summary>
        /// Raised once per message after SendMessages gets its response; retries is the count
        /// before this send's failure is added.
        /// </summary>
        public delegate void MessageTransfer(int driverId, int referenceId, string requestId,
            string message, string VehicleCode, bool sent, int retries);
        public event MessageTransfer OnMessageTransfer;
        
        /// <summary>
        /// Exception is reported when the web call in a poll cycle throws; Ok is reported for every
        /// other cycle, whether or not messages arrived.
        /// </summary>
        public enum WebServiceConnectionStatus
        {
            Ok,
            Exception,
        }

        public delegate void WebServiceStatus(string requestId, WebServiceConnectionStatus status, Exception ex);
        public event WebServiceStatus OnWebServiceStatus;

        /// <summary>
        /// Held by SendMessages and RetrieveMessages so the shared client and messageCode are used
        /// by one thread at a time.
        /// </summary>
        private object locker = new object();
        /// <summary>
        /// Cleared only by the listener thread as it exits; StopListening waits on it.
        /// </summary>
        private bool isThreadRunning = false;
        private bool quit = true;
        
        private System.Windows.Forms.Control control = null;
        private PPWebReference.JobMessaging jobMessaging = null;

        /// <summary>
        /// Next MessageCode to hand out; starts at 0 and rises by one per outgoing message for the
        /// life of this object.
        /// </summary>
        int messageCode = 0;

        /// <summary>
        /// Poll id kept between cycles so empty polls repeat under one id; retries counts those
        /// repeats.
        /// </summary>
        string requestId = null;
        int retries = 0;        

        /// <summary>
        /// Constructor
        /// </summary>
        public PinpointWSConnector(Control parent)
        { 
            this.control = parent;
            
            jobMessaging = new PinPointWebService.PPWebReference.JobMessaging();
            // Replaces the URL that the generated constructor read from its settings with the
            // configured service address.
            jobMessaging.Url = Common.config.PinpointWsUrl;            
        }

        public void StartListening()
        {
            // Only one listener thread runs; the flags are set here, before the thread starts, so
            // a second call or a StopListening that comes before the thread runs is not lost.
            if (!isThreadRunning)
            {
                isThreadRunning = true;
                quit = false;
                Thread mylistener = new Thread(ListenerThread);
                // A background thread does not keep the process alive, so the process can exit
                // without StopListening.
                mylistener.IsBackground = true;
                mylistener.Name = "PinpointWSListener";
                mylistener.Start();
                Common.logDebug.Write("Started Listening Thread");
            }
        }

        public void StopListening()
        {
            quit = true;
            // The loop checks quit only between cycles, so this can wait through a full
            // WsRetrieveInterval sleep plus any web call in progress; if listening never started
            // it returns at once.
            while (isThreadRunning)
            {
                Thread.Sleep(100);
            }
            Common.logDebug.Write("Stopped Listening Thread");
        }

        /// <summary>
        /// Sends all messages in one request and matches Result[i] to msgs[i], so the service must
        /// answer in the order sent. A failing web call throws to the caller with no event raised
        /// and no retry counted.
        /// </summary>
        public void SendMessages(List<DataSource.MessageOut> msgs)
        {
            lock (locker)
            {
                SendDataMessageRequest dataReq = new SendDataMessageRequest();
                dataReq.Credentials = GetCredentials();
                dataReq.RequestId = GenerateRequestID();
                List<MessageTransferClass> sendData = new List<MessageTransferClass>();

                foreach (DataSource.MessageOut msg in msgs)
                {
                    MessageTransferClass messageTransfer = new MessageTransferClass();
                    messageTransfer.CreationTime = DateTime.Now;
                    // BodyInBytes ASCII-encodes the message's Body on each read.
                    messageTransfer.Body = msg.BodyInBytes;                    
                    messageTransfer.Expires = 30;
                    // Post-increment under the lock: three messages sent by a fresh object get the
                    // codes "0", "1" and "2".
                    messageTransfer.MessageCode = (messageCode++).ToString();
                    messageTransfer.VehicleCode = msg.MdtId;
                    sendData.Add(messageTransfer);
                }

                dataReq.SendMessages = sendData.ToArray();

                Common.logDebug.Write("Start SendDataMessage(), requestId=" + dataReq.RequestId);
                SendDataMessageResponse dataResponse = jobMessaging.SendDataMessage(dataReq);                
                              
                int index = 0;
                // Example: for Result {true, false} the first message is marked sent; the second
                // is marked failed and reported with its old retry count, and only then does its
                // Retries go up by one.
                foreach (bool result in dataResponse.Result)
                {
                    DataSource.MessageOut msg = msgs[index];
                    msg.SentSucceeded = result;

                    Common.logDebug.Write("Result=" + result + " SendDataMessage(), requestId="
                        + dataReq.RequestId 
                        + ", Retries=" + msg.Retries + " Body=" + msg.Body);
                    // Passes the id from the response, not the one built for the request.
                    RaiseMessageTransfer(msg.DriverId, msg.ReferenceId, dataResponse.RequestId, msg.Body, msg.MdtId,
                        msg.SentSucceeded, msg.Retries);

                    if (!result)
                    {
                        // Only the count changes here; nothing in this method resends a failed
                        // message.
                        msg.Retries++;
                    }
                    index++;
                }
            }
        }

        private Credential GetCredentials()
        {
            Credential credentials = new Credential();
            credentials.UserName = Common.config.PinpointWsUsername;
            credentials.Password = Common.config.PinpointWsPassword;
            credentials.Identity = Common.config.PinpointWsIdentity;
            return credentials;
        }

        private string GenerateRequestID()
        {
            // UTC clock ticks, counted in 100-nanosecond units, written as a decimal string.
            return DateTime.UtcNow.Ticks.ToString();
        }

        private void ListenerThread()
        {
            while (!quit)
            {
                try
                {
                    Common.logDebug.Write("Polling Pinpoint web service");

                    // Trace: cycle 1 makes id A; each later empty poll adds one to retries, so A
                    // is polled again with retries 1 to 4, and on the sixth cycle retries reaches
                    // 5, is reset, and a new id replaces A. An id is thus used for at most five
                    // polls.
                    if (requestId != null)
                    {
                        retries++;
                        if (retries > 4)
                        {
                            retries = 0;
                            requestId = null;
                        }
                    }

                    if (requestId == null)
                    {
                        requestId = GenerateRequestID();
                    }

                    MessageTransferClass[] data = RetrieveMessages(requestId);

                    // A null array and an empty one both leave the id in place for the next poll.
                    if (data != null)
                    {
                        if (data.Length > 0)
                        {
                            RaiseMessageReceived(requestId, data);

                            // reset so the next we get a new request ID
                            requestId = null;
                        }
                    }

                    // After messages arrive, requestId has just been cleared, so this Ok status
                    // carries null.
                    RaiseWebServiceStatus(requestId, WebServiceConnectionStatus.Ok, null);
                }
                catch (Exception ex)
                {
                    // The id is kept, so a failed poll also counts toward the five-poll limit on
                    // the next cycle.
                    RaiseWebServiceStatus(requestId, WebServiceConnectionStatus.Exception, ex);
                }

                // Runs after failures too, so an unreachable service is polled at the same pace
                // rather than in a tight loop.
                Thread.Sleep(Common.config.WsRetrieveInterval);
            }

            // Cleared only after the loop ends, which is what lets StopListening return.
            isThreadRunning = false;
            Common.logDebug.Write("STOPPED: Polling Pinpoint web service");
        }

        /// <summary>
        /// Asks the service for messages under the given requestId; null when the service returns
        /// no array because nothing is waiting.
        /// </summary>
        public MessageTransferClass[] RetrieveMessages(string requestId)
        {
            // Also callable from outside the listener; a caller here waits while a send holds the
            // lock.
            lock (locker)
            {

                Common.logDebug.Write(DateTime.Now + " Polling web service with requestId: " + requestId);

                GetDataMessagesRequest dataReq = new GetDataMessagesRequest();
                dataReq.Credentials = GetCredentials();
                dataReq.RequestId = requestId;

                GetDataMessagesResponse dataResp = jobMessaging.GetDataMessages(dataReq);
                
                Common.logDebug.Write(DateTime.Now + " , RequestId: " + dataResp.RequestId 
                    + ", ErrorMessage: " + dataResp.ErrorMessage
                    + ", ReceivedMessages: " + dataResp.ReceivedMessages?.Length
                    + ", ResultCode: " + dataResp.ResultCode);

                return dataResp.ReceivedMessages;
            }
        }

        private void RaiseMessageReceived(string requestId, MessageTransferClass[] messages)
        {
            try
            {
                // BeginInvoke queues the handler on the UI thread without waiting for it, so this
                // thread never waits for a UI thread that is waiting for it (StopListening, or the
                // lock in SendMessages and RetrieveMessages); without a control, or when already on
                // its thread, the handler runs directly.
                if (control != null && !control.IsDisposed && control.InvokeRequired)
                {
                    object[] param = { requestId, messages };
                    control.BeginInvoke(OnMessageReceivedStatus, param);
                }
                else
                {
                    OnMessageReceivedStatus(requestId, messages);
                }
            }
            catch (Exception ex)
            {
                // On the direct path a handler exception lands here and is logged, so the listener
                // loop keeps running; with BeginInvoke the handler runs later on the UI thread,
                // outside this catch.
                Common.logDebug.Write(ex.Message);
                Common.logError.Write(this, "Error on RaiseMessageReceived()", ex);
            }
        }

        private void RaiseWebServiceStatus(string requestId, WebServiceConnectionStatus status, Exception ex)
        {
            try
            {
                // A disposed control is skipped, so the handler then runs directly on the calling
                // thread.
                if (control != null && !control.IsDisposed && control.InvokeRequired)
                {
                    object[] param = { requestId, status, ex };
                    control.BeginInvoke(OnWebServiceStatus, param);
                }
                else
                {
                    OnWebServiceStatus(requestId, status, ex);
                }
            }
            catch (Exception ex1)
            {
                Common.logDebug.Write(ex1.Message);
                Common.logError.Write(this, "Error on RaiseWebServiceException()", ex1);
            }
        }

        /// <summary>
        /// Called from SendMessages while locker is held, so on the direct path the handler runs
        /// inside that lock.
        /// </summary>
        private void RaiseMessageTransfer(int driverId, int referenceId, string requestId, string message,
            string vehicleCode, bool sent, int retries)
        {
            try
            {
                if (control != null && !control.IsDisposed && control.InvokeRequired)
                {
                    object[] param = { driverId, referenceId, requestId, message, vehicleCode, sent, retries };
                    control.BeginInvoke(OnMessageTransfer, param);
                }
                else
                {
                    OnMessageTransfer(driverId, referenceId, requestId, message, vehicleCode, sent, retries);
                }
            }
            catch (Exception ex1)
            {
                Common.logDebug.Write(ex1.Message);
                Common.logError.Write(this, "Error on RaiseWebServiceException()", ex1);
            }
        }
    }
}
