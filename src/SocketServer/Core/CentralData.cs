/*
 * Moves messages between a MySQL store and a web service connector on two timers. The polling
 * timer reads MessageOut rows from fromId on, adds them to MessageSender's queue and moves fromId
 * past the highest id read. The sending timer passes up to SendingMessagesLimit queued messages to
 * the connector and then prunes the queue: it deletes the rows of delivered messages and drops
 * messages that are past the retry limit. Connector events run the other way: received messages
 * are inserted into the MessageIn table, and a transfer reported as sent adds an in-server status
 * message for its reference id. Nothing moves until Start enables polling, listening and sending,
 * and Stop turns them off again.
 */
namespace SocketServer.Core
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Timers;
    using System.Threading;
    using PinPointWebService.PPWebReference;
    using PinPointWebService;
    using static SocketServer.CommData.DataSource;

    public class CentralData
    {
        #region WSDatabase

        /// <summary>
        /// Wraps one MySqlDB instance. Each method makes a single database call and returns its
        /// result unchanged.
        /// </summary>
        public class WSDatabase
        {
            private SocketServer.Database.MySqlDB sqlDB = null;

            public WSDatabase()
            {
                sqlDB = new Database.MySqlDB();
            }

            // retrieve first record id from MessageOut table
            public int GetFirstIdFromOutTable()
            {
                return sqlDB.SelectFirstIdFromMessageOut();
            }

            // retrieve all outgoing messages by range
            public List<MessageOut> GetOutgoingMessagesByRange(int fromId)
            {
                // Reads rows from fromId on, at most DatabasePollingRecordLimit of them per call.
                return sqlDB.SelectMessageOutByRange(fromId, Common.config.DatabasePollingRecordLimit);
            }

            // remove message out reocrd from database
            public int RemoveFromMessageOut(int recordId)
            {
                return sqlDB.deleteWsMessageOut(recordId);
            }

            // In Server System Message
            public void WriteInServerSystemMessage(int referenceId)
            {
                // The three status writers differ only in the generated text. Each stores that
                // text in MessageIn against the given reference id through Write.
                Write(SocketServer.CommData.MessageDef.MsgStatus.GenerateInServerMessage(), referenceId);
            }

            // In PDA System Message
            public void WriteInPDASystemMessage(int referenceId)
            {
                Write(SocketServer.CommData.MessageDef.MsgStatus.GenerateInPDAMessage(), referenceId);
            }

            // Exceeded System Message
            public void WriteExceededSystemMessage(int referenceId)
            {
                Write(SocketServer.CommData.MessageDef.MsgStatus.GenerateExceededMessage(), referenceId);
            }

            // Write to MessageIn Table by calling sql procedure
            public int Write(string message, int referenceId)
            {
                return sqlDB.InsertMessageIn(message, referenceId);
            }

        }
        #endregion

        #region class MessageSender

        /// <summary>
        /// Holds the queue of outgoing messages between polls and sends. The polling timer adds to
        /// it, and the sending timer reads and prunes it, both under locker.
        /// </summary>
        class MessageSender
        {
            private List<MessageOut> messageOuts = new List<MessageOut>();
            private object locker = new object();
            private System.Timers.Timer sendingTimer = null;
            private WSDatabase wsDatabase = null;
            private PinpointWSConnector ppConnector = null;
            /// <summary>
            /// Volatile because the timer thread reads it at the end of each tick to decide whether
            /// to re-arm.
            /// </summary>
            private volatile bool running = false;

            public MessageSender(WSDatabase wsDatabase, PinpointWSConnector ppConnector)
            {
                this.wsDatabase = wsDatabase;
                this.ppConnector = ppConnector;
                sendingTimer = new System.Timers.Timer();
                // System.Timers.Timer intervals are in milliseconds. The timer starts disabled, so
                // nothing is sent before Start.
                sendingTimer.Interval = Common.config.WSSendingInterval;
                sendingTimer.Elapsed += new ElapsedEventHandler(sendingTimer_Elapsed);
            }

            public void Start()
            {
                running = true;
                sendingTimer.Enabled = true;
            }

            public void Stop()
            {
                // running is cleared before the timer is disabled, so a tick already in progress
                // sees it and does not re-arm at its end.
                running = false;
                sendingTimer.Enabled = false;
            }

            /// <summary>
            /// The timer is turned off while a batch is sent so that a slow send cannot overlap the
            /// next tick. It is turned back on even after an error, so sending keeps going, unless
            /// Stop came meanwhile.
            /// </summary>
            private void sendingTimer_Elapsed(object sender, ElapsedEventArgs e)
            {
                sendingTimer.Enabled = false;

                try
                {
                    List<MessageOut> msgOuts = getMessages();
                    Common.logDebug.Write("Sending Timer: msgs found: "+msgOuts.Count);
                    if (msgOuts.Count > 0)
                    {
                        // Messages stay queued after this send and only checkMessageSentStatus
                        // removes them, so any message it leaves is offered again on the next
                        // tick.
                        ppConnector.SendMessages(msgOuts);
                        // Pruning reads SentSucceeded and Retries as they stand once SendMessages
                        // returns. It is skipped when nothing was queued.
                        checkMessageSentStatus();
                    }
                }
                catch (Exception ex)
                {
                    Common.logError.Write(this, "Error on sendingTimer_Elapsed()", ex);
                }

                sendingTimer.Enabled = running;
            }

            public void AddRange(List<MessageOut> msgs)
            {
                lock (locker)
                {
                    messageOuts.AddRange(msgs);
                }
            }

            /// <summary>
            /// Returns the first SendingMessagesLimit messages, or all when fewer are queued, as a copy
            /// that the caller can read outside the lock.
            /// </summary>
            public List<MessageOut> getMessages()
            {
                lock (locker)
                {
                    // Example: with a limit of 10, 25 queued messages give the first 10 and 4
                    // queued give all 4; a limit of 0 gives an empty batch on every tick.
                    int num = Common.config.SendingMessagesLimit;
                    if (messageOuts.Count >= num)
                    {
                        return messageOuts.GetRange(0, num);
                    }
                    else
                    {
                        return new List<MessageOut>(messageOuts);
                    }
                }
            }

            private void checkMessageSentStatus()
            {
                lock (locker)
                {
                    Common.logDebug.Write("Number of Message out: " + messageOuts.Count);

                    bool removeNotify = false;
                    // Removing an item invalidates this enumerator, so each removal breaks out and
                    // the method calls itself to scan again from the start. The same thread
                    // re-enters the lock, and the recursion ends when a full scan removes nothing.
                    foreach (MessageOut msgOut in messageOuts)
                    {
                        try
                        {
                            // A delivered message is deleted from the MessageOut table before it
                            // leaves the queue. If that delete throws, the catch below logs the
                            // error and the message stays queued.
                            if (msgOut.SentSucceeded)
                            {
                                int result = wsDatabase.RemoveFromMessageOut(msgOut.RecordId);
                                Common.logDebug.Write("RemoveFromMessageOut(" + msgOut.RecordId + " ) = "+result);
                                messageOuts.Remove(msgOut);
                                removeNotify = true;
                                break;
                            }
                            else if (msgOut.Retries > Common.config.SendRetries)
                            {
                                // A message with Retries above SendRetries, say 4 against a limit
                                // of 3, is dropped without deleting its row. Because fromId has
                                // already moved past that row, polling does not read it again.
                                messageOuts.Remove(msgOut);
                                removeNotify = true;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure skips the break, so the scan carries on with the next
                            // message.
                            Common.logError.Write(this, "Error on checkMessageSentStatus()", ex);
                        }
                    }

                    // check again
                    if (removeNotify)
                    {
                        checkMessageSentStatus();
                    }
                }
            }
        }
        #endregion
        #region Fields
        /// <summary>
        /// Nothing locks on this object.
        /// </summary>
        private object lockRepository = new object();

        private WSDatabase m_wsDatabase = null;
        private System.Timers.Timer databasePollingTimer = null;
        private Dictionary<int, string> driverMDTs = new Dictionary<int, string>();
        /// <summary>
        /// EMPTY_INT means the starting row is not known yet. The first poll fills it from the
        /// table, and later polls move it past the highest id read.
        /// </summary>
        private int fromId = Common.EMPTY_INT;
        /// <summary>
        /// Volatile because the polling timer thread reads it at the end of each tick to decide
        /// whether to re-arm.
        /// </summary>
        private volatile bool polling = false;
        private MessageSender messageSender = null;
        private PinpointWSConnector ppConnector = null;

        #endregion

        #region Properties

        public WSDatabase WsDatabase
        {
            get { return m_wsDatabase; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Handlers are attached and both timers created here, but neither timer is enabled until
        /// Start.
        /// </summary>
        public CentralData(PinpointWSConnector ppConnector)
        {
            // database object
            m_wsDatabase = new WSDatabase();
            this.ppConnector = ppConnector;
            
            // interface w/ web service objects
            ppConnector.OnMessageTransfer += new PinpointWSConnector.MessageTransfer(ppConnector_OnMessageTransfer);
            ppConnector.OnMessageReceivedStatus += new PinpointWSConnector.MessageReceivedStatus(ppConnector_OnMessageReceivedStatus);
            ppConnector.OnWebServiceStatus += new PinpointWSConnector.WebServiceStatus(ppConnector_OnWebServiceStatus);
            
            // create message sender object
            messageSender = new MessageSender(m_wsDatabase, this.ppConnector);

            databasePollingTimer = new System.Timers.Timer();
            databasePollingTimer.Interval = Common.config.DatabasePollingInterval;
            databasePollingTimer.Elapsed += new ElapsedEventHandler(databasePollingTimer_Elapsed);
            
            
        }

        #endregion

        /// <summary>
        /// Logs each connection status report and adds the exception message only when one is
        /// supplied.
        /// </summary>
        void ppConnector_OnWebServiceStatus(string requestId, PinpointWSConnector.WebServiceConnectionStatus status, Exception ex)
        {
            if (ex != null)
            {
                Common.logWebService.Write("Connection: " + status.ToString() +
                    ", RequestId: " + requestId + ", Exception: " + ex.Message);
            }
            else
            {
                Common.logWebService.Write("Connection: " + status.ToString() +
                    ", RequestId: " + requestId);
            }
        }

        void ppConnector_OnMessageReceivedStatus(string requestId, MessageTransferClass[] messages)
        {
            // A null array does nothing. Each message is stored and logged on its own, so a
            // failing message is logged as an error and the rest are still processed.
            if (messages != null)
            {
                foreach (MessageTransferClass msg in messages)
                {
                    try
                    {
                        MessageIn msgIn = new MessageIn(msg.Body, msg.VehicleCode);
                        Common.logDebug.Write("Writing MessageIn to database: " + msg.Body);
                        // Stored with EMPTY_INT in place of a reference id.
                        Common.centralData.WsDatabase.Write(msgIn.Body, Common.EMPTY_INT);
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Creation Time: " + msg.CreationTime);
                        sb.Append(", Expires: " + msg.Expires);
                        sb.Append(", MessageCode: " + msg.MessageCode);
                        sb.Append(", Status: " + msg.Status);
                        sb.Append(", TransferType: " + msg.TransferType);
                        // The log shows msgIn.MdtId under the VehicleCode label, not the raw
                        // msg.VehicleCode.
                        sb.Append(", VehicleCode: " + msgIn.MdtId);
                        sb.Append(", Body: " + msgIn.Body);
                        Common.logMsgIn.Write(sb.ToString());
                        Common.logDebug.Write("Finished Writing MessageIn to database: " + msg.Body);
                    }
                    catch (Exception ex)
                    {
                        Common.logError.Write(this, "Error on ppConnector_OnMessageReceivedStatus()", ex);
                    }  
                }
            }
        }

        void ppConnector_OnMessageTransfer(int driverId, int referenceId, string requestId, string message, string VehicleCode, bool sent, int retries)
        {
            try
            {

                // Only a transfer reported as sent adds a status row. Every report is logged, but
                // if that database write throws, the catch also skips the log line for that
                // transfer.
                if (sent)
                {
                    WsDatabase.WriteInServerSystemMessage(referenceId);
                }
                StringBuilder sb = new StringBuilder();
                sb.Append("DriverId: " + driverId);
                sb.Append(", refId: " + referenceId);
                sb.Append(", reqId: " + requestId);
                sb.Append(", vc: " + VehicleCode);
                sb.Append(", snt: " + sent);
                sb.Append(", retrs: " + retries);
                sb.Append(", msg: " + message);
                Common.logMsgout.Write(sb.ToString());
            }
            catch (Exception ex)
            {
                Common.logError.Write(this, "Error on ppConnector_OnMessageTransfer()", ex);
            }
        }

        #region Start and Stop
        /// <summary>
        /// Polling starts first, then the connector starts listening, then the sender's timer runs.
        /// </summary>
        public void Start()
        {
            StartDatabasePolling();
            ppConnector.StartListening();
            messageSender.Start();
        }

        private void StartDatabasePolling()
        {
            polling = true;
            if (!databasePollingTimer.Enabled)
            {
                databasePollingTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Polling stops first, so no more rows are queued while the sender and the listener shut
        /// down.
        /// </summary>
        public void Stop()
        {
            StopDatabasePolling();
            messageSender.Stop();
            ppConnector.StopListening();
        }

        private void StopDatabasePolling()
        {
            polling = false;
            if (databasePollingTimer.Enabled)
            {
                databasePollingTimer.Enabled = false;
            }
        }

        #endregion

        // poll database for outgoing messages every n seconds
        private void databasePollingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Same pattern as the sending timer: it is disabled during work so polls never
            // overlap, and it is re-armed on every exit path unless polling was stopped meanwhile.
            databasePollingTimer.Enabled = false;

            try
            {
                Common.logDebug.Write("Polling database for message out");
                // has starting record been set?
                if (fromId == Common.EMPTY_INT)
                {
                    fromId = WsDatabase.GetFirstIdFromOutTable();
                    if (fromId == Common.EMPTY_INT) // nothing in MessageOut table
                    {
                        // This early exit skips the re-arm at the end of the method, so it re-arms
                        // the timer itself.
                        databasePollingTimer.Enabled = polling;
                        return;
                    }
                }

                // retrieve messages from MessageOut table by range
                List<MessageOut> msgOuts = WsDatabase.GetOutgoingMessagesByRange(fromId);

                Common.logDebug.Write("Polling database: messages retrieved:" + msgOuts.Count);
                if (msgOuts != null && msgOuts.Count > 0)
                {
                    messageSender.AddRange(msgOuts);

                    // Example: a first id of 100 and a limit of 50 that returns ids 100 to 149
                    // sets fromId to 150, so the next poll starts after them.
                    int lastId = getLastId(msgOuts);
                    // lastId stays EMPTY_INT only when no RecordId exceeds it, and fromId is then
                    // left where it was.
                    if (lastId != Common.EMPTY_INT)
                    {
                        fromId = lastId + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.logError.Write(this, "Error on databasePollingTimer_Elapsed()", ex);
            }

            databasePollingTimer.Enabled = polling;
        }

        // get the the last messageout id
        private int getLastId(List<MessageOut> msgOuts)
        {
            // Takes the highest RecordId rather than the last element, so the order in which rows
            // come back does not matter.
            int lastId = Common.EMPTY_INT;
            foreach (MessageOut msg in msgOuts)
            {
                if (msg.RecordId > lastId)
                {
                    lastId = msg.RecordId;
                }
            }

            return lastId;
        }
    }
}
