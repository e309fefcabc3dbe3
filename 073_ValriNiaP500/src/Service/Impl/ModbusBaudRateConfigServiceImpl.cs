/*
 * Holds the fixed list of serial baud rates from 1200 to 115200, built once in the constructor,
 * and returns it as a JSON array of strings.
 */
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Names = new string[] { "ModbusBaudRateConfigService" })]
    public class ModbusBaudRateConfigServiceImpl : IModbusBaudRateConfigService
    {

        private List<string> BaudRateList;

        public JArray GetBaudRateList()
        {
            // A fresh JArray is built on each call, so callers cannot alter the stored list
            // through it.
            return JArray.FromObject(this.BaudRateList);
        }


        public ModbusBaudRateConfigServiceImpl()
        {
            InitBaudRateList();
        }


        private void InitBaudRateList()
        {
            this.BaudRateList = new List<string>();

            // Values are strings in ascending order: they double from 1200 up to 38400, then
            // continue with 57600 and 115200.
            this.BaudRateList.AddRange(new string[] {
                "1200",
                "2400",
                "4800",
                "9600",
                "19200",
                "38400",
                "57600",
                "115200"
            });
        }


    }
}
