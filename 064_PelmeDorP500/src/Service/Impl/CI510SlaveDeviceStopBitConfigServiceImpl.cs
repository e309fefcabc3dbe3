/*
 * Supplies the stop-bit choices for CI510 slave devices from a fixed list built in the
 * constructor. The list holds "1", "1.5" and "2", all kept as strings.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Names = new[] { "CI510SlaveDeviceStopBitConfigService" }, Types = new[] { typeof(ICI510SlaveDeviceStopBitConfigService) })]
    public class CI510SlaveDeviceStopBitConfigServiceImpl : ICI510SlaveDeviceStopBitConfigService
    {
        #region 成员

        private List<string> StopBitList;

        #endregion

        #region 业务方法

        public JArray GetStopBitList()
        {
            // Builds a new JArray from the list on each call, so changes made to the result never
            // reach the stored list.
            return JArray.FromObject(StopBitList);
        }

        #endregion

        #region 构造函数

        public CI510SlaveDeviceStopBitConfigServiceImpl()
        {
            InitStopBitList();
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 初始化停止位列表
        /// </summary>
        private void InitStopBitList()
        {
            this.StopBitList = new List<string>();

            this.StopBitList.AddRange(new[] { "1", "1.5", "2" });
        }

        #endregion
    }
}
