/*
 * Declares three block event operations; only OutOfMemory returns a value, a bool.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface ITransportMemoryBlockEventService
	{
		void UpdateStartIndex(JToken param);

		void StartIndexChanged(string param);

		bool OutOfMemory(JToken param);
	}
}
