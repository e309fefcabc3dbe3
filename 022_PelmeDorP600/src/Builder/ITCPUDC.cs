/*
 * Declares a single parameterless operation that has no return value.
 */
namespace PelmeDor.P600.Builder
{
    public interface ITCPUDC
    {
        void Decompile();
    }
}
