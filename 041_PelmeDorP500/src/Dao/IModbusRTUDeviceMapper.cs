/*
 * Data-access contract for writing Modbus RTU device rows: one device's editable fields, or the
 * type of devices under a parent.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P500.Dao
{
    public interface IModbusRTUDeviceMapper
    {
        int UpdateDevice(string deviceId, string name, string slaveId, string timeout, string interval, string scanRate, bool changed, string description);
        int UpdateDeviceType(string parentId, string deviceType);
    }
}
