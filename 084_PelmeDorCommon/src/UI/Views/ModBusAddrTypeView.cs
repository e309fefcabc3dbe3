/*
 * One read/write type entry with a sort number, a display name and an internal value. ToString
 * returns Name, so list controls that show items directly display the name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.UI.Views
{
    public class ModBusAddrTypeView
    {
        /// <summary>
        /// 读写类型排序号
        /// </summary>
        public int OrderNumber { get; set; }
        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 内部值
        /// </summary>
        public string Value { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
