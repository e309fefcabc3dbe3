/*
 * Wraps one CM730COMPagePanel and keeps a JArray of serial-port records in Tag. Fill hands the
 * first record to the inner panel and renders it. ReadOnly is forwarded to that panel, and Check
 * asks the inner panel to validate unless the group is read-only. The inner panel has nothing to
 * show or check until Fill has run.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.P700
{
    public partial class CM730COMGroupPanel : UserControl
    {
        public CM730COMGroupPanel()
        {
            InitializeComponent();
            // Seeds Tag with two records built from the loop index. For i = 1 this gives Name
            // "COM1", BaudRate "1001", and "1" for the data bit, check bit, stop bit and timeout.
            JArray jArray = new JArray();
            for (int i = 0; i < 2; i++)
            {
                JToken jToken = new JObject();
                jToken["Name"] = "COM" + i;
                jToken["PortTypeName"] = "RS485";
                jToken["BaudRate"] = "100" + i;
                jToken["DataBit"] = i + "";
                jToken["CheckBit"] = i + "";
                jToken["StopBit"] = i + "";
                jToken["Timeout"] = i + "";
                jArray.Add(jToken);
            }
            Tag = jArray;
        }

        private bool __ReadOnly;
        [AppInjection]
        public CM730COMPagePanel COMPagePanel1
        {
            get
            {
                return this.comPagePanel1;
            }
            set
            {
            }
        }

        public bool ReadOnly
        {
            get
            {
                return __ReadOnly;
            }
            set
            {
                __ReadOnly = value;
                this.comPagePanel1.ReadOnly = __ReadOnly;
            }
        }
        #region 表单

        /// <summary>
        /// In read-only mode validation is skipped and success is reported.
        /// </summary>
        public bool Check()
        {
            bool ok = true;
            if (!__ReadOnly)
            {
                ok = this.comPagePanel1.Check();
            }
            return ok;
        }

        public void Fill()
        {
            JArray jArray = Tag as JArray;
            if (jArray != null)
            {
                // Only the first record is shown. An empty array, or a Tag that is not a JArray,
                // leaves the inner panel untouched.
                if (jArray.Count > 0)
                {
                    this.comPagePanel1.Tag = jArray[0];
                    this.comPagePanel1.RenderUI();
                }
            }
        }
        #endregion
    }
}
