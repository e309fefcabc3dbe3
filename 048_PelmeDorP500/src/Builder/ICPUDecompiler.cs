/*
 * Contract with one operation, which turns the resource's CPU configuration into a device record.
 */
namespace PelmeDor.P500.Builder
{
    public interface ICPUDecompiler
	{
		void Decompile();
	}
}
