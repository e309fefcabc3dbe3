/*
 * Writes the MAU type, transmission rate, monitor flag and autonegotiation flag for one port IO
 * module.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET端口IO模块映射器
    /// </summary>
    public interface IProfiNetPortSubModuleMapper
    {
        int UpdateModule(string moduleId, string mauType, string transmissionRate, bool monitor, bool enableAutonegotiation);
    }
}
