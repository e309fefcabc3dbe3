/*
 * Declares the same four group operations as the business interface, as a distinct type; neither
 * interface inherits the other.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryGroupActionService
	{
		string CreateGroup(JToken param);
		string AppendGroup(JToken param);
		void ClearGroup(string param);
		void DeleteGroup(string param);
	}
}
