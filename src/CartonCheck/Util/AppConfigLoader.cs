namespace CartonCheck.Util
{
    using System.Collections.Generic;

    /// <summary>
    /// The service's settings, read from and written to appconfig.txt beside the program as one
    /// "Name value" line per setting. Intervals are in milliseconds.
    /// </summary>
    internal class AppConfigLoader : AppConfigLoaderBase
    {
        #region Properties
        public string PinpointWsUrl { get; set; }
        public string PinpointWsUsername { get; set; }
        public string PinpointWsPassword { get; set; }
        public string PinpointWsIdentity { get; set; }
        public int WsRetrieveInterval { get; set; }
        public int WSSendingInterval { get; set; }
        public int DatabasePollingInterval { get; set; }
        public int DatabasePollingRecordLimit { get; set; }
        public int SendingMessagesLimit { get; set; }
        public int SendRetries { get; set; }
        public string MysqlIpAddress { get; set; }
        public string MysqlUserName { get; set; }
        public string MysqlPassword { get; set; }
        public string MysqlDatabase { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reads the file again from the start, so a second call sees the file's current values.
        /// Throws when the file or a setting is missing, or an interval or limit is not a number.
        /// </summary>
        public void LoadConfigurations()
        {
            lines.Clear();
            LoadConfigFile();

            PinpointWsUrl = getConfigValue("PinpointWsUrl");
            PinpointWsUsername = getConfigValue("PinpointWsUsername");
            PinpointWsPassword = getConfigValue("PinpointWsPassword");
            PinpointWsIdentity = getConfigValue("PinpointWsIdentity");
            WsRetrieveInterval = getConfigIntValue("WsRetrieveInterval");
            WSSendingInterval = getConfigIntValue("WSSendingInterval");
            DatabasePollingInterval = getConfigIntValue("DatabasePollingInterval");
            DatabasePollingRecordLimit = getConfigIntValue("DatabasePollingRecordLimit");
            SendingMessagesLimit = getConfigIntValue("SendingMessagesLimit");
            SendRetries = getConfigIntValue("SendRetries");
            MysqlIpAddress = getConfigValue("MysqlIpAddress");
            MysqlUserName = getConfigValue("MysqlUserName");
            MysqlPassword = getConfigValue("MysqlPassword");
            MysqlDatabase = getConfigValue("MysqlDatabase");
        }

        /// <summary>
        /// Writes every setting with its current value, replacing the file.
        /// </summary>
        public void SaveConfigurations()
        {
            lines = new List<string>
            {
                "PinpointWsUrl " + PinpointWsUrl,
                "PinpointWsUsername " + PinpointWsUsername,
                "PinpointWsPassword " + PinpointWsPassword,
                "PinpointWsIdentity " + PinpointWsIdentity,
                "WsRetrieveInterval " + WsRetrieveInterval,
                "WSSendingInterval " + WSSendingInterval,
                "DatabasePollingInterval " + DatabasePollingInterval,
                "DatabasePollingRecordLimit " + DatabasePollingRecordLimit,
                "SendingMessagesLimit " + SendingMessagesLimit,
                "SendRetries " + SendRetries,
                "MysqlIpAddress " + MysqlIpAddress,
                "MysqlUserName " + MysqlUserName,
                "MysqlPassword " + MysqlPassword,
                "MysqlDatabase " + MysqlDatabase,
            };
            SaveConfigFile();
        }
        #endregion
    }
}
