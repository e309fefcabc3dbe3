/*
 * Business contract with one method, UpdateLOC, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
	public interface ITransportCustomLOCBusinessService
	{
        /// <summary>
        /// 修改库位
        /// </summary>
        /// <param name="param"></param>
        void UpdateLOC(JToken param);
	}
}
