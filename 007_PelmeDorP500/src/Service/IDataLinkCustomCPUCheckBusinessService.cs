using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace PelmeDor.P500.Service
{
	/// <summary>
	/// Duplicate-name check for CPUs; the result reports whether the given name is already in use.
	/// </summary>
	public interface IDataLinkCustomCPUCheckBusinessService
	{
        /// <summary>
        /// CPU重名验证
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        bool CheckRepeat(string param );
	}
}
