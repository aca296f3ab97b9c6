/*
 * Holds process-wide shared state in static fields. There are five loggers, each with its own
 * folder, 400 KB files and a 50,000 KB folder cap, echoing to the console. There is also a config
 * loader and a CentralData slot that starts null.
 */
using SocketServer.CommUtil;
using CartonCheck.Util;
using SocketServer.Core;
namespace PinPointWebService
{
    internal class Common
    {
        public static Logger logDebug = new Logger("debug", 400, 50000, Logger.Outputs.LogFileAndConsole);
        public static Logger logError = new Logger("error", 400, 50000, Logger.Outputs.LogFileAndConsole);
        public static Logger logMsgIn = new Logger("msgIn", 400, 50000, Logger.Outputs.LogFileAndConsole);
        public static Logger logMsgout = new Logger("msgOut", 400, 50000, Logger.Outputs.LogFileAndConsole);
        public static Logger logWebService = new Logger("wsStats", 400, 50000, Logger.Outputs.LogFileAndConsole);
        

        public static AppConfigLoader config = new AppConfigLoader();

        internal static CentralData centralData = null ;

        public const int EMPTY_INT = -1;
    }

}
