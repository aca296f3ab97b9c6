/*
 * Registers the program as a Windows service when installer tools run the assembly. The
 * RunInstaller attribute makes the class discoverable, and the service runs as LocalSystem, starts
 * automatically and is named "DeliverCon Service".
 */
namespace PinPointWebService
{
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.ServiceProcess;

    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {

        //Required by the Component Designer 
        private System.ComponentModel.IContainer components = null;

        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;

        public ProjectInstaller()
        {
            // Both installers are created and added in InitializeComponent, so they exist before
            // any install step runs.
            InitializeComponent();
        }
         
        protected override void Dispose(bool disposing)
        {
            // components is never assigned here, so only the base cleanup does work.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required method for Designer support - do not modify 
        //the contents of this method with the code editor. 
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();

            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;

            this.serviceInstaller1.ServiceName = "DeliverCon Service";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;

            this.Installers.AddRange(new System.Configuration.Install.Installer[] { this.serviceProcessInstaller1, this.serviceInstaller1 });
        }

    }

}
