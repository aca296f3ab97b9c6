using System;
using System.Text;
using System.Threading;
using MySql.Data.MySqlClient;
using PinPointWebService.PPWebReference;
using SocketServer.Core;
using SocketServer.Database;
using Xunit;

namespace PinPointWebService.Tests
{
    /// <summary>
    /// The parts joined as DeliverConService joins them, against MariaDB and the stand-in.
    /// </summary>
    [Collection("StandIn")]
    public class MessagingTests
    {
        readonly StandIn standIn;
        readonly PinpointWSConnector connector;

        public MessagingTests(StandIn standIn)
        {
            this.standIn = standIn;
            StandIn.ClearTables();
            connector = new PinpointWSConnector(null);
            Common.centralData = new CentralData(connector);
        }

        static long Count(string where, params object[] values)
        {
            return Convert.ToInt64(StandIn.Sql("SELECT COUNT(*) FROM " + where, values));
        }

        [Fact]
        public void OutgoingRowsReachTheirVehiclesAndRefusedOnesAreDroppedAfterRetries()
        {
            StandIn.Sql("INSERT INTO drivfile VALUES (7, '666'), (8, '')");
            StandIn.Sql("INSERT INTO ws_message_out (ref_id, driver, msg) VALUES (101, 7, 'load at dock 4'), (102, 8, 'no vehicle')");
            int refusedAttempts = 0;
            connector.OnMessageTransfer += (driverId, referenceId, requestId, message, vehicleCode, sent, retries) =>
            {
                if (referenceId == 102) refusedAttempts++;
            };

            Common.centralData.Start();
            try
            {
                StandIn.WaitUntil(() => standIn.Printed("666 load at dock 4"));
                StandIn.WaitUntil(() => Count("ws_message_in WHERE ref_id = 101 AND msg = 'MsgType=MsgStatus|status=InServer'") == 1);
                // One first try plus SendRetries retries: with SendRetries 3 the count reaches 4.
                StandIn.WaitUntil(() => refusedAttempts == Common.config.SendRetries + 1);
                // Three more sending intervals with no further attempt show that the retries have
                // ended.
                System.Threading.Thread.Sleep(3 * Common.config.WSSendingInterval);
            }
            finally
            {
                Common.centralData.Stop();
            }

            Assert.Equal(Common.config.SendRetries + 1, refusedAttempts);
            Assert.Equal(0, Count("ws_message_out WHERE ref_id = 101"));
            // The refused row stays in ws_message_out, and no status row is written for it.
            Assert.Equal(1, Count("ws_message_out WHERE ref_id = 102"));
            Assert.Equal(0, Count("ws_message_in WHERE ref_id = 102"));
        }

        /// <summary>
        /// Counts server sessions blocked on a table lock, that is, service statements stuck behind
        /// the test's LOCK TABLES.
        /// </summary>
        static long Waiting()
        {
            return Convert.ToInt64(StandIn.Sql("SELECT COUNT(*) FROM information_schema.processlist WHERE state = 'Waiting for table metadata lock'"));
        }

        [Fact]
        public void StopEndsAPollAndASendThatAreUnderWay()
        {
            StandIn.Sql("INSERT INTO drivfile VALUES (7, '666')");
            StandIn.Sql("INSERT INTO ws_message_out (ref_id, driver, msg) VALUES (201, 7, 'first')");
            // Table locks belong to this one session and last until it unlocks or the connection
            // closes at the end of the using block.
            using (MySqlConnection table = StandIn.Connect())
            {
                // Once 201 is sent, its delete waits on the table lock, and the next poll waits behind it.
                connector.OnMessageTransfer += (driverId, referenceId, requestId, message, vehicleCode, sent, retries) =>
                {
                    if (referenceId == 201) StandIn.Sql(table, "LOCK TABLES ws_message_out WRITE");
                };
                Common.centralData.Start();
                StandIn.WaitUntil(() => Waiting() == 1);
                Thread.Sleep(2 * Common.config.DatabasePollingInterval);
                // Stop has to return while both the delete and the poll are blocked.
                Common.centralData.Stop();

                // Unlocking frees the blocked statements; if anything were still polling, row 202
                // would be picked up and printed within three sending intervals.
                StandIn.Sql(table, "INSERT INTO ws_message_out (ref_id, driver, msg) VALUES (202, 7, 'second'); UNLOCK TABLES");
                Thread.Sleep(3 * Common.config.WSSendingInterval);
                Assert.False(standIn.Printed("666 second"));

                // Locked again: no waiting session after three polling intervals means no poll
                // reached the table after Stop.
                StandIn.Sql(table, "LOCK TABLES ws_message_out WRITE");
                Thread.Sleep(3 * Common.config.DatabasePollingInterval);
                Assert.Equal(0, Waiting());
            }
        }

        [Fact]
        public void WritesOnALostConnectionReturnZero()
        {
            MySqlDB db = new MySqlDB();
            // With the connection closed, both writes report 0 instead of throwing.
            db.closeConnection();

            Assert.Equal(0, db.InsertMessageIn("lost", -1));
            Assert.Equal(0, db.deleteWsMessageOut(1));
        }

        [Fact]
        public void VehicleMessageIsWrittenToMessageIn()
        {
            PinpointWSConnector.WebServiceConnectionStatus? firstStatus = null;
            connector.OnWebServiceStatus += (requestId, status, ex) => { if (firstStatus == null) firstStatus = status; };

            Common.centralData.Start();
            try
            {
                // Nothing is waiting at the first poll.
                StandIn.WaitUntil(() => firstStatus != null);
                Assert.Equal(PinpointWSConnector.WebServiceConnectionStatus.Ok, firstStatus);
                standIn.Type("667 arrived at depot");
                // Messages from vehicles are stored with ref_id -1.
                StandIn.WaitUntil(() => Count("ws_message_in WHERE ref_id = -1 AND msg = @p0", "arrived at depot") == 1);
            }
            finally
            {
                Common.centralData.Stop();
            }
        }

        [Fact]
        public void RetrieveReturnsAnArrivedBatchAgain()
        {
            string batchRequestId = null;
            connector.OnMessageReceivedStatus += (requestId, messages) => batchRequestId = requestId;

            Common.centralData.Start();
            try
            {
                standIn.Type("668 tyre change");
                StandIn.WaitUntil(() => batchRequestId != null);
            }
            finally
            {
                Common.centralData.Stop();
            }

            MessageTransferClass[] again = connector.RetrieveMessages(batchRequestId);
            Assert.Single(again);
            Assert.Equal("668", again[0].VehicleCode);
            Assert.Equal("tyre change", Encoding.ASCII.GetString(again[0].Body));
        }
    }
}
