namespace BMS_Monitor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;

    public class BoardTests
    {
        // A board line: the segment, 12 voltages and 12 temperatures, '$'-separated.
        private static string Line(string segment, string voltage, string temperature)
        {
            return segment + "$" + string.Join("$", Enumerable.Repeat(voltage, Form1.CELLS)) + "$" + string.Join("$", Enumerable.Repeat(temperature, Form1.CELLS));
        }

        // Shown, the board's port picked from the list after Scan, Connect clicked.
        private static Form1 Connected()
        {
            var form = Form1Tests.Shown();
            form.Scan_Button.PerformClick();
            form.ComboBox1.SelectedItem = Board.Port;
            form.Connect_Button.PerformClick();
            return form;
        }

        private static Control Cell(Form1 form, string name)
        {
            return form.Panel1.Controls.Find(name, true)[0];
        }

        private static bool Logged(Form1 form, string line)
        {
            return form.TextBox1.Text.Contains(line + Environment.NewLine);
        }

        [Fact]
        public void Connect_OpensTheChosenPortAt115200AndSwapsTheButtons()
        {
            using (var board = new Board())
            using (var form = Connected())
            {
                Assert.True(form.SerialPort1.IsOpen);
                Assert.Equal(Board.Port, form.SerialPort1.PortName);
                Assert.Equal(115200, form.SerialPort1.BaudRate);
                Assert.False(form.Connect_Button.Enabled);
                Assert.True(form.Disconnect_Button.Enabled);
            }
        }

        [Fact]
        public void Connect_ToAPortThatIsGoneStaysDisconnectedAndSaysSo()
        {
            using (var form = Form1Tests.Shown())
            {
                using (var board = new Board())
                {
                    form.Scan_Button.PerformClick();
                    form.ComboBox1.SelectedItem = Board.Port;
                }
                // The message box is modal: this timer, run by its loop, closes it.
                var shown = new List<Form>();
                using (var timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        shown.AddRange(Application.OpenForms.Cast<Form>().Where(f => f != form));
                        shown.ForEach(f => f.Close());
                    };
                    timer.Start();
                    form.Connect_Button.PerformClick();
                }

                Assert.NotEmpty(shown);
                Assert.False(form.SerialPort1.IsOpen);
                Assert.True(form.Connect_Button.Enabled);
                Assert.False(form.Disconnect_Button.Enabled);
                Assert.False(form.Timer1.Enabled);
            }
        }

        [Fact]
        public void Monitor_LineFillsItsSegmentColouredByTheLimits()
        {
            string[] voltages = { "4.3", "2.9", "4.2", "3.0", "abc", "3.7", "3.7", "3.7", "3.7", "3.7", "3.7", "3.7" };
            string[] temperatures = { "61", "-1", "60", "0", "xyz", "25", "25", "25", "25", "25", "25", "25" };
            Color[] expected = { Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 255, 255), Color.FromArgb(255, 255, 255) };
            string line = "2$" + string.Join("$", voltages) + "$" + string.Join("$", temperatures);
            using (var board = new Board())
            using (var form = Connected())
            {
                board.Send(line);

                Assert.True(Form1Tests.WaitFor(() => Logged(form, line) && Enumerable.Range(1, Form1.CELLS).All(c =>
                    Cell(form, "S2C" + c + "V").Text == voltages[c - 1] && Cell(form, "S2C" + c + "T").Text == temperatures[c - 1])));
                for (int c = 1; c <= 4; c++)
                {
                    Assert.Equal(expected[c - 1].ToArgb(), Cell(form, "S2C" + c + "V").BackColor.ToArgb());
                    Assert.Equal(expected[c - 1].ToArgb(), Cell(form, "S2C" + c + "T").BackColor.ToArgb());
                }
                // A value that does not parse counts as 0: under for a voltage, normal for a temperature.
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), Cell(form, "S2C5V").BackColor.ToArgb());
                Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), Cell(form, "S2C5T").BackColor.ToArgb());
                Assert.Equal("S1C1V", Cell(form, "S1C1V").Text);
            }
        }

        [Fact]
        public void Monitor_OtherFieldCountsAreOnlyLoggedAndOtherSegmentsChangeNoCell()
        {
            string shortLine = "2$4.5$70";
            string badSegment = Line("8", "4.5", "70");
            string marker = Line("1", "3.5", "20");
            using (var board = new Board())
            using (var form = Connected())
            {
                board.Send(shortLine);
                board.Send(badSegment);
                board.Send(marker);

                Assert.True(Form1Tests.WaitFor(() => Logged(form, shortLine) && Logged(form, badSegment) && Logged(form, marker)
                    && Cell(form, "S1C12T").Text == "20"));
                var changed = form.Panel1.Controls.Cast<Control>()
                    .Where(c => c.Name.StartsWith("S") && !c.Name.StartsWith("S1C") && c.Text != c.Name);
                Assert.Empty(changed);
            }
        }

        [Fact]
        public void Monitor_The22ndAcceptedLineClearsTheLog()
        {
            using (var board = new Board())
            using (var form = Connected())
            {
                // A line with another field count is not counted.
                board.Send("1$short");
                for (int n = 1; n <= 21; n++)
                {
                    board.Send(Line("1", "3.5", n.ToString()));
                }
                Assert.True(Form1Tests.WaitFor(() => Enumerable.Range(1, 21).All(n => Logged(form, Line("1", "3.5", n.ToString())))));
                // The log is tall enough to read several lines of its font.
                Assert.True(form.TextBox1.Height >= 5 * form.TextBox1.Font.Height);

                board.Send(Line("1", "3.5", "22"));

                Assert.True(Form1Tests.WaitFor(() => !Logged(form, Line("1", "3.5", "1")) && !Logged(form, "1$short")));
            }
        }

        [Fact]
        public void Disconnect_ClosesThePortSwapsTheButtonsAndClearsTheLog()
        {
            using (var board = new Board())
            using (var form = Connected())
            {
                string line = Line("3", "3.5", "20");
                board.Send(line);
                Assert.True(Form1Tests.WaitFor(() => Logged(form, line)));

                form.Disconnect_Button.PerformClick();

                Assert.False(form.SerialPort1.IsOpen);
                Assert.True(form.Connect_Button.Enabled);
                Assert.False(form.Disconnect_Button.Enabled);
                Assert.Equal("", form.TextBox1.Text);
            }
        }
    }
}
