/*
 * Declares one business method, AddLOC, whose input arrives as a JSON token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
	public interface IDataLinkCustomLOCCBusinessService
	{
        void AddLOC(JToken param);
	}
}
