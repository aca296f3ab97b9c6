/*
 * Runs the central message processing as a Windows service. The constructor loads configuration,
 * builds a connector with no form, and stores a new CentralData around it in Common.centralData.
 * The lifecycle handlers then start and stop that shared object, with Pause acting like Stop and
 * Continue like Start.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using SocketServer.Core;

namespace PinPointWebService
{
    class DeliverConService : ServiceBase
    {
        private System.ComponentModel.IContainer components = null;
        PinpointWSConnector ppConnector;

        public DeliverConService()
        {
            InitializeComponent();
            this.LoadConfig();
            // FormMain passes itself to the connector, but the service has no form, so it passes
            // null.
            this.ppConnector = new PinpointWSConnector(null);
            Common.centralData = new CentralData(ppConnector);
        }

        /// <summary>
        /// A load that throws is logged and answered with SaveConfigurations, which writes the
        /// settings held in memory back out instead of failing the service.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                Common.config.LoadConfigurations();
            }
            catch (Exception e)
            {
                Common.logDebug.Write(e.Message);
                Common.config.SaveConfigurations();
            }
        }

        protected override void OnStart(string[] args)
        {
            // Settings are loaded again on every start, so edits made while the service was
            // stopped take effect on the next start.
            this.LoadConfig();
            Common.centralData.Start();
        }

        protected override void OnStop()
        {
            Common.centralData.Stop();
        }

        protected override void OnPause()
        {
            // Pausing stops CentralData exactly as OnStop does.
            Common.centralData.Stop();
        }

        protected override void OnContinue()
        {
            Common.centralData.Start();
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // DeliverConService
            // 
            this.CanPauseAndContinue = true;
            this.CanShutdown = true;
            this.ServiceName = "DeliverCon Service";
        }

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
    }
}
