/*
 * Contract for releasing resources through a single Dispose call.
 */
namespace System
{
	public interface IDisposable
	{
		void Dispose();
	}
}
