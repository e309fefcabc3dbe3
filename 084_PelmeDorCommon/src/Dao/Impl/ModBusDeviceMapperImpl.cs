/*
 * Marks a ModBus device as deleted by setting its status to 0 rather than removing the row. The
 * device list query in ModBusPLCDeviceViewMapperImpl returns only status 1, so such devices drop
 * out of it.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl {

    [AppRepository(
        Names = new string[] {
            "ModBusDeviceMapper"
        },
        Types = new Type[] {
            typeof(IModBusDeviceMapper)
        })]
    public class ModBusDeviceMapperImpl : BaseDao, IModBusDeviceMapper {

        #region Methods

        public void DeleteDevice(string param) {

            var sql = new StringBuilder("UPDATE modbus_devices SET status = 0 WHERE id = '");
            sql.Append(param == null ? null : param.Replace("'", "''"));
            sql.Append("'");

            this.SqlRunner.Update(sql.ToString());
        }

        #endregion
    }
}
