/*
 * A user control holding one drop-down list of the entries returned by the TDTManager bean's
 * GetTDTList. RenderUI binds the entries' Name and Value through a DataTable. GetTDT turns the
 * selected Value back into an entry through GetTDTByValue, so it only finds something after
 * RenderUI has bound a non-empty list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ValriNia.Instance.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "TDTControl", Type = typeof(TDTControl))]
    public class TDTControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        private ComboBox deviceTypeCBB;

        private IContainer components = null;

        public void RenderUI()
        {
            ITDTManager _tdtmanager = this.AppSession.GetAppBean("TDTManager").GetValue<ITDTManager>();
            JArray _tdtlist = _tdtmanager.GetTDTList();
            // A null or empty list leaves the combo box unbound, and GetTDT will then log an error
            // and return null.
            if (_tdtlist == null)
            {
                return;
            }
            else
            {
                if (_tdtlist.Count < 1)
                {
                    return;
                }

                DataTable _devicetypes = new DataTable();
                _devicetypes.Columns.Add("Name");
                _devicetypes.Columns.Add("Value");
                foreach (JToken _tdt in _tdtlist)
                {
                    string _name = _tdt.Value<string>("Name");
                    string _value = _tdt.Value<string>("Value");

                    DataRow _dr = _devicetypes.NewRow();
                    _dr["Name"] = _name;
                    _dr["Value"] = _value;

                    _devicetypes.Rows.Add(_dr);
                }

                // Layout is suspended while the data source and members are swapped, then resumed
                // with an immediate layout pass.
                this.SuspendLayout();
                this.deviceTypeCBB.SuspendLayout();
                // DisplayMember and ValueMember are set before DataSource so the binding uses the
                // Name and Value columns from the start.
                this.deviceTypeCBB.DisplayMember = "Name";
                this.deviceTypeCBB.ValueMember = "Value";
                this.deviceTypeCBB.DataSource = _devicetypes;
                // Index 0 exists here because lists with fewer than one entry returned above.
                this.deviceTypeCBB.SelectedIndex = 0;
                this.deviceTypeCBB.ResumeLayout(true);
                this.ResumeLayout(true);
            }
        }

        public void CloseUI()
        {
            this.AppSession = null;
        }

        public JToken GetTDT()
        {
            TDTControl.log.Debug("获取设备类型...");

            JToken _tdt = null;
            // SelectedValue is the selected row's Value column; the as cast gives null when
            // nothing is bound or selected.
            string _tdtvalue = this.deviceTypeCBB.SelectedValue as string;
            if (string.IsNullOrEmpty(_tdtvalue))
            {
                TDTControl.log.Error("无法获取当前选中的设备类型");
            }
            else
            {
                ITDTManager _tdtmanager = this.AppSession.GetAppBean("TDTManager").GetValue<ITDTManager>();
                _tdt = _tdtmanager.GetTDTByValue(_tdtvalue);
                // A value with no matching entry in the manager is logged with the value appended,
                // and null is returned.
                if (_tdt == null)
                {
                    StringBuilder _log = new StringBuilder("无法获取当前选中的设备类型: TDT: ");
                    _log.Append(_tdtvalue);
                    TDTControl.log.Error(_log.ToString());
                }
            }

            TDTControl.log.Debug("获取完成");

            return _tdt;
        }

        public TDTControl()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.deviceTypeCBB = new ComboBox();
            this.SuspendLayout();
            // 
            // deviceTypeCBB
            // 
            this.deviceTypeCBB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.deviceTypeCBB.Font = new Font("宋体", 12F, FontStyle.Bold);
            this.deviceTypeCBB.FormattingEnabled = true;
            this.deviceTypeCBB.Location = new Point(3, 3);
            this.deviceTypeCBB.Name = "deviceTypeCBB";
            this.deviceTypeCBB.Size = new Size(185, 24);
            this.deviceTypeCBB.TabIndex = 1;
            // 
            // TDTControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.deviceTypeCBB);
            this.Name = "TDTControl";
            this.Size = new Size(191, 32);
            this.ResumeLayout(false);
        }
    }
}
