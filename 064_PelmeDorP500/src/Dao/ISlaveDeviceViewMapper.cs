/*
 * Read-only contract returning SlaveDeviceViewEntity values, either as a list or singly.
 */
using System.Collections.Generic;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    public interface ISlaveDeviceViewMapper
    {
        List<SlaveDeviceViewEntity> SelectDeviceList(string param);
        /// <summary>
        /// Returns a single entity for the given string key.
        /// </summary>
        SlaveDeviceViewEntity SelectDevice(string param);
    }
}
