/*
 * Declares the start-index notice that MemoryVariableEventController forwards.
 */
namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryVariableEventService
	{
		void StartIndexChanged(string param);
	}
}
