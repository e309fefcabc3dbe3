/*
 * Produces the remote IO position numbers as strings, from a start number and a count that the
 * constructor fixes at 1 and 15.
 */
using System;
using System.Collections.Generic;

using NLog;

using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Service.Impl
{
    /// <summary>
    /// 远程IO位号配置
    /// </summary>
    [AppService(Name = "ModBusPositionConfigService", Type = typeof(IModBusPositionConfigService))]
    public class ModBusPositionConfigServiceImpl : IModBusPositionConfigService
    {

        //起始位号
        private int __StartIndex = 0;

        //可以配置远程IO的数量
        private int __Count = 0;

        /// <summary>
        /// MODBUS远程IO位号
        /// </summary>
        /// <returns></returns>
        public JArray GetPositionList()
        {
            JArray retValue = null;

            //组装数据
            List<string> indexList = new List<string>();
            // Yields __Count consecutive numbers starting at __StartIndex, so a start of 1 and a
            // count of 15 give "1" through "15". A count of 0 would give an empty array.
            for (int i = 0; i < __Count; i++)
            {
                int index = __StartIndex + i;
                string strIndex = index.ToString();

                indexList.Add(strIndex);

            }

            retValue = JArray.FromObject(indexList);

            return retValue;

        }

        public ModBusPositionConfigServiceImpl()
        {
            //位号就是  1-15
            __StartIndex = 1;
            __Count = 15;

        }


    }
}
