/*
 * xUnit creates one instance before the first test of the StandIn collection and disposes it after
 * the last, so one JobMessaging process serves all those tests. Tests send vehicle messages
 * through Type, check delivered ones through Printed, and reach the database through the static
 * helpers, which open their own connections from Common.config.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MySql.Data.MySqlClient;
using Xunit;

namespace PinPointWebService.Tests
{
    /// <summary>
    /// The JobMessaging stand-in, run as its own process on the shipped appconfig.txt's URL, and the
    /// database that appconfig.txt names.
    /// </summary>
    public class StandIn : IDisposable
    {
        readonly Process process;
        readonly List<string> output = new List<string>();

        public StandIn()
        {
            Common.config.LoadConfigurations();
            // Run under mono with the configured URL as the listening address; the exe path is
            // quoted so any spaces in it survive.
            process = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JobMessaging.exe") + "\" " + Common.config.PinpointWsUrl)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            // Lines arrive on another thread while tests call Printed, hence the lock; null Data
            // marks the end of the output.
            process.OutputDataReceived += (sender, e) => { lock (output) { if (e.Data != null) output.Add(e.Data); } };
            process.BeginOutputReadLine();
            // Waits until the listener is up before any test talks to it.
            WaitUntil(() => Printed("Listening on "));
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }

        /// <summary>A vehicle's message, typed into the stand-in.</summary>
        public void Type(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        public bool Printed(string line)
        {
            // A prefix match, so "Listening on " matches whatever URL follows it.
            lock (output) { return output.Exists(l => l.StartsWith(line)); }
        }

        public static void WaitUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                // After 20 seconds the assertion fails; the condition is still checked first on
                // each round.
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        public static MySqlConnection Connect()
        {
            // pooling=false makes closing end the server session, and with it any table lock the
            // session held.
            MySqlConnection conn = new MySqlConnection(String.Format("server={0};user id={1};password={2};database={3};pooling=false",
                Common.config.MysqlIpAddress, Common.config.MysqlUserName, Common.config.MysqlPassword, Common.config.MysqlDatabase));
            conn.Open();
            return conn;
        }

        public static object Sql(string sql, params object[] values)
        {
            using (MySqlConnection conn = Connect())
            {
                return Sql(conn, sql, values);
            }
        }

        public static object Sql(MySqlConnection conn, string sql, params object[] values)
        {
            MySqlCommand command = new MySqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            // Gives the first column of the first row, or null when there is none.
            return command.ExecuteScalar();
        }

        public static void ClearTables()
        {
            Sql("DELETE FROM ws_message_out; DELETE FROM ws_message_in; DELETE FROM drivfile");
        }
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandIn> { }
}
