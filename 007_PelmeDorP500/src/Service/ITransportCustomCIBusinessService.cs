/*
 * Business contract with one method, UpdateCI, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
	public interface ITransportCustomCIBusinessService
	{
        /// <summary>
        /// 修改容器
        /// </summary>
        /// <param name="param"></param>
        void UpdateCI(JToken param);

	}
}
