[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BMS_Monitor
{
    using System;
    using System.Diagnostics;
    using System.IO.Ports;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;

    public class Form1Tests
    {
        // The form as the program shows it: Load runs, and its events are pumped on this thread.
        internal static Form1 Shown()
        {
            var form = new Form1();
            // The reader never ends by itself; with no port left it stops, so a disposed form
            // keeps no core busy.
            form.Disposed += (sender, e) => form.SerialPort1 = null;
            form.Show();
            Application.DoEvents();
            return form;
        }

        // Pumps the form's events until the condition holds or ten seconds pass.
        internal static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        internal static void AssertPortsListed(Form1 form)
        {
            string[] ports = SerialPort.GetPortNames();
            Assert.Equal(ports, form.ComboBox1.Items.Cast<string>());
            Assert.Equal(ports.LastOrDefault() ?? "", form.ComboBox1.Text);
        }

        [Fact]
        public void Start_DrawsBothGridsListsPortsAndEnablesConnect()
        {
            using (var form = Shown())
            {
                var names = form.Panel1.Controls.Cast<Control>().Select(c => c.Name).ToList();
                for (int seg = 1; seg <= Form1.SEGMENTS; seg++)
                {
                    for (int cell = 1; cell <= Form1.CELLS; cell++)
                    {
                        Assert.Contains("S" + seg + "C" + cell + "V", names);
                        Assert.Contains("S" + seg + "C" + cell + "T", names);
                    }
                }
                Assert.Equal(2 * Form1.SEGMENTS * Form1.CELLS, names.Count(n => n.StartsWith("S")));
                var titles = form.Panel1.Controls.Cast<Control>().Where(c => c.Name.StartsWith("Title")).Select(c => c.Text).ToList();
                Assert.Equal(2 * (Form1.SEGMENTS + Form1.CELLS), titles.Count);
                Assert.Contains("Seg 7", titles);
                Assert.Contains("C12V", titles);
                Assert.Contains("C12T", titles);

                AssertPortsListed(form);
                Assert.True(form.Connect_Button.Enabled);
                Assert.False(form.Disconnect_Button.Enabled);
                Assert.True(form.BackgroundWorker1.IsBusy);
            }
        }

        [Fact]
        public void Scan_ListsEachPortOnceWithTheLastShown()
        {
            using (var form = Shown())
            using (var board = new Board())
            {
                form.Scan_Button.PerformClick();
                form.Scan_Button.PerformClick();

                AssertPortsListed(form);
                Assert.Contains(Board.Port, form.ComboBox1.Items.Cast<string>());
            }
        }
    }
}
