/*
 * Keeps the serial data-bit choices 5 through 8 as strings, created in the constructor, and
 * returns a newly built JSON array of them on every call.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Names = new string[] { "ModbusDataBitConfigService" }, Types = new Type[] { typeof(IModbusDataBitConfigService) })]
    public class ModbusDataBitConfigServiceImpl : IModbusDataBitConfigService
    {

        private List<string> DataBitList;

        public JArray GetDataBitList()
        {
            return JArray.FromObject(this.DataBitList);
        }


        public ModbusDataBitConfigServiceImpl()
        {
            InitDataBitList();
        }


        private void InitDataBitList()
        {
            this.DataBitList = new List<string>();

            // Listed in ascending order, so a caller reading the array gets exactly these four
            // entries.
            this.DataBitList.AddRange(new string[] {
                "5",
                "6",
                "7",
                "8"
            });
        }


    }
}
