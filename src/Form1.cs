/*
 * Reads semicolon-free, '$'-separated lines from a serial port on a background worker and shows
 * each line's cell voltages and temperatures in two grids of labels, coloured by fixed limits.
 * Form1_Load builds the grids with Sheet_Init, lists the ports and starts the worker. Connect and
 * Disconnect only open and close SerialPort1. The worker polls IsOpen, so reading starts and stops
 * with the port. The worker never touches controls directly: Change_Label_Text,
 * Add_Text_To_Edit_Text and Delete_All_Text queue each change onto the UI thread with BeginInvoke.
 */
namespace BMS_Monitor
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {

        private string comPORT;
        private string receivedData = "";
        /// <summary>
        /// SEGMENTS and CELLS size both label grids and also the expected field count of a data
        /// line, so changing either changes the line format that DoWork accepts.
        /// </summary>
        public const int SEGMENTS = 7;
        public const int CELLS = 12;
        public const int LABEL_WIDTH = 80;
        public const int LABEL_HEIGHT = 25;
        public const int LABEL_MARGIN = 2;
        public const int TEXTBOX_LEFT = 10;
        /// <summary>
        /// Label colours by condition code: 1 (under the limit) is white on blue, 2 (normal) is
        /// black on white, 3 (over the limit) is white on red.
        /// </summary>
        public Color TITLE_BACKGROUND_COLOR = Color.FromArgb(200, 200, 255);
        public Color NORMAL_LABEL_BACKGROUND_COLOR = Color.FromArgb(255, 255, 255);
        public Color NORMAL_LABEL_FOREGROUND_COLOR = Color.FromArgb(0, 0, 0);
        public Color OVER_ERROR_LABEL_BACKGROUND_COLOR = Color.FromArgb(255, 0, 0);
        public Color OVER_ERROR_LABEL_FOREGROUND_COLOR = Color.FromArgb(255, 255, 255);
        public Color UNDER_ERROR_LABEL_BACKGROUND_COLOR = Color.FromArgb(0, 0, 255);
        public Color UNDER_ERROR_LABEL_FOREGROUND_COLOR = Color.FromArgb(255, 255, 255);
        public const int BAUD_RATE = 115200;
        /// <summary>
        /// The limits are compared strictly, so a reading exactly on a limit counts as normal: 4.2
        /// V and 3.0 V are normal, as are 60 and 0 degrees.
        /// </summary>
        public const double OVER_VOLTAGE = 4.2d;
        public const double UNDER_VOLTAGE = 3d;
        public const double OVER_TEMPERATURE = 60d;
        public const double UNDER_TEMPERATURE = 0d;
        public object Start_Stat = false;
        public object Start_Error = false;
        public object Segment_Count = 0;
        public string Stat_Data;
        public object has_Started = false;
        /// <summary>
        /// These are boxed integers, so DoWork uses the VB runtime Operators helpers for arithmetic
        /// and comparison instead of plain int operators.
        /// </summary>
        public object Reading_Counter = 0;
        public object Reading_Counter_Threashold = 21;
        public object Timer_In_Process = false;
        /// <summary>
        /// Form1_Load uses controls that InitializeComponent creates, and it runs only when the
        /// form is first shown, which is after this constructor finishes.
        /// </summary>
        public Form1()
        {
            Load += new EventHandler(Form1_Load);
            InitializeComponent();
        }

        /// <summary>
        /// The worker is started here, whether or not any port exists. Until Connect opens the
        /// port, it waits in its outer loop.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // 画面を初期化する
            Sheet_Init();

            // ポート名を取得する
            string[] buf = SerialPort.GetPortNames();

            // ポート名をコンボボックスに追加する
            foreach (string port in buf)
            {
                // ReadTimeout is reassigned on every pass with the same value, so only the
                // presence of at least one port matters for it.
                ComboBox1.Items.Add(port);

                SerialPort1.ReadTimeout = 50;

                // Each pass overwrites the text, so the last port returned becomes the default
                // choice that Connect reads.
                ComboBox1.Text = port;
                Connect_Button.Enabled = true;
                Disconnect_Button.Enabled = false;
            }

            // 通信ボタンの廃滑化
            Connect_Button.Enabled = true;
            Disconnect_Button.Enabled = false;

            // 縦のみスクロールバーをつける
            TextBox1.ScrollBars = ScrollBars.Vertical;

            // バックグラウンドワーカーの処理
            BackgroundWorker1.WorkerSupportsCancellation = true;

            // バックグラウンド処理完了（終了）時にワーカースレッドからのイベントを受け取る
            BackgroundWorker1.WorkerReportsProgress = true;

            // 非同期処理の開始
            BackgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Sheet_Init sizes the form, the panel and the log box, then adds the labels that DoWork
        /// later finds by name. It always returns 0.
        /// </summary>
        public int Sheet_Init()
        {
            // 画面初期化関数
            // 背景色を設定する
            Panel1.Width = 2132;
            Panel1.Height = 486;
            // The form is tall enough for the 270 pixel log and a margin: 540 + 270 + 25 = 835.
            Size = new Size(1148, 540 + 270 + LABEL_HEIGHT);
            BackColor = Color.FromArgb(0, 0, 0);
            TextBox1.Location = new Point(TEXTBOX_LEFT, 540);
            TextBox1.Width = 1066;
            TextBox1.Height = 270;

            // 水平方向表題ラベル
            var x = 1;
            // 垂直方向表題ラベル
            var y = 1;
            // 列方向ラベルの生成

            for (y = 1; y <= SEGMENTS; y += 1)
            {
                // Voltage grid: segment y is on row y and cell x is in column x. Row 0 and column
                // 0 hold the titles.
                for (x = 1; x <= CELLS; x += 1)
                {
                    var newLabel = new Label();
                    newLabel.Text = "S" + y.ToString() + "C" + x.ToString() + "V";
                    // Each label takes its size plus a 2 px margin. For example, S3C5V sits at (5
                    // × 82, 3 × 27) = (410, 81).
                    newLabel.Location = new Point(x * (LABEL_WIDTH + LABEL_MARGIN), y * (LABEL_HEIGHT + LABEL_MARGIN));
                    newLabel.BackColor = NORMAL_LABEL_BACKGROUND_COLOR;
                    newLabel.Height = LABEL_HEIGHT;
                    newLabel.Width = LABEL_WIDTH;
                    // DoWork builds this same "S{segment}C{cell}V" name to find the label, so this
                    // format and the lookup must stay in step.
                    newLabel.Name = "S" + y.ToString() + "C" + x.ToString() + "V";

                    // コントロールの追加
                    Panel1.Controls.Add(newLabel);
                }

                // 行方向ラベルの作成
                // 列の数だけ処理を繰り返す。
                var segLabel = new Label
                {
                    Text = "Seg " + y.ToString(),
                    Location = new Point(0, y * (LABEL_HEIGHT + LABEL_MARGIN)),
                    BackColor = TITLE_BACKGROUND_COLOR,
                    Height = LABEL_HEIGHT,
                    Width = LABEL_WIDTH,
                    Name = "TitleY"
                };
                // コントロールの追加
                Panel1.Controls.Add(segLabel);
            }

            // Title labels all share the names TitleX or TitleY, so a name lookup for data labels
            // never matches them.
            for (x = 1; x <= CELLS; x += 1)
            {
                // 列名部分のラベルの作成
                var newLabel = new Label
                {
                    Text = "C" + x.ToString() + "V",
                    Location = new Point(x * (LABEL_WIDTH + LABEL_MARGIN), 0),
                    BackColor = TITLE_BACKGROUND_COLOR,
                    Height = LABEL_HEIGHT,
                    Width = LABEL_WIDTH,
                    Name = "TitleX"
                };
                Panel1.Controls.Add(newLabel);
            }

            // The temperature grid starts SEGMENTS + 2 = 9 rows down. Its titles are on row 9 and
            // segments 1 to 7 are on rows 10 to 16, which leaves row 8 empty as a gap.
            for (y = 1; y <= SEGMENTS; y += 1)
            {
                for (x = 1; x <= CELLS; x += 1)
                {
                    var newLabel = new Label();
                    newLabel.Text = "S" + y.ToString() + "C" + x.ToString() + "T";
                    // For example, S3C5T lands at (410, (7 + 3 + 2) × 27) = (410, 324). The bottom
                    // row ends at 16 × 27 + 25 = 457, inside the 486 px panel.
                    newLabel.Location = new Point(x * (LABEL_WIDTH + LABEL_MARGIN), (SEGMENTS + y + 2) * (LABEL_HEIGHT + LABEL_MARGIN));
                    newLabel.BackColor = NORMAL_LABEL_BACKGROUND_COLOR;
                    newLabel.Height = LABEL_HEIGHT;
                    newLabel.Width = LABEL_WIDTH;
                    newLabel.Name = "S" + y.ToString() + "C" + x.ToString() + "T";

                    // コントロールの追加
                    Panel1.Controls.Add(newLabel);
                }

                // 行方向ラベルの作成
                // 列の数だけ処理を繰り返す。
                var segLabel = new Label
                {
                    Text = "Seg " + y.ToString(),
                    Location = new Point(0, (y + SEGMENTS + 2) * (LABEL_HEIGHT + LABEL_MARGIN)),
                    BackColor = TITLE_BACKGROUND_COLOR,
                    Height = LABEL_HEIGHT,
                    Width = LABEL_WIDTH,
                    Name = "TitleY"
                };
                // コントロールの追加
                Panel1.Controls.Add(segLabel);
            }

            for (x = 1; x <= CELLS; x += 1)
            {
                // 列名部分のラベルの作成
                var newLabel = new Label
                {
                    Text = "C" + x.ToString() + "T",
                    Location = new Point(x * (LABEL_WIDTH + LABEL_MARGIN), (SEGMENTS + 2) * (LABEL_HEIGHT + LABEL_MARGIN)),
                    BackColor = TITLE_BACKGROUND_COLOR,
                    Height = LABEL_HEIGHT,
                    Width = LABEL_WIDTH,
                    Name = "TitleX"
                };
                Panel1.Controls.Add(newLabel);
            }
            return 0;
        }

        /// <summary>
        /// The baud rate is fixed at 115200 before the port name is set. The port's settings must
        /// be assigned before Open.
        /// </summary>
        private void Connect_Button_Click(object sender, EventArgs e)
        {
            // COMポートと通信速度を指定する
            SerialPort1.BaudRate = BAUD_RATE;
            try
            {
                // With no selection, the port name becomes empty or null, so the assignment throws
                // and the catch below restores the disconnected state.
                SerialPort1.PortName = Conversions.ToString(ComboBox1.SelectedItem);

                // COMポート通信開始
                Connect_Button.Enabled = false;
                // The buttons switch before Open; the catch below switches them back if it fails.
                Disconnect_Button.Enabled = true;

                // ビジー信号の確認をスタート

                Timer1.Enabled = true;


                // ご丁寧ExistをしてからOpenする

                if (!SerialPort1.IsOpen)
                    SerialPort1.Open();
            }
            catch (Exception ex)
            {
                // No port chosen, or one that is gone or in use: stay disconnected and say why.
                Connect_Button.Enabled = true;
                Disconnect_Button.Enabled = false;
                Timer1.Enabled = false;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Closing the port makes the worker's inner loop end at its next IsOpen check. Any
        /// exception from a ReadLine in progress is swallowed by the worker's catch.
        /// </summary>
        private void Disconnect_Button_Click(object sender, EventArgs e)
        {
            // COMポート通信終了
            Connect_Button.Enabled = true;
            Disconnect_Button.Enabled = false;

            // ビジー信号の確認をサトップ
            Timer1.Enabled = false;

            // ご丁寧ExistをしてからClose

            if (SerialPort1.IsOpen)
                SerialPort1.Close();

            // Clearing happens on the UI thread. Appends the worker has already queued can still
            // arrive after this.
            TextBox1.Clear();
        }

        /// <summary>
        /// Scan repeats the port listing from Form1_Load, so a port plugged in after start-up can
        /// be chosen without restarting.
        /// </summary>
        private void Scan_Button_Click(object sender, EventArgs e)
        {
            // Clearing first keeps ports from being listed twice. With no ports found, the list
            // stays empty and Connect will fail into its catch.
            ComboBox1.Items.Clear();
            // ポート名を取得する
            string[] buf = SerialPort.GetPortNames();

            // ポート名をコンボボックスに追加する
            // 通信のタイムアウトはだいたい早めの50msにしておきましょう
            foreach (string port in buf)
            {
                ComboBox1.Items.Add(port);

                SerialPort1.ReadTimeout = 50;

                ComboBox1.Text = port;
                Connect_Button.Enabled = true;
                Disconnect_Button.Enabled = false;
            }
        }

        /// <summary>
        /// DoWork runs on the worker thread for the whole life of the form. It only returns if an
        /// exception escapes outside the inner try.
        /// </summary>
        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {

            // When the port is closed, the outer loop keeps re-checking IsOpen, so reading resumes
            // as soon as Connect opens the port again.
            while (true)
            {
                while (SerialPort1.IsOpen)
                {
                    try
                    {
                        // ReadLine waits at most the 50 ms ReadTimeout for a full line. A timeout
                        // throws, the catch skips the pass, and the loop tries again.
                        string RX_DATA = SerialPort1.ReadLine();

                        // Every line, valid or not, is logged before parsing, so malformed lines
                        // still show in the text box.
                        Add_Text_To_Edit_Text(RX_DATA);

                        string[] Data_str = RX_DATA.Split('$');

                        // A valid line splits on '$' into 25 fields: field 0 is the segment
                        // number, fields 1 to 12 are cell voltages and fields 13 to 24 are
                        // temperatures (1 + 2 × CELLS = 25). Lines of any other length are only
                        // logged.
                        if (Data_str.Length == 1 + 2 * CELLS)
                        {
                            Reading_Counter = Operators.AddObject(Reading_Counter, 1);
                            if (Operators.ConditionalCompareObjectGreater(Reading_Counter, Reading_Counter_Threashold, false))
                            {
                                // The reset throws away unread serial data and pauses 100 ms. The
                                // current line is still drawn afterward.
                                Reading_Counter = 0;
                                has_Started = false;

                                SerialPort1.DiscardInBuffer();
                                SerialPort1.DiscardOutBuffer();
                                Thread.Sleep(100);

                                // The clear is queued after the append from this pass, so the line
                                // that triggered the reset is also wiped from the log.
                                Delete_All_Text();
                            }

                            double data_double;
                            int condition;
                            Control[] ctrl;
                            int Start_flag;

                            for (int i = 1; i <= CELLS; i++)
                            {

                                // Voltage詳細
                                double.TryParse(Data_str[i], out data_double);

                                // If TryParse fails, data_double becomes 0. An unreadable voltage
                                // therefore shows as under-voltage (condition 1), while an
                                // unreadable temperature (0, not below 0) shows as normal.
                                if (data_double > OVER_VOLTAGE)
                                    condition = 3;
                                else if (data_double < UNDER_VOLTAGE)
                                    condition = 1;
                                else
                                    condition = 2;

                                // Field 0 picks the segment row. A value outside 1 to 7 finds no
                                // label, ctrl[0] throws, and the catch drops the rest of that
                                // line, so earlier cells of the line stay updated.
                                ctrl = Panel1.Controls.Find("S" + Data_str[0] + "C" + i.ToString() + "V", true);
                                Change_Label_Text(ctrl[0], Data_str[i], condition);

                                // Temperature詳細
                                double.TryParse(Data_str[i + CELLS], out data_double);

                                // Temperatures for cell i are at field i + CELLS. For example,
                                // cell 1 is at field 13 and cell 12 is at field 24.
                                if (data_double > OVER_TEMPERATURE)
                                    condition = 3;
                                else if (data_double < UNDER_TEMPERATURE)
                                    condition = 1;
                                else
                                    condition = 2;

                                // This mirrors the voltage lookup, but with the "T" suffix that
                                // Sheet_Init gives the temperature grid.
                                ctrl = Panel1.Controls.Find("S" + Data_str[0] + "C" + i.ToString() + "T", true);
                                Change_Label_Text(ctrl[0], Data_str[i + CELLS], condition);
                            }
                            // If field 0 does not parse, Start_flag is 0 and has_Started is left
                            // unchanged. Only segment 1 sets it.
                            int.TryParse(Data_str[0], out Start_flag);
                            if (Start_flag == 1)
                                has_Started = true;
                        }
                    }
                    catch (Exception)
                    {
                        // iteration skipped
                    }
                }
            }
        }

        private void BackgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        public int Change_Label_Text(Control ctrl, string txt, int condition)
        {
            // The task runs on the serial thread and only posts the change with BeginInvoke, so the
            // serial thread does not wait for the UI and the changes apply in the order they came.
            Task change_Label_Text = new Task(() =>
            {
                ctrl.BeginInvoke((MethodInvoker)(() =>
                {
                    ctrl.Text = txt;
                    // A condition other than 1, 2 or 3 changes only the text and leaves the
                    // label's previous colours.
                    switch (condition)
                    {
                        case 1:
                            {
                                ctrl.BackColor = UNDER_ERROR_LABEL_BACKGROUND_COLOR;
                                ctrl.ForeColor = UNDER_ERROR_LABEL_FOREGROUND_COLOR;
                                break;
                            }

                        case 2:
                            {
                                ctrl.BackColor = NORMAL_LABEL_BACKGROUND_COLOR;
                                ctrl.ForeColor = NORMAL_LABEL_FOREGROUND_COLOR;
                                break;
                            }

                        case 3:
                            {
                                ctrl.BackColor = OVER_ERROR_LABEL_BACKGROUND_COLOR;
                                ctrl.ForeColor = OVER_ERROR_LABEL_FOREGROUND_COLOR;
                                break;
                            }
                    }
                }
                ));
            }
            );
            // RunSynchronously runs the task body on the worker thread itself, so the call returns
            // as soon as the BeginInvoke is queued.
            change_Label_Text.RunSynchronously();

            return 0;
        }

        /// <summary>
        /// This uses the same queue-to-UI pattern as Change_Label_Text. It returns 0 without
        /// waiting for the append.
        /// </summary>
        public int Add_Text_To_Edit_Text(string txt)
        {
            Task add_Text_To_Edit_Text = new Task(() => TextBox1.BeginInvoke((Action)(() =>
            {
                // The log grows with every line until Delete_All_Text empties it at each counter
                // reset.
                TextBox1.Text = TextBox1.Text + txt + Environment.NewLine;
                TextBox1.SelectionStart = TextBox1.TextLength;
                TextBox1.ScrollToCaret();
                // The box is resized on every append to follow the form. With the initial 835 px
                // form and Y = 540, the height is 835 − 540 − 25 = 270, matching Sheet_Init.
                TextBox1.Width = this.Width - 4;
                TextBox1.Height = this.Height - TextBox1.Location.Y - LABEL_HEIGHT;
            }
            )));
            add_Text_To_Edit_Text.RunSynchronously();
            return 0;
        }

        /// <summary>
        /// Because it is queued through the same UI message queue as the appends, this clear runs
        /// after all appends queued before it.
        /// </summary>
        public int Delete_All_Text()
        {
            Task delete_All_Text = new Task(() => TextBox1.BeginInvoke(new Action(() =>
            {
                TextBox1.Text = "";
            }
            )));
            delete_All_Text.RunSynchronously();
            return 0;
        }
    }
}
