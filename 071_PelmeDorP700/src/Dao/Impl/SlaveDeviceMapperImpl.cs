/*
 * Changes rows of slave_devices through hand-built UPDATE statements passed to SqlRunner.Update:
 * one marks a device deleted and one sets its IP address. Values are quoted with embedded quotes
 * doubled.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// Slave设备映射器实现.
    /// </summary>
    [AppRepository(Names = new string[] {"SlaveDeviceMapper"}, Types = new Type[] { typeof(ISlaveDeviceMapper) })]
    public class SlaveDeviceMapperImpl : BaseDao, ISlaveDeviceMapper
    {
        public void DeleteDevice(string param)
        {
            // The row is kept with status 0; the queries in SlaveDeviceViewMapperImpl filter on
            // status = 1, so such a device drops out of their results.
            StringBuilder sb = new StringBuilder("UPDATE slave_devices SET status = 0 WHERE id = '");
            sb.Append((param ?? string.Empty).Replace("'", "''"));
            sb.Append("'");
            SqlRunner.Update(sb.ToString());
        }

        public void UpdateIPAddress(string deviceId, string ipAddress)
        {
            StringBuilder sb = new StringBuilder("UPDATE slave_devices SET ip_address = ");
            // A null or empty address becomes NULL.
            if (ipAddress != null && ipAddress.Length > 0) {
                sb.Append("'");
                sb.Append(ipAddress.Replace("'", "''"));
                sb.Append("'");
            } else {
                sb.Append("NULL");
            }
            sb.Append(" WHERE id = '");
            sb.Append((deviceId ?? string.Empty).Replace("'", "''"));
            sb.Append("'");
            SqlRunner.Update(sb.ToString());
        }
    }
}
