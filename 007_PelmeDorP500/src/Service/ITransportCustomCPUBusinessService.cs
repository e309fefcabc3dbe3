/*
 * Business contract with one method, UpdateCPU, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
	public interface ITransportCustomCPUBusinessService
	{
        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="param"></param>
        void UpdateCPU(JToken param);
	}
}
