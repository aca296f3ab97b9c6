namespace PinPointWebService
{
    partial class FormMain
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonRetrieveMessages = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBoxIncomingMessages = new System.Windows.Forms.ListBox();
            this.comboBoxRequestId = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxVehicleCode = new System.Windows.Forms.ComboBox();
            this.labelWebServiceStatus = new System.Windows.Forms.Label();
            this.listBoxOutgoingMessage = new System.Windows.Forms.ListBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textBoxMessageContent = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Location = new System.Drawing.Point(134, 22);
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.Size = new System.Drawing.Size(315, 20);
            this.textBoxMessage.TabIndex = 10;
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(477, 19);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(75, 23);
            this.buttonSend.TabIndex = 12;
            this.buttonSend.Text = "Send";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 566);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1111, 22);
            this.statusStrip1.TabIndex = 16;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(109, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(386, 4);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(75, 23);
            this.buttonStart.TabIndex = 17;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(489, 4);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 23);
            this.buttonStop.TabIndex = 18;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonRetrieveMessages
            // 
            this.buttonRetrieveMessages.Location = new System.Drawing.Point(270, 20);
            this.buttonRetrieveMessages.Name = "buttonRetrieveMessages";
            this.buttonRetrieveMessages.Size = new System.Drawing.Size(75, 23);
            this.buttonRetrieveMessages.TabIndex = 20;
            this.buttonRetrieveMessages.Text = "Retrieve";
            this.buttonRetrieveMessages.UseVisualStyleBackColor = true;
            this.buttonRetrieveMessages.Click += new System.EventHandler(this.buttonRetrieveMessages_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "RequestId:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listBoxIncomingMessages);
            this.groupBox1.Location = new System.Drawing.Point(480, 106);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(462, 153);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Incoming Messages:";
            // 
            // listBoxIncomingMessages
            // 
            this.listBoxIncomingMessages.FormattingEnabled = true;
            this.listBoxIncomingMessages.Location = new System.Drawing.Point(9, 19);
            this.listBoxIncomingMessages.Name = "listBoxIncomingMessages";
            this.listBoxIncomingMessages.Size = new System.Drawing.Size(440, 121);
            this.listBoxIncomingMessages.TabIndex = 28;
            this.listBoxIncomingMessages.SelectedIndexChanged += new System.EventHandler(this.listBoxIncomingMessages_SelectedIndexChanged);
            // 
            // comboBoxRequestId
            // 
            this.comboBoxRequestId.FormattingEnabled = true;
            this.comboBoxRequestId.Location = new System.Drawing.Point(71, 22);
            this.comboBoxRequestId.Name = "comboBoxRequestId";
            this.comboBoxRequestId.Size = new System.Drawing.Size(193, 21);
            this.comboBoxRequestId.TabIndex = 27;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxVehicleCode);
            this.groupBox2.Controls.Add(this.textBoxMessage);
            this.groupBox2.Controls.Add(this.buttonSend);
            this.groupBox2.Location = new System.Drawing.Point(12, 35);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(561, 56);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Send Messages:";
            // 
            // comboBoxVehicleCode
            // 
            this.comboBoxVehicleCode.FormattingEnabled = true;
            this.comboBoxVehicleCode.Items.AddRange(new object[] {
            "666",
            "667",
            "668"});
            this.comboBoxVehicleCode.Location = new System.Drawing.Point(7, 22);
            this.comboBoxVehicleCode.Name = "comboBoxVehicleCode";
            this.comboBoxVehicleCode.Size = new System.Drawing.Size(121, 21);
            this.comboBoxVehicleCode.TabIndex = 27;
            // 
            // labelWebServiceStatus
            // 
            this.labelWebServiceStatus.AutoSize = true;
            this.labelWebServiceStatus.Location = new System.Drawing.Point(16, 9);
            this.labelWebServiceStatus.Name = "labelWebServiceStatus";
            this.labelWebServiceStatus.Size = new System.Drawing.Size(79, 13);
            this.labelWebServiceStatus.TabIndex = 24;
            this.labelWebServiceStatus.Text = "Not Connected";
            // 
            // listBoxOutgoingMessage
            // 
            this.listBoxOutgoingMessage.FormattingEnabled = true;
            this.listBoxOutgoingMessage.Location = new System.Drawing.Point(9, 19);
            this.listBoxOutgoingMessage.Name = "listBoxOutgoingMessage";
            this.listBoxOutgoingMessage.Size = new System.Drawing.Size(440, 121);
            this.listBoxOutgoingMessage.TabIndex = 27;
            this.listBoxOutgoingMessage.SelectedIndexChanged += new System.EventHandler(this.listBoxOutgoingMessage_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.listBoxOutgoingMessage);
            this.groupBox3.Location = new System.Drawing.Point(12, 106);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(462, 153);
            this.groupBox3.TabIndex = 29;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Outgoing messages:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.comboBoxRequestId);
            this.groupBox4.Controls.Add(this.buttonRetrieveMessages);
            this.groupBox4.Location = new System.Drawing.Point(584, 35);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(358, 56);
            this.groupBox4.TabIndex = 28;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Retrieve Messages:";
            // 
            // textBoxMessageContent
            // 
            this.textBoxMessageContent.Location = new System.Drawing.Point(9, 19);
            this.textBoxMessageContent.Multiline = true;
            this.textBoxMessageContent.Name = "textBoxMessageContent";
            this.textBoxMessageContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxMessageContent.Size = new System.Drawing.Size(910, 195);
            this.textBoxMessageContent.TabIndex = 30;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textBoxMessageContent);
            this.groupBox5.Location = new System.Drawing.Point(12, 274);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(930, 229);
            this.groupBox5.TabIndex = 31;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Messag Contents:";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1111, 588);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.labelWebServiceStatus);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FormMain";
            this.Text = "Pinpoint Web Service Connector";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxMessage;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Button buttonRetrieveMessages;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelWebServiceStatus;
        private System.Windows.Forms.ComboBox comboBoxVehicleCode;
        private System.Windows.Forms.ComboBox comboBoxRequestId;
        private System.Windows.Forms.ListBox listBoxIncomingMessages;
        private System.Windows.Forms.ListBox listBoxOutgoingMessage;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox textBoxMessageContent;
        private System.Windows.Forms.GroupBox groupBox5;
    }
}
