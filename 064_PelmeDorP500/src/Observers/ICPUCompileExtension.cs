using SYRITIALib;

namespace PelmeDor.P500.Observers
{
    /// <summary>
    /// The CPU's compile step (CPUCompileExtension), handed to the host by the P500 controller's ITCD.
    /// </summary>
    public interface ICPUCompileExtension : ISyritiaCompileExtension
    {
    }
}
