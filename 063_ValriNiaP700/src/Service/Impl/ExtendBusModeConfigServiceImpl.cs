/*
 * Keeps a fixed in-memory list of two extension bus modes, TCP and CAN, built once by the
 * constructor. Each entry has OrderNumber, Name and Value. GetBusModeList returns the stored array
 * directly. GetBusModeByValue scans it for the first exact Value match and returns a new object
 * carrying the same three keys.
 */
using System;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;
using ValriNia.P700.Service.Impl;
using ICSharpCode.SharpZipLib.Core;

namespace ValriNia.P700.Service.Impl
{
    /// <summary>
    /// 通信总线配置服务
    /// </summary>
    [AppService(Names = new string[] { "ExtendBusModeConfigService" }, Types = new Type[] { typeof(IExtendBusModeConfigService) })]
    public class ExtendBusModeConfigServiceImpl : IExtendBusModeConfigService
    {
        //###################### 模拟参数列表数据 ######################
        private JArray BusModeJArray;
        //###################### 模拟参数列表数据 ######################

        /// <summary>
        /// 获取支持的通信总线模式
        /// </summary>
        public JArray GetBusModeList()
        {
            // The caller receives the stored array itself, so changes made to it affect later
            // calls to GetBusModeByValue.
            return BusModeJArray;
        }

        /// <summary>
        /// 获取支持的通信总线模式
        /// </summary>
        public JToken GetBusModeByValue(string param)
        {
            JToken curJToken = null;
            // The constructor always builds the array first, so it is not null here. Matching uses
            // ordinal Value equality: "TRUBUS_TCP" gives OrderNumber 0 and Name "TCP", while an
            // unknown or null param returns null.
            foreach (JToken jToken in BusModeJArray)
            {
                string curValue = jToken.Value<string>("Value");
                if(param == curValue)
                {
                    curJToken = new JObject();
                    curJToken["OrderNumber"] = jToken["OrderNumber"];
                    curJToken["Name"] = jToken["Name"];
                    curJToken["Value"] = jToken["Value"];
                    break;
                }
            }
            return curJToken;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExtendBusModeConfigServiceImpl()
        {
            InitBusModeList();
        }

        /// <summary>
        /// 模拟扩展通信模式数据
        /// </summary>
        private void InitBusModeList()
        {
            // OrderNumber follows insertion order: 0 for TCP and 1 for CAN.
            BusModeJArray = new JArray();
            JToken curJToken = new JObject();
            curJToken["OrderNumber"] = 0;
            curJToken["Name"] = "TCP";
            curJToken["Value"] = "TRUBUS_TCP";
            BusModeJArray.Add(curJToken);
            JToken curJToken1 = new JObject();
            curJToken1["OrderNumber"] = 1;
            curJToken1["Name"] = "CAN";
            curJToken1["Value"] = "TRUBUS_CAN";
            BusModeJArray.Add(curJToken1);
        }

    }


}
