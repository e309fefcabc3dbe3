/*
 * Has the same single signature as the group count business interface, as a separate type.
 */
namespace PelmeDor.Common.TMMM.Service
{
	public interface IMemoryGroupCountService
	{
		int GetAbsoluteAddress(string param);
	}
}
