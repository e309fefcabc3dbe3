using SYRITIALib;

namespace PelmeDor.P600.Observers
{
    /// <summary>
    /// CPU编译扩展: the extension a P600 CPU hands the host for its compile (CPUCompileExtension).
    /// </summary>
    public interface ICPUCompileExtension : ISyritiaCompileExtension
    {
    }
}
