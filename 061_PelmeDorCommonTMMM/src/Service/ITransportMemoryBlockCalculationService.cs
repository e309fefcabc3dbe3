/*
 * Declares Recovery and Expand, both void, which MemoryBlockCalculationController forwards.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface ITransportMemoryBlockCalculationService
	{
		void Recovery(string param);

		void Expand(JToken param);
	}
}
