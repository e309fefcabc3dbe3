/*
 * Declares one absolute-address query returning an int for a string.
 */
namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryGroupCountBusinessService
	{
		int GetAbsoluteAddress(string param);
	}
}
