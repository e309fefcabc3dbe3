/*
 * Declares a Moved callback taking a data id and an int address.
 */
namespace PelmeDor.Common.TMMM
{
	public interface IMemoryVariableMonitor
	{
		void Moved(string dataId, int address);
	}
}
