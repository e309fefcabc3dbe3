namespace ValriNia.Instance.GUI
{
    [global::System.ComponentModel.ToolboxItem(false)]
    public partial class TSTComboBox : System.Windows.Forms.ToolStripComboBox, Mimevan.Tools.UI.Local.IAppUI, Mimevan.Tools.UI.Local.IAppUIRender, Mimevan.Tools.UI.Local.IAppUICloser, ValriNia.ITTSI
    {
        [Mimevan.Tools.App.Local.AppResource]
        public Mimevan.Tools.App.Local.IAppSession AppSession;

        [Mimevan.Tools.App.Local.AppResource("MessageManager")]
        public TorvoLin.ITMessageManager MessageManager;

        private bool ShieldEvent = false;

        private System.ComponentModel.IContainer components = null;

        public TSTComboBox()
        {
            this.InitializeComponent();
            // Under Mono the hosted ComboBox gets its parent, and so a BindingContext, only when the
            // tool strip lays out; RenderUI binds its DataSource before that.
            this.ComboBox.BindingContext = new System.Windows.Forms.BindingContext();
        }

        private void TSTComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;

            var tsi = AppSession.GetAppBean("TSIComboBox").GetValue<ValriNia.Instance.GUI.TSIComboBox>();
            tsi.RenderUI();

            MessageManager.Emit("OnSelectedTSTChanged");

            ShieldEvent = false;
        }
        

        public object SelectedValue
        {
            get
            {
                return ComboBox.SelectedValue;
            }

            set
            {
                ComboBox.SelectedValue = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValriNia.Instance.GUI.TSTComboBox));
            // 
            // TSTComboBox
            // 
            this.AutoToolTip = true;
            this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this, "$this");
            this.SelectedIndexChanged += new System.EventHandler(this.TSTComboBox_SelectedIndexChanged); 
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
