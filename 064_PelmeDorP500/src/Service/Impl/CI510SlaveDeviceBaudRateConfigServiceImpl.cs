/*
 * Supplies the fixed list of serial baud rates offered for CI510 slave device configuration: the
 * constructor fills the list once, and GetBaudRateList hands it out as JSON.
 */
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Names = new[] { "CI510SlaveDeviceBaudRateConfigService" })]
    public class CI510SlaveDeviceBaudRateConfigServiceImpl : ICI510SlaveDeviceBaudRateConfigService
    {
        private List<string> BaudRateList;

        public JArray GetBaudRateList()
        {
            // Each call builds a new JArray from the list, so changes to the returned array leave
            // the stored list untouched.
            return JArray.FromObject(BaudRateList);
        }

        public CI510SlaveDeviceBaudRateConfigServiceImpl()
        {
            // 构建波特率列表
            InitBaudRateList();
        }

        private void InitBaudRateList()
        {
            BaudRateList = new List<string>();
            BaudRateList.AddRange(new string[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
        }
    }

}
