/*
 * Declares one business method, AddCustomLOCByName, which takes only a JSON token and returns a
 * string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
	public interface IDataLinkCustomLOCDBusinessService
	{
        /// <summary>
        /// 根据设备名称在数据库新增设备
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string AddCustomLOCByName(JToken param );
	}
}
