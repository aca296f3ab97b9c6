/*
 * Runs the process either as a Windows service hosting DeliverConService or, when the first
 * argument is "test", as the FormMain window. Before either starts, it hooks a handler that logs
 * unhandled exceptions.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;

namespace PinPointWebService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. The argument "test" opens the test window
        /// instead of running the service.
        /// </summary>
        static void Main(string[] args)
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;            
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

            // The comparison is case-sensitive, so "Test" runs the service.
            if (args.Length > 0 && args[0] == "test")
            {
                Application.Run(new FormMain());
                return;
            }

            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new DeliverConService() 
			};
            ServiceBase.Run(ServicesToRun);
        }

        static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Thrown objects that are not Exceptions fail the cast and are not logged.
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                Common.logError.Write("Main Program crashed, OnUnhandledException()", ex);
            }
        }
    }
}
