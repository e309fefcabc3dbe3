/*
 * Declares the used-size query that MemoryGroupViewController returns unchanged.
 */
namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryGroupViewService
	{
		int GetUsedSize(string param);
	}
}
