/*
 * Contract for the step that builds a CPU entry from resource XML.
 */
namespace PelmeDor.P700.Builder
{
    public interface ICPUDecompiler
    {
        void Decompile();
    }
}
