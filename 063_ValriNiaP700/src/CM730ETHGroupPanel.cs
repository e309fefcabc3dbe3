using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace ValriNia.P700
{
    public partial class CM730ETHGroupPanel : UserControl
    {
        public CM730ETHGroupPanel()
        {
            InitializeComponent();
            JArray jArray = new JArray();
            for(int i = 0; i < 2; i++)
            {
                JToken jToken = new JObject();
                jToken["Name"] = "ETH"+i;
                jToken["IPAddress"] = "192.168.0." + i;
                jToken["SubnetMask"] = "255.255.255.255";
                jToken["Gateway"] = "192.168.0.1";
                jToken["MACAddress"] = "255.255.255.255";
                jArray.Add(jToken);
            }
            this.Tag = jArray;
        }

        /// <summary>
        /// Checks ethPagePanel2 first and returns false without checking ethPagePanel1 if it fails.
        /// </summary>
        public bool Check()
        {
            bool b = true;
            b = ethPagePanel2.Check();
            if (b)
            {
                b = ethPagePanel1.Check();
            }
            return b;
        }

        /// <summary>
        /// A one-entry array fills only ethPagePanel2, and an empty or non-array Tag fills neither
        /// panel.
        /// </summary>
        public void Fill()
        {
            JArray array = this.Tag as JArray;
            if(array != null && array.Count > 0)
            {
                ethPagePanel2.Tag = array[0];
                ethPagePanel2.Fill();
                if(array.Count > 1)
                {
                    ethPagePanel1.Tag = array[1];
                    ethPagePanel1.Fill();
                }
            }
        }
    }
}
