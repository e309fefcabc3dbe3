/*
 * Keeps the stop bit choices "1" and "2", created once in the constructor, and returns them as a
 * new JSON array of strings on each request.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Names = new string[] { "ModbusStopBitConfigService" }, Types = new Type[] { typeof(IModbusStopBitConfigService) })]
    public class ModbusStopBitConfigServiceImpl : IModbusStopBitConfigService
    {

        private List<string> StopBitList;

        public JArray GetStopBitList()
        {
            // Building a new array per call keeps the stored list out of callers' reach.
            return JArray.FromObject(this.StopBitList);
        }


        public ModbusStopBitConfigServiceImpl()
        {
            InitStopBitList();
        }


        private void InitStopBitList()
        {
            this.StopBitList = new List<string>();

            this.StopBitList.AddRange(new string[] {
                "1",
                "2"
            });
        }


    }
}
