using SYRITIALib;

namespace PelmeDor.P700.Observers
{
    /// <summary>
    /// CPU编译扩展: the extension a P700 CPU hands the host for its compile (CPUCompileExtension).
    /// </summary>
    public interface ICPUCompileExtension : ISyritiaCompileExtension
    {
    }
}
