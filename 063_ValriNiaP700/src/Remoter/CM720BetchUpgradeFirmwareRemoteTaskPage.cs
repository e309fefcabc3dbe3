/*
 * Shows a batch firmware upgrade as one row per device in a fixed dialog. RenderUI builds and
 * queues a row for each device in the JArray held in Tag. Progress, timeout and error reach only
 * CurrentRow, and the cancel button cancels the task held in Task. CloseUI closes CurrentRow and
 * then every queued row.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ValriNia.Common.TATK;

using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

#endregion

namespace ValriNia.P700.Remoter
{
    public partial class CM720BetchUpgradeFirmwareRemoteTaskPage : Form, ITTUI, IAppUI, ILoggerGUI
    {
        #region >>> Controls & Components <<<

        // Just reference, the definition can be found int he .Designer File.

        #endregion

        #region >>> Constructors <<<

        /// <summary>
        /// Initializes a new instance of the CM720BetchUpgradeFirmwareRemoteTaskPage class.
        /// </summary>
        public CM720BetchUpgradeFirmwareRemoteTaskPage()
        {
            InitializeComponent();

            // Forbid Close without Forcely
            ControlBox = false;
        }

        #endregion

        #region >>> Public Members <<<

        private object __Task;
        public object Task
        {
            get
            {
                return this.__Task;
            }
            set
            {
                this.__Task = value;
            }
        }

        public bool CanCancle
        {
            get
            {
                return cancelBtn.Enabled;
            }
            set
            {
                // The setter queues the change on the root GUI with BeginInvoke and returns before
                // it runs, so reading CanCancle straight after setting it can still give the old
                // Enabled value.
                TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").RootGUI.BeginInvoke(new System.Windows.Forms.MethodInvoker(()=>
                    {
                        cancelBtn.Enabled = value;
                    }
                    ));
            }
        }

        /// <summary>
        /// Rows holds rows in device order, and CurrentRow is the one receiving progress; CloseUI
        /// is the only member here that writes CurrentRow, setting it to null.
        /// </summary>
        public Queue<BetchUpgradeFirmwareRowRemoteTaskPage> Rows;
        public BetchUpgradeFirmwareRowRemoteTaskPage CurrentRow;

        public void RenderUI()
        {
            JArray deviceJArray = this.Tag as JArray;
            // If Tag is not a non-empty JArray, nothing is rendered and Rows keeps its previous
            // value, which is null on a first call.
            if ( deviceJArray != null && deviceJArray.Count > 0)
            {
                this.Rows = new Queue<BetchUpgradeFirmwareRowRemoteTaskPage>();

                // The rows are made on the UI thread and are all queued when RenderUI returns: the
                // batch takes its first row right after.
                TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(()=>
                    {
                        this.contentFLP.SuspendLayout();
                        // Clearing removes the ten placeholder rows made in InitializeComponent,
                        // so only real devices show; for a three-device array, three rows are
                        // queued and shown in array order.
                        this.contentFLP.Controls.Clear();
                 
                        foreach (JToken deviceJToken in deviceJArray)
                        {
                            BetchUpgradeFirmwareRowRemoteTaskPage row = new BetchUpgradeFirmwareRowRemoteTaskPage();
                            row.Tag = deviceJToken;
                            row.RenderUI();
                            this.Rows.Enqueue(row);
                            this.contentFLP.Controls.Add(row);
                        }
                        this.contentFLP.ResumeLayout(false);
                    }
                    ));
            }
        }

        public void CloseUI()
        {
            // The current row is closed first, because it may already be out of the queue; the
            // queue is then drained, leaving Rows empty rather than null.
            if ( this.CurrentRow != null )
            {
                this.CurrentRow.CloseUI();
                this.CurrentRow = null;
            }

            if (this.Rows != null && this.Rows.Count > 0)
            {
                while (this.Rows.Count > 0)
                {
                    BetchUpgradeFirmwareRowRemoteTaskPage row = this.Rows.Dequeue();
                    row.CloseUI();
                }
            }
        }

        public void OnTime(Int32 time) 
        {
        }

        /// <summary>
        /// The task argument is unused, and the row update is posted to this form's thread with
        /// BeginInvoke.
        /// </summary>
        public void OnTimeout( object task )
        {
            if(CurrentRow != null)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                    {
                        CurrentRow.OnTimeout();
                    }));
            }
        }

        public void OnError( object task )
        {
            if (CurrentRow != null)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                    {
                        CurrentRow.OnError();
                    }));
            }
        }

        #endregion

        #region >>> Event Handlers <<<

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // If Task is not an ITTInstance, including when it is null, the click does nothing.
            ITTInstance tt = this.Task as ITTInstance;
            if ( tt != null )
            {
                tt.Cancel();
            }
        }

        #endregion

        public void OnProgress(float progress)
        {
            // Unlike timeout and error, progress is passed to the row on the caller's thread, and
            // it is dropped while there is no current row.
            if ( CurrentRow != null )
            {
                CurrentRow.OnProgress(progress);
            }
            
        }

        public void ShowMessage(string message)
        {
        }
    }
}
