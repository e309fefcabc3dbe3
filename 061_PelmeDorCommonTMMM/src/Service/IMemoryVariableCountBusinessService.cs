/*
 * Declares one absolute-address query for variables, returning an int.
 */
namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryVariableCountBusinessService
	{
		int GetAbsoluteAddress(string param);
	}
}
