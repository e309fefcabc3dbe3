/*
 * Supplies the selectable serial ports as a JSON array of Name and Id pairs. The pairs come from a
 * dictionary that the constructor fills with two RS485 ports. The display label is the dictionary
 * key and the port ID is the value, which is why the key becomes Name and the value becomes Id.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using NLog;

using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Name = "ModbusCOMPortConfigService", Type = typeof(IModbusCOMPortConfigService))]
    public class ModbusCOMPortConfigServiceImpl : IModbusCOMPortConfigService
    {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 端口列表
        /// </summary>
        private Dictionary<string, string> PortList = new Dictionary<string, string>();

        public JArray GetPortList()
        {


            JArray data = new JArray();
            // Each call builds new objects, so the stored dictionary cannot be changed through the
            // result. The output order follows dictionary enumeration.
            foreach(KeyValuePair<string,string> kv in this.PortList)
            {
                JToken info = new JObject();
                info["Name"] = kv.Key;
                info["Id"] = kv.Value;

                data.Add(info);
            }

            return data;
        }

        public ModbusCOMPortConfigServiceImpl()
        {

            InitPortList();
                   
        }

        /// <summary>
        /// 初始化端口列表
        /// </summary>
        private void InitPortList()
        {
            // Keys must be unique, because Dictionary.Add throws on a repeated label such as
            // adding COM0(RS485) twice.
            PortList.Add("COM0(RS485)","COM0");
            PortList.Add("COM1(RS485)","COM1");
        }

    }
}
