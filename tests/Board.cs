namespace BMS_Monitor
{
    using System;
    using System.Diagnostics;
    using System.IO;

    // Runs the board's stand-in, stubs/board.sh, on Port; each line given to Send reaches the port.
    internal sealed class Board : IDisposable
    {
        public const string Port = "/dev/ttyUSB9";
        private readonly Process process;

        public Board()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string script;
            while (!File.Exists(script = Path.Combine(dir.FullName, "stubs", "board.sh")))
            {
                dir = dir.Parent;
            }
            // A link left by a killed run would pass for the new port.
            File.Delete(Port);
            var info = new ProcessStartInfo("bash", script + " " + Port)
            {
                UseShellExecute = false,
                RedirectStandardInput = true
            };
            process = Process.Start(info);
            process.StandardInput.AutoFlush = true;
            for (int i = 0; i < 500 && !File.Exists(Port); i++)
            {
                System.Threading.Thread.Sleep(10);
            }
        }

        public void Send(string line)
        {
            process.StandardInput.Write(line + "\n");
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            File.Delete(Port);
        }
    }
}
