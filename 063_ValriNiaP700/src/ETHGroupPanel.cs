/*
 * Shows two ETHPagePanels side by side and feeds each one entry of a JArray kept in Tag. The
 * constructor seeds that array with two default entries, Fill hands them to the panels and renders
 * them, and Check asks the panels in order.
 */
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700
{
    public partial class ETHGroupPanel : UserControl
    {
        public ETHGroupPanel()
        {
            InitializeComponent();

            // One entry per panel; Name runs "ETH0", "ETH1" from the loop index.
            JArray jarray = new JArray();
            //目前支持2路ETH
            for (int index = 0; index < 2; index++)
            {
                JToken jToken = new JObject();
                jToken["Name"] = "ETH" + index.ToString();
                jToken["IPAddress"] = "192.168.0." + index.ToString();
                jToken["SubnetMask"] = "255.255.255.255";
                jToken["Gateway"] = "192.168.0.1";
                jToken["MACAddress"] = "255.255.255.255";
                jarray.Add(jToken);
            }

            Tag = jarray;
        }

        public bool Check()
        {
            bool result = true;

            // The second panel is checked only if the first passes, so at most one panel reports
            // per call.
            result = ethPagePanel1.Check();

            if (result)
            {
                result = ethPagePanel2.Check();
            }

            return result;
        }

        public void Fill()
        {
            JArray jarray = Tag as JArray;

            if (jarray != null && jarray.Count > 0)
            {
                ethPagePanel1.Tag = jarray[0];
                ethPagePanel1.RenderUI();

                // With a one-entry array only the first panel is filled; the second keeps its
                // earlier Tag and display.
                if (jarray.Count > 1)
                {
                    ethPagePanel2.Tag = jarray[1];
                    ethPagePanel2.RenderUI();
                }
            }
        }
    }
}
