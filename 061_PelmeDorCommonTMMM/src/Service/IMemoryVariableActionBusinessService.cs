/*
 * Declares variable append and insert, each returning a string, and a delete that returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryVariableActionBusinessService
	{
		string AppendVariable(JToken param);
		string InsertVariable(JToken param);
		
		void DeleteVariable(string param);
	}
}
