namespace BMS_Monitor
{
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO.Ports;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    [DesignerGenerated()]
    public partial class Form1 : Form
    {
        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private IContainer components;
        private Button _Connect_Button;
        private Button _Disconnect_Button;
        private System.ComponentModel.BackgroundWorker _BackgroundWorker1;
        private Button _Scan_Button;

        internal virtual SerialPort SerialPort1 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual Timer Timer1 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual ComboBox ComboBox1 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual Button Connect_Button
        {
            [DebuggerStepThrough()]
            get
            {
                return this._Connect_Button;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerStepThrough()]
            set
            {
                EventHandler value_default = new EventHandler(Connect_Button_Click);
                if (this._Connect_Button != null)
                {
                    this._Connect_Button.Click -= value_default;
                }

                this._Connect_Button = value;
                if (this._Connect_Button != null)
                {
                    this._Connect_Button.Click += value_default;
                }
            }
        }

        internal virtual Button Disconnect_Button
        {
            [DebuggerStepThrough()]
            get
            {
                return this._Disconnect_Button;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerStepThrough()]
            set
            {
                EventHandler value_default = new EventHandler(Disconnect_Button_Click);
                if (this._Disconnect_Button != null)
                {
                    this._Disconnect_Button.Click -= value_default;
                }

                this._Disconnect_Button = value;
                if (this._Disconnect_Button != null)
                {
                    this._Disconnect_Button.Click += value_default;
                }
            }
        }

        internal virtual Panel Panel1 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual TextBox TextBox1 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual System.ComponentModel.BackgroundWorker BackgroundWorker1
        {
            [DebuggerStepThrough()]
            get
            {
                return this._BackgroundWorker1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerStepThrough()]
            set
            {
                DoWorkEventHandler value_default = new DoWorkEventHandler(BackgroundWorker1_DoWork);
                RunWorkerCompletedEventHandler value_default1 = new RunWorkerCompletedEventHandler(BackgroundWorker1_RunWorkerCompleted);
                if (this._BackgroundWorker1 != null)
                {
                    this._BackgroundWorker1.DoWork -= value_default;
                    this._BackgroundWorker1.RunWorkerCompleted -= value_default1;
                }

                this._BackgroundWorker1 = value;
                if (this._BackgroundWorker1 != null)
                {
                    this._BackgroundWorker1.DoWork += value_default;
                    this._BackgroundWorker1.RunWorkerCompleted += value_default1;
                }
            }
        }

        internal virtual Button Scan_Button
        {
            [DebuggerStepThrough()]
            get
            {
                return this._Scan_Button;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerStepThrough()]
            set
            {
                EventHandler value_default = new EventHandler(Scan_Button_Click);
                if (this._Scan_Button != null)
                {
                    this._Scan_Button.Click -= value_default;
                }

                this._Scan_Button = value;
                if (this._Scan_Button != null)
                {
                    this._Scan_Button.Click += value_default;
                }
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SerialPort1 = new SerialPort(components);
            Timer1 = new Timer(components);
            ComboBox1 = new ComboBox();
            Connect_Button = new Button();
            Disconnect_Button = new Button();
            Panel1 = new Panel();
            TextBox1 = new TextBox();
            BackgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            Scan_Button = new Button();
            SuspendLayout();
            // 
            // Timer1
            // 
            Timer1.Interval = 500;
            // 
            // ComboBox1
            // 
            ComboBox1.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            ComboBox1.FormattingEnabled = true;
            ComboBox1.Location = new Point(12, 12);
            ComboBox1.Name = "ComboBox1";
            ComboBox1.Size = new Size(121, 35);
            ComboBox1.TabIndex = 0;
            // 
            // Connect_Button
            // 
            Connect_Button.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Connect_Button.Location = new Point(139, 7);
            Connect_Button.Name = "Connect_Button";
            Connect_Button.Size = new Size(121, 43);
            Connect_Button.TabIndex = 1;
            Connect_Button.Text = "Connect";
            Connect_Button.UseVisualStyleBackColor = true;
            // 
            // Disconnect_Button
            // 
            Disconnect_Button.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Disconnect_Button.Location = new Point(266, 7);
            Disconnect_Button.Name = "Disconnect_Button";
            Disconnect_Button.Size = new Size(121, 43);
            Disconnect_Button.TabIndex = 2;
            Disconnect_Button.Text = "Disonnect";
            Disconnect_Button.UseVisualStyleBackColor = true;
            // 
            // Panel1
            // 
            Panel1.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Panel1.Location = new Point(12, 56);
            Panel1.Name = "Panel1";
            Panel1.Size = new Size(375, 118);
            Panel1.TabIndex = 3;
            // 
            // TextBox1
            // 
            TextBox1.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            TextBox1.Location = new Point(12, 591);
            TextBox1.Multiline = true;
            TextBox1.Name = "TextBox1";
            TextBox1.Size = new Size(180, 43);
            TextBox1.TabIndex = 4;
            // 
            // Scan_Button
            // 
            Scan_Button.Font = new Font("Times New Roman", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            Scan_Button.Location = new Point(393, 7);
            Scan_Button.Name = "Scan_Button";
            Scan_Button.Size = new Size(121, 43);
            Scan_Button.TabIndex = 6;
            Scan_Button.Text = "Scan";
            Scan_Button.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9f, 18f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(922, 646);
            Controls.Add(Scan_Button);
            Controls.Add(TextBox1);
            Controls.Add(Panel1);
            Controls.Add(Disconnect_Button);
            Controls.Add(Connect_Button);
            Controls.Add(ComboBox1);
            Name = "Form1";
            Text = "Form1";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
