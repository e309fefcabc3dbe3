/*
 * Data access contract that reads slave device view entities, either as a list or as a single
 * entity, for a string parameter.
 */
using System.Collections.Generic;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface ISlaveDeviceViewMapper
    {
        List<SlaveDeviceViewEntity> SelectDeviceList(string param);

        SlaveDeviceViewEntity SelectDevice(string param);
    }
}
