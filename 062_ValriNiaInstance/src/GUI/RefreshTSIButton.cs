/*
 * A tool strip button that opens the Windows Network Connections control panel (ncpa.cpl through
 * RunDll32), so the user can manage network adapters. Its ITTSI properties return fixed values,
 * and RenderUI hides the button for the developer role.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace ValriNia.Instance.GUI {
    [ToolboxItem(false)]
    [AppSingleton]
    [AppUI(Name= "RefreshTSIButton", Type=typeof(RefreshTSIButton))]
    public partial class RefreshTSIButton : ToolStripButton, IAppUI, ITTSI {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession = null;

        [AppResource("UserRole")]
        public int UserRole;

        private bool ShieldEvent = false;

        public RefreshTSIButton() {
            InitializeComponent();
        }

        #region AppUIImpl

        public string TParentName {
            // Fixed ITTSI values: parent "TSTSeparator", name "RefreshTSIButton", order number 2.
            get { return "TSTSeparator"; }
        }

        public string TName {
            get { return "RefreshTSIButton"; }
        }

        public int TOrderNumber {
            get { return 2; }
        }

        public void RenderUI() {

            // UserRole is compared against TorvoLin.UserRoleEnum.Developer. Only that role hides
            // the button; every other role leaves it as initialized.
            if(UserRole == TorvoLin.UserRoleEnum.Developer) {
                Visible = false;
            }
        }

        public void CloseUI() { 
            AppSession = null;
        }

        #endregion

        #region GUIImpl

        private void RefreshTSIButton_Click(object sender, EventArgs e) {
            if(!ShieldEvent) {
                // Process.Start returns without waiting for the control panel to close, so the
                // flag is down again almost at once.
                ShieldEvent = true;
                Process.Start("RunDll32.exe", " shell32.dll,Control_RunDLL ncpa.cpl");
                ShieldEvent = false;
            }

        }

        #endregion

    }
}
