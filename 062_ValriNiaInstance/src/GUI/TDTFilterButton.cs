/*
 * A toolbar drop-down button that lets the user pick which TDT entries the TDDF filter keeps.
 * RenderUI adds one checkable menu item per entry from the TDTManager bean, pre-checked when the
 * TDDFManager reports it as filtered, and each item click flips its check mark. When the drop-down
 * closes, the checked items become the TDDFManager's Filter. That filter is then applied to the
 * existing TDDLV for the scan type and interface chosen in the TSTComboBox and TSIComboBox beans.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ValriNia.Instance.GUI
{
    /// <summary>
    /// As an ITTSI it names "TDTSeparator" as its parent, with order number 0.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "TDTFilterButton", Type = typeof(TDTFilterButton))]
    [AppSingleton]
    public class TDTFilterButton : ToolStripDropDownButton, IAppUI, IAppUIRender, IAppUICloser, ITTSI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Shared re-entry guard for RenderUI and both drop-down handlers; every early return
        /// resets it before leaving, or all three would stop working.
        /// </summary>
        private bool ShieldEvent;

        private IContainer components = null;

        public string TParentName
        {
            get
            {
                return "TDTSeparator";
            }
        }

        public string TName
        {
            get
            {
                return "TDTFilterButton";
            }
        }

        public int TOrderNumber
        {
            get
            {
                return 0;
            }
        }

        public void RenderUI()
        {
            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                ITDTManager _tdtmanager = this.AppSession.GetAppBean("TDTManager").GetValue<ITDTManager>();
                JArray _tdtlist = _tdtmanager.GetTDTList();
                if (_tdtlist == null)
                {
                    this.ShieldEvent = false;
                    return;
                }
                else
                {
                    // An empty list returns before the TDDFManager bean is fetched, leaving the
                    // menu as it was.
                    if (_tdtlist.Count < 1)
                    {
                        this.ShieldEvent = false;
                        return;
                    }

                    ITDDFManager _tddfmanager = this.AppSession.GetAppBean("TDDFManager").GetValue<ITDDFManager>();
                    foreach (JToken _tdt in _tdtlist)
                    {
                        string _name = _tdt.Value<string>("Name");
                        ToolStripMenuItem _toolbarmenuitem = new ToolStripMenuItem();
                        _toolbarmenuitem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                        _toolbarmenuitem.ImageScaling = ToolStripItemImageScaling.None;
                        _toolbarmenuitem.Text = _name;
                        // The Tag keeps its own deep copy of the entry, so the filter later built
                        // from it does not share tokens with the manager's list.
                        _toolbarmenuitem.Tag = _tdt.DeepClone();

                        // Pre-checking from IsFilter makes the menu open showing the filter
                        // currently in force.
                        bool _exist = _tddfmanager.IsFilter(_tdt);
                        _toolbarmenuitem.Checked = _exist;

                        this.DropDownItems.Add(_toolbarmenuitem);
                    }
                }

                this.ShieldEvent = false;
            }
        }

        public void CloseUI()
        {
            this.AppSession = null;
        }

        public TDTFilterButton()
        {
            this.InitializeComponent();
        }

        private void TDTFilterButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                // Menu items are created without CheckOnClick, so the check mark is flipped here;
                // clicks on any other item type are ignored.
                if (e.ClickedItem is ToolStripMenuItem _toolcstripmenuitem)
                {
                    if (_toolcstripmenuitem.Checked == true)
                    {
                        _toolcstripmenuitem.Checked = false;
                    }
                    else
                    {
                        _toolcstripmenuitem.Checked = true;
                    }
                }

                this.ShieldEvent = false;
            }
        }

        private void TDTFilterButton_DropDownClosed(object sender, EventArgs e)
        {
            if (this.ShieldEvent == false)
            {
                this.ShieldEvent = true;

                //生成筛选规则
                JArray _devicetypearray = new JArray();
                if (this.DropDownItems != null && this.DropDownItems.Count > 0)
                {
                    foreach (ToolStripItem _toolbaritem in this.DropDownItems)
                    {
                        if (_toolbaritem is ToolStripMenuItem _toolbarmenuitem)
                        {
                            if (_toolbarmenuitem.Checked == true)
                            {
                                if (_toolbarmenuitem.Tag is JToken _menuitemtag)
                                {
                                    // The Tag token is cloned again before adding, so placing it
                                    // in the array does not make the Tag itself a child of this
                                    // filter.
                                    JToken _tdt = _menuitemtag.DeepClone();
                                    _devicetypearray.Add(_tdt);
                                }
                            }
                        }
                    }
                }

                // With nothing checked the filter is an empty object with no DeviceTypeList key;
                // with two checked items it is {"DeviceTypeList": [first, second]} in menu order.
                JToken _filter = new JObject();
                if (_devicetypearray.Count > 0)
                {
                    _filter["DeviceTypeList"] = _devicetypearray;
                }

                //更新
                ITDDFManager _tddfmanager = this.AppSession.GetAppBean("TDDFManager").GetValue<ITDDFManager>();
                // The filter is stored before the scan type and interface are checked, so it stays
                // in effect even if the re-filtering below is skipped.
                _tddfmanager.Filter = _filter;

                //重新筛选
                TSTComboBox _sttcombobox = this.AppSession.GetAppBean("TSTComboBox").GetValue<TSTComboBox>();
                string _scantype = _sttcombobox.SelectedValue as string;
                if (string.IsNullOrEmpty(_scantype))
                {
                    TDTFilterButton.log.Error("无法获取当前选中的扫描类型");
                    this.ShieldEvent = false;
                    return;
                }
                else
                {
                    //扫描接口
                    TSIComboBox _interfacecombobox = this.AppSession.GetAppBean("TSIComboBox").GetValue<TSIComboBox>();
                    string _interface = _interfacecombobox.SelectedValue as string;
                    if (string.IsNullOrEmpty(_interface))
                    {
                        TDTFilterButton.log.Error("无法获取当前选中的扫描接口");
                        this.ShieldEvent = false;
                        return;
                    }
                    else
                    {
                        JToken _logconf = new JObject();
                        _logconf["ScanType"] = _scantype;
                        _logconf["ScanInterface"] = _interface;
                        // CreateIfNotExist false returns only an existing view; when there is
                        // none, only the stored filter changes.
                        _logconf["CreateIfNotExist"] = false;
                        ITDDLVManager _ddlvmanager = this.AppSession.GetAppBean("TDDLVManager").GetValue<ITDDLVManager>();
                        ITDDLV _ddlv = _ddlvmanager.GetTDDLV(_logconf);
                        if (_ddlv == null)
                        {
                            this.ShieldEvent = false;
                            return;
                        }
                        _ddlv.ApplyFilter(_filter);
                    }
                }

                this.ShieldEvent = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the two drop-down events; the toggle handler and the close handler share
        /// ShieldEvent, so neither runs inside the other.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TDTFilterButton));
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this, "$this");
            this.DropDownClosed += new EventHandler(this.TDTFilterButton_DropDownClosed);
            this.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.TDTFilterButton_DropDownItemClicked);
        }
    }
}
