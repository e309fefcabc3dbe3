/*
 * Reads slave device view entities, returning a List for the list query and one entity for the
 * single query.
 */
using System.Collections.Generic;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET从站设备视图映射器
    /// </summary>
    public interface IProfiNetSlaveDeviceViewMapper
    {
        List<ProfiNetSlaveDeviceViewEntity> SelectDeviceList(string param);
        ProfiNetSlaveDeviceViewEntity SelectDevice(string param);
    }
}
