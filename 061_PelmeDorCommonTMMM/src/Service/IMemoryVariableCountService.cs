/*
 * Has the same signature as the variable count business interface, as a separate type.
 */
namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryVariableCountService
	{
		int GetAbsoluteAddress(string param);
	}
}
