/*
 * Declares the two integer counts that MemoryBlockCountController forwards unchanged.
 */
namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryBlockCountService
	{
		int GetAbsoluteAddress(string param);
		int GetTotalFreeSize(string param);
	}
}
