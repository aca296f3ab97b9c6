/*
 * Tests the settings loader in two ways: through the shared Common.config against the real
 * appconfig.txt beside the program, and through a small subclass that takes its lines from memory.
 * Tests here delete and rewrite that one file and reload the one shared object, so parallel runs
 * are turned off for the whole assembly; a test running alongside could otherwise load an absent
 * or half-written file. WithoutShippedFile restores the file and reloads Common.config in a
 * finally block, so later tests still see the shipped settings.
 */
using System;
using System.IO;
using CartonCheck.Util;
using PinPointWebService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PinPointWebService.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// Built from the program folder, so it does not depend on the working directory the test
        /// runner uses.
        /// </summary>
        static readonly string file = Path.Combine(AppConfigLoaderBase.getProgramPath(), "appconfig.txt");

        /// <summary>
        /// Runs the test with the shipped appconfig.txt set aside, and puts it back afterwards.
        /// </summary>
        static void WithoutShippedFile(Action test)
        {
            // Read before the delete, so if the shipped file is absent the test fails here with
            // nothing yet changed.
            string shipped = File.ReadAllText(file);
            try
            {
                File.Delete(file);
                test();
            }
            finally
            {
                File.WriteAllText(file, shipped);
                // Reloading matters because a test may leave its own values in Common.config, and
                // later tests take their settings from it.
                Common.config.LoadConfigurations();
            }
        }

        [Fact]
        public void LoadsTheFilesValues()
        {
            // Loaded twice, as the service does at construction and at each start.
            Common.config.LoadConfigurations();
            WithoutShippedFile(() =>
            {
                File.WriteAllLines(file, new[] {
                    "PinpointWsUrl http://localhost:9/ws.asmx", "PinpointWsUsername user", "PinpointWsPassword pass",
                    "PinpointWsIdentity ident", "WsRetrieveInterval 11", "WSSendingInterval 12",
                    "DatabasePollingInterval 13", "DatabasePollingRecordLimit 14", "SendingMessagesLimit 15",
                    "SendRetries 16", "MysqlIpAddress db.local", "MysqlUserName dbuser", "MysqlPassword dbpass",
                    "MysqlDatabase dbname" });

                Common.config.LoadConfigurations();

                Assert.Equal("http://localhost:9/ws.asmx", Common.config.PinpointWsUrl);
                Assert.Equal("pass", Common.config.PinpointWsPassword);
                Assert.Equal(11, Common.config.WsRetrieveInterval);
                Assert.Equal(16, Common.config.SendRetries);
                Assert.Equal("dbpass", Common.config.MysqlPassword);
                Assert.Equal("dbname", Common.config.MysqlDatabase);
            });
        }

        [Fact]
        public void MissingFileThrowsAndSaveWritesOneThatLoads()
        {
            Common.config.LoadConfigurations();
            // Taken from the shipped file now, to compare with what the saved file gives back
            // later.
            string url = Common.config.PinpointWsUrl;
            int limit = Common.config.SendingMessagesLimit;

            WithoutShippedFile(() =>
            {
                // Assert.Throws passes only for exactly Exception, not a subclass. Properties are
                // assigned only after LoadConfigFile, so when loading the file throws,
                // Common.config keeps the shipped values that SaveConfigurations then writes out.
                Exception ex = Assert.Throws<Exception>(() => Common.config.LoadConfigurations());
                Assert.Contains("appconfig.txt does not exist", ex.Message);

                Common.config.SaveConfigurations();
                Common.config.LoadConfigurations();

                Assert.Equal(url, Common.config.PinpointWsUrl);
                Assert.Equal(limit, Common.config.SendingMessagesLimit);
            });
        }

        class Loader : AppConfigLoaderBase
        {
            /// <summary>
            /// Fills the protected lines list directly, so the lookup helpers run without any file.
            /// </summary>
            public Loader(params string[] configLines) { lines.AddRange(configLines); }
            public string Value(string name) { return getConfigValue(name); }
            public int IntValue(string name) { return getConfigIntValue(name); }
            public bool Encrypted(string value, out string stripped) { return IsEncrypted(value, out stripped); }
        }

        [Fact]
        public void ValueLookupRules()
        {
            Loader loader = new Loader("MysqlUserName dbuser", "SendRetries many");

            // Names match without regard to case: the lowercase name still finds MysqlUserName.
            Assert.Equal("dbuser", loader.Value("mysqlusername"));
            Exception missing = Assert.Throws<Exception>(() => loader.Value("MysqlDatabase"));
            Assert.Equal("Error on loading MysqlDatabase from configuration file", missing.Message);
            // A value that is not a number fails with the same message form as a missing name, so
            // the message alone does not tell the two apart.
            Exception notNumber = Assert.Throws<Exception>(() => loader.IntValue("SendRetries"));
            Assert.Equal("Error on loading SendRetries from configuration file", notNumber.Message);
        }

        [Fact]
        public void EncryptedNeedsBothMarkers()
        {
            Loader loader = new Loader();
            string stripped;

            Assert.True(loader.Encrypted("<Encrypted>abc</Encrypted>", out stripped));
            Assert.Equal("abc", stripped);
            // With only the opening marker the value counts as plain text, and stripped is the
            // input unchanged.
            Assert.False(loader.Encrypted("<Encrypted>abc", out stripped));
            Assert.Equal("<Encrypted>abc", stripped);
        }
    }
}
