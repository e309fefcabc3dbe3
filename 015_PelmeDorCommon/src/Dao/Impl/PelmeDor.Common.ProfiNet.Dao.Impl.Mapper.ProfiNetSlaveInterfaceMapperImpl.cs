/*
 * Updates pn_id, name and description of slave interfaces in profinet_slave_interfaces, either a
 * single row by id or every row with a given parent_id. Values are escaped and quoted with no NULL
 * branch, so null or empty arguments are stored as empty strings.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetSlaveInterfaceMapper", Type = typeof(IProfiNetSlaveInterfaceMapper))]
    public class ProfiNetSlaveInterfaceMapperImpl : BaseDao, IProfiNetSlaveInterfaceMapper
    {
        /// <summary>
        /// The arguments come as name then pnId, but the SET clause writes pn_id first. Column
        /// order inside SET does not change the result.
        /// </summary>
        public int UpdateInterface(string interfaceId, string name, string pnId, string description)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_slave_interfaces SET pn_id = '");
            _sqlBuilder.Append(SqlText.Escape(pnId));
            _sqlBuilder.Append("', name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = '");
            _sqlBuilder.Append(SqlText.Escape(description));
            _sqlBuilder.Append("' WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(interfaceId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Shares its SET clause with UpdateInterface, so edits to one should be mirrored in the
        /// other. Only the WHERE column differs, and it may change many rows.
        /// </summary>
        public int UpdateInterfaceByParentId(string parentId, string name, string pnId, string description)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_slave_interfaces SET pn_id = '");
            _sqlBuilder.Append(SqlText.Escape(pnId));
            _sqlBuilder.Append("', name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = '");
            _sqlBuilder.Append(SqlText.Escape(description));
            _sqlBuilder.Append("' WHERE parent_id = '");
            _sqlBuilder.Append(SqlText.Escape(parentId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
