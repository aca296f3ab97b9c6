/*
 * Test window for the Pinpoint web-service connector. On Load it reads configuration, creates a
 * PinpointWSConnector owned by the form, subscribes to its three events and wraps it in the
 * CentralData shared through Common.centralData. The Start and Stop buttons drive CentralData,
 * while Send and Retrieve call the connector directly. Event handlers push received and
 * transferred messages into two list boxes capped at 50 entries, and selecting an entry shows its
 * body in the content box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PinPointWebService.PPWebReference;
using SocketServer.Core;
using static SocketServer.CommData.DataSource;

namespace PinPointWebService
{
    public partial class FormMain : Form
    {
        private IContainer components = null;

        /// <summary>
        /// Assigned in FormMain_Load, not in the constructor, so it stays null until the form has
        /// loaded.
        /// </summary>
        PinpointWSConnector ppConnector = null;
        LimitListBox limitedIncomingListbox = null;
        LimitListBox limitedOutgoingListbox = null;
        public FormMain()
        {
            InitializeComponent();
            // Each list keeps at most 50 entries, and the oldest is dropped first.
            limitedIncomingListbox = new LimitListBox(listBoxIncomingMessages, 50);
            limitedOutgoingListbox = new LimitListBox(listBoxOutgoingMessage, 50);
        }

        /// <summary>
        /// Each call adds the request id to the Retrieve combo box, even when messages is null. The
        /// status text changes only for a non-null array, so an empty array shows "0 Message
        /// Received".
        /// </summary>
        void ppConnector_OnMessageReceivedStatus(string requestId, MessageTransferClass[] messages)
        {
            comboBoxRequestId.Items.Add(requestId);

            if (messages != null)
            {
                foreach (MessageTransferClass item in messages)
                {
                    MessageIn message = new MessageIn(item.Body, item.VehicleCode);
                    limitedIncomingListbox.AddItem(message);
                }
                toolStripStatusLabel1.Text = messages.Length + " Message Received at: " + DateTime.Now;
            }
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            List<MessageOut> msgs = new List<MessageOut>();

            // The driver id is fixed at 1, and the vehicle code is the combo box text, so a
            // hand-typed code is sent as well as one picked from the list.
            MessageOut msg = new MessageOut(1, comboBoxVehicleCode.Text, textBoxMessage.Text);
            msgs.Add(msg);

            try
            {
                // Send errors are shown in a message box and the form keeps running.
                ppConnector.SendMessages(msgs);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Common.centralData.Start();
            Cursor.Current = Cursors.Default;
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Common.centralData.Stop();                     
            Cursor.Current = Cursors.Default;
        }

        private void buttonRetrieveMessages_Click(object sender, EventArgs e)
        {
            // Nothing happens until a request id has been picked; ids only enter the list through
            // ppConnector_OnMessageReceivedStatus.
            if (comboBoxRequestId.SelectedItem != null)
            {
                string requestId = comboBoxRequestId.SelectedItem.ToString();
                MessageTransferClass[] msgTransferClass = ppConnector.RetrieveMessages(requestId);
                if (msgTransferClass != null)
                {
                    StringBuilder strBuilder = new StringBuilder();
                    foreach (MessageTransferClass item in msgTransferClass)
                    {
                        if (item.Body != null)
                        {
                            // Bodies are bytes decoded as ASCII. A null body is skipped, but that
                            // message's metadata is still appended.
                            strBuilder.Append(Encoding.ASCII.GetString(item.Body));
                        }
                        strBuilder.Append(" Creation Time: " + item.CreationTime);
                        strBuilder.Append(" Expires: " + item.Expires);
                        strBuilder.Append(" MessageCode: " + item.MessageCode);
                        strBuilder.Append(" Status: " + item.Status);
                        strBuilder.Append(" TransferType: " + item.TransferType);
                        strBuilder.Append(" VehicleCode: " + item.VehicleCode);
                        strBuilder.Append("\n\r");
                        strBuilder.Append("\n\r");
                    }
                    MessageBox.Show(strBuilder.ToString());
                }
            }
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Same fallback as the service: if loading fails, the error is logged and the
                // settings in memory are saved.
                Common.config.LoadConfigurations();
            }
            catch (Exception ex)
            {
                Common.logDebug.Write(ex.Message);
                //save to file on fail
                Common.config.SaveConfigurations();
            }

            // The handlers are attached before CentralData is created, so events raised once it
            // starts already reach the form.
            ppConnector = new PinpointWSConnector(this);
            ppConnector.OnMessageReceivedStatus += new PinpointWSConnector.MessageReceivedStatus(ppConnector_OnMessageReceivedStatus);
            ppConnector.OnWebServiceStatus += new PinpointWSConnector.WebServiceStatus(ppConnector_OnWebServiceStatus);
            ppConnector.OnMessageTransfer += new PinpointWSConnector.MessageTransfer(ppConnector_OnMessageTransfer);
            
            Common.centralData = new CentralData(ppConnector);
        }

        /// <summary>
        /// Turns a transfer report into a MessageOut carrying the send result, retry count and
        /// reference id, then adds it to the capped outgoing list.
        /// </summary>
        void ppConnector_OnMessageTransfer(int driverId, int referenceId, string requestId, string message, string VehicleCode, bool sent, int retries)
        {
            MessageOut msgOut = new MessageOut(driverId, VehicleCode, message);
            msgOut.SentSucceeded = sent;
            msgOut.Retries = retries;
            msgOut.ReferenceId = referenceId;

            limitedOutgoingListbox.AddItem(msgOut);
        }

        /// <summary>
        /// Ok paints the label green. Exception shows the exception text, or "Exception" when none
        /// is given, on cyan. Any other status leaves the label unchanged.
        /// </summary>
        void ppConnector_OnWebServiceStatus(string requestId, PinpointWSConnector.WebServiceConnectionStatus status, Exception ex)
        {
            if (status == PinpointWSConnector.WebServiceConnectionStatus.Ok)
            {
                labelWebServiceStatus.Text = "Connection Ok";
                labelWebServiceStatus.BackColor = Color.LightGreen;

            }
            else if (status == PinpointWSConnector.WebServiceConnectionStatus.Exception)
            {
               
                if (ex != null)
                {
                    labelWebServiceStatus.Text = ex.Message;
                }
                else
                {
                    labelWebServiceStatus.Text = "Exception";
                }
                labelWebServiceStatus.BackColor = Color.LightCyan;
                
            }
        }

        private void listBoxOutgoingMessage_SelectedIndexChanged(object sender, EventArgs e)
        {
            object selItem = listBoxOutgoingMessage.SelectedItem;
            // The type check ignores a cleared selection (null) and any entry that is not a
            // MessageOut.
            if (selItem is MessageOut)
            {
                textBoxMessageContent.Text = ((MessageOut)selItem).Body;
            }
        }

        private void listBoxIncomingMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            object selItem = listBoxIncomingMessages.SelectedItem;
            if (selItem is MessageIn)
            {
                textBoxMessageContent.Text = ((MessageIn)selItem).Body;
            }
        }

        /// <summary>
        /// Keeps a RichTextBox to a bounded size by deleting its oldest entry. Each append ends
        /// with "\n\n", and the check counts Lines rather than entries. Each append removes only
        /// one leading block: everything from the start through the first "\n\n".
        /// </summary>
        private class LimitRichTextBox
        {
            private RichTextBox textBox = null;
            private int maxLines = 10;
            private string newLine = "\n\n";

            public LimitRichTextBox(RichTextBox textBox,int maxLines)
            {
                this.textBox = textBox;
                this.maxLines = maxLines + 1;
            }

            public void AppendText(string text)
            {
                textBox.AppendText(text + newLine);
                if (textBox.Lines.Length > maxLines)
                {
                    textBox.SelectionStart = 0;
                    textBox.SelectionLength = textBox.Text.IndexOf(newLine) + newLine.Length;
                    textBox.SelectedText = "";
                }
            }
        }

        private class LimitListBox
        {
            private ListBox listbox = null;
            private int limitItems = 20;

            public LimitListBox(ListBox listbox, int limitItems)
            {
                this.listbox = listbox;
                this.limitItems = limitItems;
            }

            /// <summary>
            /// With a limit of 50, adding the 51st item makes Count 51, which exceeds 50, so index
            /// 0 (the oldest) is removed and 50 remain.
            /// </summary>
            public void AddItem(object item)
            {

                listbox.Items.Add(item);
                if (listbox.Items.Count > limitItems)
                {
                    listbox.Items.RemoveAt(0);
                }
            }

        }
    }

}
