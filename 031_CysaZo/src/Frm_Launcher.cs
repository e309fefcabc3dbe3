/*
 * Starts one of two external programs as a child process and brings the launcher back when it
 * exits. Each program's path comes from an app setting or, when the setting is empty, from a
 * default under the launcher's base directory. A click disables its button, then starts three
 * things that run side by side: a status-label animation, a delayed hide of the launcher, and a
 * worker that launches the program and blocks until it exits. The IsBothStart setting decides
 * whether both programs may run at once. Processes that are still running are tracked so that
 * closing the launcher kills them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Configuration;


namespace CysaZo
{
    public partial class Frm_Launcher : Form
    {
        /// <summary>
        /// Full executable paths, resolved once in the constructor.
        /// </summary>
        string _UDPDeviceManagerFilePath;
        string _DCPDeviceManagerFilePath;
        /// <summary>
        /// Completed runs per program. Zero means a first launch, which gets a longer delay before
        /// the launcher hides.
        /// </summary>
        int _UDPStartCount = 0;
        int _DCPStartCount = 0;
        /// <summary>
        /// True only when the IsBothStart setting is exactly "1". A missing setting or any other
        /// value leaves it false.
        /// </summary>
        bool _BothStart = false;
        /// <summary>
        /// Processes started and not yet exited. The worker adds and removes entries, and
        /// FormClosing kills whatever is left.
        /// </summary>
        List<Process> processes = new List<Process>();

        public Frm_Launcher()
        {
            InitializeComponent();
            var currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var UDPDeviceManagerFilePath = ConfigurationManager.AppSettings["UDPDeviceManagerFilePath"];
            if (string.IsNullOrEmpty(UDPDeviceManagerFilePath))
            {
                this._UDPDeviceManagerFilePath = Path.Combine(currentDirectory, @"UDPDeviceManager\ValriNia.exe");
            }
            else
            {
                this._UDPDeviceManagerFilePath = UDPDeviceManagerFilePath;
            }
            // A missing file only disables the button and shows a message. The path is still
            // stored.
            if (!File.Exists(this._UDPDeviceManagerFilePath))
            {
                MessageBox.Show("未找到使用UDP协议的程序！");
                this.btn_UDP.Enabled = false;
            }
            var DCPDeviceManagerFilePath = ConfigurationManager.AppSettings["DCPDeviceManagerFilePath"];
            if (string.IsNullOrEmpty(DCPDeviceManagerFilePath))
            {
                this._DCPDeviceManagerFilePath = Path.Combine(currentDirectory, @"DCPDeviceManager\ValriNia.exe");
            }
            else
            {
                this._DCPDeviceManagerFilePath = DCPDeviceManagerFilePath;
            }
            if (!File.Exists(this._DCPDeviceManagerFilePath))
            {
                MessageBox.Show("未找到使用DCP协议的程序！");
                this.btn_DCP.Enabled = false;
            }
            var IsBothStartStr = ConfigurationManager.AppSettings["IsBothStart"];
            if (!string.IsNullOrEmpty(IsBothStartStr))
            {
                if (IsBothStartStr == "1")
                {
                    this._BothStart = true;
                }
            }
        }

        /// <summary>
        /// The button is disabled first, so a second click cannot launch another copy. Each of the
        /// three calls returns at its first await, so the animation, the hide timer and the launch
        /// run concurrently.
        /// </summary>
        private async void btn_UDP_Click(object sender, EventArgs e)
        {
            this.btn_UDP.Enabled = false;
            ShowStartLabel();
            StartedHideThis(Protocol.UDP);
            this.StartApplcation(_UDPDeviceManagerFilePath, Protocol.UDP);
        }

        private async void btn_DCP_Click(object sender, EventArgs e)
        {
            this.btn_DCP.Enabled = false;
            ShowStartLabel();
            StartedHideThis(Protocol.DCP);
            this.StartApplcation(_DCPDeviceManagerFilePath, Protocol.DCP);
        }

        /// <summary>
        /// Runs seven ticks of 200 ms. The label gains one full-width period mark per tick and
        /// resets after three, so it shows 1, 2, 3, 0, 1, 2, 3 marks and is hidden after about 1.4
        /// s.
        /// </summary>
        private async void ShowStartLabel()
        {
            await Task.Run(() =>
            {
                this.Invoke(new Action(() =>
                {
                    // In single-run mode both buttons are locked, since only one program may run
                    // at a time.
                    if (!_BothStart)
                    {
                        this.btn_UDP.Enabled = false;
                        this.btn_DCP.Enabled = false;
                        TopMost = true;
                    }
                    this.lbl_Start.Text = "正在启动";
                    this.lbl_Start.Visible = true;
                }));
                for (int i = 0; i < 7; i++)
                {
                    Thread.Sleep(200);
                    if (this.lbl_Start.Text.Count(c => c == '。') == 3)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.lbl_Start.Text = "正在启动";
                        }));
                    }
                    else
                    {
                        this.Invoke(new Action(() =>
                        {

                            this.lbl_Start.Text += "。";
                        }));
                    }
                }
                this.Invoke(new Action(() =>
                {
                    this.lbl_Start.Visible = false;
                }));
            });
        }

        /// <summary>
        /// Waits 1500 ms when this protocol has never completed a run, otherwise 1000 ms. For
        /// example, the first UDP click waits 1.5 s, and once _UDPStartCount reaches 1 later clicks
        /// wait 1 s.
        /// </summary>
        private async void StartedHideThis(Protocol protocol)
        {
            await Task.Run(() =>
            {
                var waitTime = 1000;
                // The && operator binds tighter than ||, so each counter is checked only with its
                // own protocol.
                if (protocol == Protocol.UDP && _UDPStartCount == 0 || protocol == Protocol.DCP && _DCPStartCount == 0)
                {
                    waitTime = 1500;
                }
                Thread.Sleep(waitTime);
                this.Invoke(new Action(() =>
                {
                    // In both-start mode the launcher stays visible, so the other button stays
                    // usable.
                    if (!_BothStart)
                    {
                        // ShowInTaskbar first: under Mono changing it recreates the window, which
                        // shows a hidden form again.
                        this.ShowInTaskbar = false;
                        this.Hide();
                    }
                }));
            });
        }

        /// <summary>
        /// WaitForExit blocks a pool thread for the whole lifetime of the child. Only after the
        /// child exits does the launcher reappear and the counter advance.
        /// </summary>
        private async void StartApplcation(string filePath, Protocol protocol)
        {
            await Task.Run(() =>
            {
                try
                {
                    var process = new Process();
                    process.StartInfo.FileName = filePath;
                    process.Start();
                    processes.Add(process);
                    process.WaitForExit();
                    this.Invoke(new Action(() =>
                    {
                        this.ShowInTaskbar = true;
                        this.Show();
                    }));
                    // The process is removed once it has exited, so FormClosing will not try to
                    // kill it.
                    processes.Remove(process);
                    this.Invoke(new Action(() =>
                    {
                        // In single-run mode both buttons come back. In both-start mode only the
                        // finished program's button is re-enabled, because the other program may
                        // still be running.
                        if (!_BothStart)
                        {
                            this.TopMost = true;
                            this.btn_UDP.Enabled = true;
                            this.btn_DCP.Enabled = true;
                        }
                        if (protocol == Protocol.UDP)
                        {
                            _UDPStartCount++;
                            if (_BothStart)
                            {
                                this.btn_UDP.Enabled = true;
                            }
                        }
                        else if (protocol == Protocol.DCP)
                        {
                            _DCPStartCount++;
                            if (_BothStart)
                            {
                                this.btn_DCP.Enabled = true;
                            }
                        }
                    }));
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"系统错误：{ex}");
                    // Let the pending hide run first, then bring the launcher back so the user can
                    // start a tool again.
                    Thread.Sleep(1500);
                    this.Invoke(new Action(() =>
                    {
                        this.ShowInTaskbar = true;
                        this.Show();
                        // The buttons are restored as on success, but no counter is incremented. A
                        // retry after a failed start therefore waits 1500 ms again before hiding.
                        if (!_BothStart)
                        {
                            this.btn_UDP.Enabled = true;
                            this.btn_DCP.Enabled = true;
                        }
                        else if (protocol == Protocol.UDP)
                        {
                            this.btn_UDP.Enabled = true;
                        }
                        else if (protocol == Protocol.DCP)
                        {
                            this.btn_DCP.Enabled = true;
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// Tries to kill every tracked process. A failure on one shows its error and the loop moves
        /// on to the rest. The close itself is never cancelled.
        /// </summary>
        private void Frm_Launcher_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (processes != null && processes.Count > 0)
            {
                foreach (var process in processes)
                {
                    try
                    {
                        process.Kill();

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"尝试关闭所有进程失败：{ex}");
                    }
                }

            }
        }
    }

    /// <summary>
    /// Selects which path, counter and button a launch uses.
    /// </summary>
    internal enum Protocol
    {
        UDP,
        DCP,
    }
}
