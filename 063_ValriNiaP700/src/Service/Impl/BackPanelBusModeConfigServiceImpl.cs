/*
 * Holds a fixed in-memory list of two back-panel bus modes and serves it to callers that resolve
 * the service through its AppService registration. The constructor builds the list once. Each
 * entry carries OrderNumber, Name and Value. GetBusModeList hands out the stored array itself.
 * GetBusModeByValue scans that array for an exact Value match and returns a new object with the
 * same three keys.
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
    /// 通信总线配置服务实现类
    /// </summary>
    [AppService(Names = new string[] { "BackPanelBusModeConfigService" }, Types = new Type[] { typeof(IBackPanelBusModeConfigService) })]
    public class BackPanelBusModeConfigServiceImpl : IBackPanelBusModeConfigService
    {
        //###################### 模拟参数列表数据 ######################
        private JArray BusModeJArray;
        //###################### 模拟参数列表数据 ######################

        /// <summary>
        /// 获取支持的通信总线模式
        /// </summary>
        public JArray GetBusModeList()
        {
            // Returns the stored array rather than a copy, so any change a caller makes to it is
            // seen by later calls to GetBusModeByValue.
            return BusModeJArray;
        }

        /// <summary>
        /// 获取支持的通信总线模式
        /// </summary>
        public JToken GetBusModeByValue(string param)
        {
            JToken curJToken = null;
            // The constructor has already built the array, so it is never null here. The first
            // entry whose Value equals param by ordinal comparison wins. For example, "TRUBUS_CAN"
            // yields OrderNumber 1 and Name "CAN", while a null or unknown param leaves the result
            // null.
            foreach (JToken jToken in BusModeJArray)
            {
                string curValue = jToken.Value<string>("Value");
                if (param == curValue)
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
        public BackPanelBusModeConfigServiceImpl()
        {
            InitBusModeList();
        }


        /// <summary>
        /// 模拟背板通信模式数据
        /// </summary>
        private void InitBusModeList()
        {
            // OrderNumber follows insertion order: 0 for the 485 entry and 1 for the CAN entry.
            BusModeJArray = new JArray();
            JToken curJToken = new JObject();
            curJToken["OrderNumber"] = 0;
            curJToken["Name"] = "485";
            curJToken["Value"] = "TRUBUS_485";
            BusModeJArray.Add(curJToken);
            JToken curJToken1 = new JObject();
            curJToken1["OrderNumber"] = 1;
            curJToken1["Name"] = "CAN";
            curJToken1["Value"] = "TRUBUS_CAN";
            BusModeJArray.Add(curJToken1);
        }

    }


}
