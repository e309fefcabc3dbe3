/*
 * Serves the serial data bit choices as JSON objects with a Name and an OrderNumber. The list is
 * built in the constructor and exposed as a public field. The two getters return deep copies, so
 * callers cannot edit the stored entries through them, and a name that is not found yields null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "COMDataBitConfigService", Type = typeof(ICOMDataBitConfigService))]
    public class COMDataBitConfigServiceImpl : ICOMDataBitConfigService
    {

        /// <summary>
        /// Public and filled by the constructor; replacing or emptying it changes what both getters
        /// return.
        /// </summary>
        public List<JToken> DataBitList;


        public JArray GetDataBitList()
        {
            JArray dataBitList = new JArray();
            foreach (JToken dataBitJToken in DataBitList)
            {
                JToken cloneDataBitJToken = dataBitJToken.DeepClone();
                dataBitList.Add(cloneDataBitJToken);
            }
            return dataBitList;
        }

        /// <summary>
        /// For example, "7" returns {Name:"7", OrderNumber:1}; any other value, including null,
        /// returns null.
        /// </summary>
        public JToken GetDataBitByName(string param)
        {
            JToken dataBitJToken = null;
            foreach (JToken item in DataBitList)
            {
                string name = item.Value<string>("Name");
                if (name == param)
                {
                    dataBitJToken = item.DeepClone();
                    break;
                }
            }
            return dataBitJToken;
        }

        public COMDataBitConfigServiceImpl()
        {
            // 初始化数据位列表
            InitDataBitList();
        }

        /// <summary>
        /// 初始化数据位列表
        /// </summary>
        private void InitDataBitList()
        {
            // "8" comes first with OrderNumber 0, so a consumer that sorts by OrderNumber lists 8
            // data bits before 7.
            DataBitList = new List<JToken>();

            JToken dataBit1 = new JObject();
            dataBit1["Name"] = "8";
            dataBit1["OrderNumber"] = 0;
            DataBitList.Add(dataBit1);

            JToken dataBit2 = new JObject();
            dataBit2["Name"] = "7";
            dataBit2["OrderNumber"] = 1;
            DataBitList.Add(dataBit2);
        }
    }
}
