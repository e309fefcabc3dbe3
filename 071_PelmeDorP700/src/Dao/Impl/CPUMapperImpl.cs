/*
 * Changes rows of the cpus table by building UPDATE text and passing it to SqlRunner.Update, with
 * every value wrapped in single quotes after any quote it holds is doubled, so a'b is sent as
 * 'a''b'.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// CPU映射器实现.
    /// </summary>
    [AppRepository(Names = new string[] {"CPUMapper"}, Types = new Type[] { typeof(ICPUMapper) })]
    public class CPUMapperImpl : BaseDao, ICPUMapper
    {
        public void DeleteCPU(string param)
        {
            // The delete is a soft one: the row stays and only its status drops to 0.
            StringBuilder sb = new StringBuilder("UPDATE cpus SET status = 0 WHERE id = '");
            sb.Append((param ?? string.Empty).Replace("'", "''"));
            sb.Append("'");
            SqlRunner.Update(sb.ToString());
        }

        public void UpdateIPAddress(string deviceId, string ipAddress) 
        {
            StringBuilder sb = new StringBuilder("UPDATE cpus SET ip_address = ");
            // A null or empty address clears the column to NULL rather than storing an empty
            // string.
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
