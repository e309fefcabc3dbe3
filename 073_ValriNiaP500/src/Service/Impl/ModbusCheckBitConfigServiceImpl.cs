/*
 * Keeps the three parity options None, Odd and Even, built once in the constructor. Each request
 * gets them in that order as a fresh JSON array of strings.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Names = new string[] { "ModbusCheckBitConfigService" }, Types = new Type[] { typeof(IModbusCheckBitConfigService) })]
    public class ModbusCheckBitConfigServiceImpl : IModbusCheckBitConfigService
    {

        private List<string> CheckBitList;

        public JArray GetCheckBitList()
        {
            return JArray.FromObject(this.CheckBitList);
        }


        public ModbusCheckBitConfigServiceImpl()
        {
            InitCheckBitList();
        }


        private void InitCheckBitList()
        {
            this.CheckBitList = new List<string>();

            // The order here is the order clients receive, and the names are plain text rather
            // than enum values.
            this.CheckBitList.AddRange(new string[] {
                "None",
                "Odd",
                "Even",
            });
        }


    }
}
