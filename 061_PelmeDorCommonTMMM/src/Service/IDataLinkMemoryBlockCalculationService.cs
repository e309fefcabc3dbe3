/*
 * Declares Expand, which reports its outcome as a bool, and Reduce, which returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface IDataLinkMemoryBlockCalculationService
	{
		bool Expand(JToken param);
		void Reduce(string param);
	}
}
