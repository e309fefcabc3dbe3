/*
 * Reads Modbus RTU devices as view entities: one by a string key, or all whose parent matches a
 * given id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    public interface IModbusRTUDeviceViewMapper
    {
        ModbusRTUDeviceViewEntity SelectDevice(string param);
        List<ModbusRTUDeviceViewEntity> SelectDeviceListByParentId(string param);
    }
}
