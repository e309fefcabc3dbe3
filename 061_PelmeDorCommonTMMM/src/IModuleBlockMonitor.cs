/*
 * Declares one Moved callback that takes a single string.
 */
namespace PelmeDor.Common.TMMM
{
	public interface IModuleBlockMonitor
	{
		void Moved(string param);
	}
}
