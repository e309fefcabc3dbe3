/*
 * Writes the send clock and the update time mode and value for one interface module.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET接口IO模块映射器
    /// </summary>
    public interface IProfiNetInterfaceSubModuleMapper
    {
        int UpdateModule(string moduleId, string sendClock, string updateTimeMode, string updateTimeValue);
    }
}
