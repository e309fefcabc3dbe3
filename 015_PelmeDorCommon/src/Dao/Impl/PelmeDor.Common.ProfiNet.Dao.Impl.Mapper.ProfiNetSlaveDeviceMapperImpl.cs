/*
 * Updates a slave device row in profinet_slave_devices by id, writing name, pn_id, pn_name and
 * description as escaped, quoted text in one statement.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetSlaveDeviceMapper", Type = typeof(IProfiNetSlaveDeviceMapper))]
    public class ProfiNetSlaveDeviceMapperImpl : BaseDao, IProfiNetSlaveDeviceMapper
    {
        /// <summary>
        /// Every value is quoted with no NULL branch. A null desc makes Escape return null, which
        /// Append adds as nothing, so the column is stored as '' rather than NULL.
        /// </summary>
        public int UpdateDevice(string deviceId, string pnName, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_slave_devices SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', pn_id = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', pn_name = '");
            _sqlBuilder.Append(SqlText.Escape(pnName));
            _sqlBuilder.Append("', description = '");
            _sqlBuilder.Append(SqlText.Escape(desc));
            _sqlBuilder.Append("' WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(deviceId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
