/*
 * Drives the main window as a user would, finding controls by name and clicking buttons. Joining
 * the StandIn collection shares one fixture with the other classes in it and runs their tests one
 * at a time. xUnit builds a new instance per test, so the tables are emptied before each one.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PinPointWebService.Tests
{
    [Collection("StandIn")]
    public class FormMainTests
    {
        readonly StandIn standIn;

        public FormMainTests(StandIn standIn)
        {
            this.standIn = standIn;
            StandIn.ClearTables();
        }

        [Fact]
        public void SendDeliversTheTypedTextAndListsItAsSent()
        {
            using (FormMain form = new FormMain())
            {
                form.Show();
                // Find searches child controls too; [0] throws if the name is not on the form.
                form.Controls.Find("comboBoxVehicleCode", true)[0].Text = "668";
                form.Controls.Find("textBoxMessage", true)[0].Text = "window to 668";
                ((Button)form.Controls.Find("buttonSend", true)[0]).PerformClick();

                ListBox outgoing = (ListBox)form.Controls.Find("listBoxOutgoingMessage", true)[0];
                StandIn.WaitUntil(() =>
                {
                    // This thread owns the form, so its waiting window messages are handled only
                    // here while the loop waits.
                    Application.DoEvents();
                    return standIn.Printed("668 window to 668") && outgoing.Items.Count == 1;
                });
                Assert.Contains("SENT=True", outgoing.Items[0].ToString());
            }
        }

        [Fact]
        public void StopReturnsWhileTheListenerWaitsForTheWindow()
        {
            Thread window = new Thread(() =>
            {
                using (FormMain form = new FormMain())
                {
                    form.Show();
                    ((Button)form.Controls.Find("buttonStart", true)[0]).PerformClick();
                    // Busy past a poll, so the listener's status event waits for this thread.
                    Thread.Sleep(2 * Common.config.WsRetrieveInterval);
                    ((Button)form.Controls.Find("buttonStop", true)[0]).PerformClick();
                }
            });
            window.IsBackground = true;
            window.Start();
            // Join gives false after ten seconds, failing the test; the background flag lets the
            // run end even if that thread never does.
            Assert.True(window.Join(10000), "Stop hung");
        }
    }
}
