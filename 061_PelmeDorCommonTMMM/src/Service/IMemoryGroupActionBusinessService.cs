/*
 * Declares group create, append, clear and delete; create and append return a string, the others
 * nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryGroupActionBusinessService
	{
		string CreateGroup(JToken param);
		string AppendGroup(JToken param);
		void ClearGroup(string param);
		void DeleteGroup(string param);
	}
}
