/*
 * Declares the five block operations that MemoryBlockActionController forwards; the three taking
 * JSON return a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface ITransportMemoryBlockActionService
	{
		string CreateBlock(JToken param);

		string AppendBlock(JToken param);

		string InsertBlock(JToken param);

		void DeleteBlock(string param);

		void ClearBlock(string param);
	}
}
