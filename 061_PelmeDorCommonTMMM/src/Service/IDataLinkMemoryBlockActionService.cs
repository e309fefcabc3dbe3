/*
 * Declares one delete operation taking a string and returning nothing.
 */
namespace PelmeDor.Common.TMMM.Service
{
	public interface IDataLinkMemoryBlockActionService
	{
		void DeleteBlock(string param);
	}
}
