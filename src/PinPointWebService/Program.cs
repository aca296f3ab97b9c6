using System;
using System.ServiceProcess;

namespace PinPointWebService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;            
            // Only logs the crash; the process still terminates after this handler returns.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new DeliverConService() 
			};
            ServiceBase.Run(ServicesToRun);
        }

        static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                // Non-Exception throwables are not logged.
                Common.logError.Write("Main Program crashed, OnUnhandledException()", ex);
            }
        }
    }
}
