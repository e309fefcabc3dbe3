/*
 * A tool strip button that starts a TFBU factory run for the devices of one chosen type. A click
 * shows TDTForm modally to pick the type. The TFBUFactory name is read from that type. Devices are
 * filtered from the TDDLV list of the selected scan type and interface by matching ProductFamily
 * and DeviceType. The factory name and matched list go to ITFBUFactoryManager.Startup. Warnings
 * use texts that RenderUI translates, so RenderUI has to run before a click shows them.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.Instance.GUI {
    [ToolboxItem(false)]
    [AppSingleton]
    [AppUI(Name= "TFBUButton", Type = typeof(TFBUButton))]
    public partial class TFBUButton : ToolStripButton, IAppUI, ITTSI {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession = null;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper = null;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack = null;

        private bool ShieldEvent = false;

        private string WarningText = null;

        private string NotSupportDeviceTypeText = null;

        private string DeviceListEmptyText = null;

        public TFBUButton() {
            InitializeComponent();
        }

        #region AppUIImpl

        public string TParentName {
            get { return "TMFSeparator"; }
        }

        public string TName {
            get { return "TFBUButton"; }
        }

        public int TOrderNumber {
            get { return 0; }
        }


        /// <summary>
        /// Caches the warning caption and both message texts. The click handler formats and shows
        /// them.
        /// </summary>
        public void RenderUI() {

            WarningText = LanguageHelper.Translate("${Instance.MessageType.Warning}");

            NotSupportDeviceTypeText = LanguageHelper.Translate("${Instance.FBU.NotSupportDeviceType}");

            DeviceListEmptyText = LanguageHelper.Translate("${Instance.FBU.DeviceListEmpty}");
        }

        public void CloseUI() {
            AppSession = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        #endregion

        #region GUIImpl

        /// <summary>
        /// ShieldEvent blocks a second click while the dialog or message boxes are open. Every exit
        /// path clears it again.
        /// </summary>
        private void TFBUButton_Click(object sender, EventArgs e) {
            if(!ShieldEvent) {
                ShieldEvent = true;

                TDTForm tdtForm = AppSession.GetAppBean("TDTForm")
                    .GetValue<TDTForm>();
                // The dialog is owned by the form on top of GUIStack. It is disposed on both
                // branches below, after DeviceType has been read.
                DialogResult dialogResult = tdtForm.ShowDialog(GUIStack.Peek());
                JToken deviceType = null;
                if(dialogResult == DialogResult.OK) {
                    deviceType = tdtForm.DeviceType;
                    tdtForm.Dispose();
                } else {
                    tdtForm.Dispose();
                    ShieldEvent = false;
                    return;
                }

                if(deviceType != null) {
                    // A device type without a TFBUFactory value is unsupported. Its Name is put
                    // into NotSupportDeviceTypeText through string.Format, and no device list is
                    // read.
                    string tfbuFactoryName = deviceType.Value<string>("TFBUFactory");

                    if(string.IsNullOrEmpty(tfbuFactoryName)) { 
                        string deviceTypeName = deviceType.Value<string>("Name");
                        string message = string.Format(
                                NotSupportDeviceTypeText, deviceTypeName);
                        MessageBox.Show(GUIStack.Peek(), message, WarningText,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    } else {
                        TSTComboBox tstCmb = AppSession.GetAppBean("TSTComboBox")
                            .GetValue<TSTComboBox>();

                        string scanType = tstCmb.SelectedValue as string;
                        if(string.IsNullOrEmpty(scanType)) {
                            log.Error("无法获取当前选中的扫描类型");
                        } else {
                            TSIComboBox tsiCmb = AppSession.GetAppBean("TSIComboBox")
                                .GetValue<TSIComboBox>();

                            string scanIntfName = tsiCmb.SelectedValue as string;

                            if(string.IsNullOrEmpty(scanIntfName)) {
                                log.Error("无法获取当前选中的扫描接口");
                            } else {
                                JArray entries = null;

                                JToken tsi = new JObject();
                                tsi["ScanType"] = scanType;
                                tsi["ScanInterface"] = scanIntfName;
                                // CreateIfNotExist is false, so only an existing TDDLV for this
                                // scan type and interface is looked up.
                                tsi["CreateIfNotExist"] = false;

                                ITDDLVManager TDDLVManager = AppSession.GetAppBean("TDDLVManager").GetValue<ITDDLVManager>();
                                ITDDLV TDDLV = TDDLVManager.GetTDDLV(tsi);

                                // A null TDDLV ends the click with no message to the user.
                                if(TDDLV == null) {
                                    ShieldEvent = false;
                                    return;
                                }

                                JArray TDDList = TDDLV.GetTDDList(tsi);

                                // Both fields must be equal. For example, with type (ProductFamily
                                // "A", DeviceType "X"), entries (A,X), (A,Y) and (B,X) leave only
                                // (A,X). Because == on strings treats null as equal to null, an
                                // entry missing a field matches a type missing the same field.
                                if(TDDList != null && TDDList.Count > 0) {
                                    string productFamily = deviceType.Value<string>("ProductFamily");
                                    string revokedProductDeviceType = deviceType.Value<string>("DeviceType");
                                    entries = new JArray();
                                    foreach(JToken entry in TDDList) {

                                        string productFamilyEntry = entry.Value<string>("ProductFamily");
                                        string revokedProductDeviceTypeEntry = entry.Value<string>("DeviceType");

                                        if(productFamilyEntry == productFamily) {
                                            if(revokedProductDeviceTypeEntry == revokedProductDeviceType) {
                                                // A deep copy goes into the new array, so the
                                                // entries stay in TDDList and later changes to the
                                                // argument do not reach them.
                                                JToken clonedEntry = entry.DeepClone();
                                                entries.Add(clonedEntry);
                                            }

                                        }
                                    }
                                }

                                // entries is still null when TDDList was null or empty. Both that
                                // case and "no match" end in the DeviceListEmptyText warning.
                                if(entries != null && entries.Count > 0) { 
                                    JToken arg = new JObject();
                                    arg["TFBUFactory"] = tfbuFactoryName;
                                    arg["DeviceList"] = entries;

                                    ITFBUFactoryManager TFBUFactoryManager = 
                                        AppSession.GetAppBean("TFBUFactoryManager").GetValue<ITFBUFactoryManager>();
                                    // The argument object holds just the factory name and the
                                    // filtered device list.
                                    TFBUFactoryManager.Startup(arg);


                                } else {
                                    MessageBox.Show(GUIStack.Peek(), DeviceListEmptyText, 
                                        WarningText,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }

                            }
                        }
                    }
                }

                ShieldEvent = false;
            }
        }

        #endregion

    }
}
