/*
 * A dialog that hosts the file-type drop-down and returns the chosen type through DialogResult and
 * FileType. On load it docks the injected control into markPanel and passes its own Tag, the
 * config key, on to it. Tag is copied before the control is added, because the control reads Tag
 * in its own Load handler. OK gives DialogResult.OK with a non-empty type, or DialogResult.No
 * without one. Cancel gives DialogResult.Cancel. Closing the form releases the control's server
 * client and then drops the control reference.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ModBusCSVFileTypeForm", Type = typeof(ModBusCSVFileTypeForm))]
    public partial class ModBusCSVFileTypeForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("ModBusCSVFileTypeControl")]
        public ModBusCSVFileTypeControl PageControl = null;

        /// <summary>
        /// Set only by the OK button, so it stays null after Cancel.
        /// </summary>
        private string __FileType;
        public string FileType
        {
            get { return __FileType; }
        }
        /// <summary>
        /// True while the OK handler is running, so a nested click is ignored.
        /// </summary>
        private bool ShieldEvent;

        public ModBusCSVFileTypeForm()
        {
            InitializeComponent();
        }

        private void ModBusCSVFileTypeForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }
        public void RenderUI()
        {
            PageControl.Dock = DockStyle.Fill;
            PageControl.Tag = this.Tag;
            markPanel.Controls.Add(PageControl);
        }

        private void ModBusCSVFileTypeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseUI();
        }
        /// <summary>
        /// Runs from FormClosing. It uses PageControl before clearing it, so the control must still
        /// be set at that point.
        /// </summary>
        public void CloseUI()
        {
            PageControl.CloseUI();
            PageControl = null;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                __FileType = PageControl.FileType;
                // A null or empty type gives No rather than OK, so callers can tell "nothing
                // selected" apart from Cancel.
                if (__FileType != null && __FileType.Length > 0)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.No;
                }
                ShieldEvent = false;
            }
        }
    }
}
