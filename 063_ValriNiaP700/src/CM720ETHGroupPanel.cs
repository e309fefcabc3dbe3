// ETH组件窗体。

using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace ValriNia.P700
{
    /// <summary>
    /// ETH页面组件.
    /// </summary>
    public partial class CM720ETHGroupPanel : UserControl
    {

        /// <summary>
        /// 构造函数，创建新对象。
        /// </summary>
        public CM720ETHGroupPanel()
        {
            InitializeComponent();


            // 当前控件默认两个ETH，建JArray，为默认类。
            JArray ja = new JArray();

            for (int i = 0; i < 2; i++)
            {
                JToken ethJToken = new JObject();
                ethJToken["Name"] = "ETH" +i ;
                ethJToken["IPAddress"] = "192.168.0." + i;
                ethJToken["SubnetMask"] = "255.255.255.255";
                ethJToken["Gateway"] = "192.168.0.1";
                ethJToken["MACAddress"] = "255.255.255.255";
                ja.Add(ethJToken);
            }
            // This default array stays in Tag until a caller replaces it. The configuration form
            // assigns the device's ETHList here before it calls Fill.
            this.Tag = ja;
        }


        /// <summary>
        /// 检查窗体中的参数并将检验通过的数据是写入到Tag.
        /// </summary>
        public Boolean Check()
        {
            bool bResult = true;

            // The result depends only on the single page panel, which also writes the edited
            // values into its token.
            bResult = ethPagePanel1.Check();

            return bResult;
        }

        /// <summary>
        /// 填充控件的内容。
        /// </summary>
        public void Fill()
        {
            // Only the first entry is shown. With an empty array, or a Tag that is not a JArray,
            // the page keeps its current contents.
            if (this.Tag is JArray jArr && jArr.Count > 0)
            {
                ethPagePanel1.Tag = jArr[0];
                ethPagePanel1.Fill();
            }
        }
    }
}
