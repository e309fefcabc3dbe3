/*
 * Renames every row of profinet_variable_group_hubs whose parent_id matches, using one escaped,
 * quoted UPDATE and leaving description unchanged.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetVariableGroupHubObserverMapper", Type = typeof(IProfiNetVariableGroupHubObserverMapper))]
    public class ProfiNetVariableGroupHubObserverMapperImpl : BaseDao, IProfiNetVariableGroupHubObserverMapper
    {
        /// <summary>
        /// A null name becomes name = '', because Escape returns null and Append adds nothing.
        /// </summary>
        public int UpdateNameByParentId(string parentId, string name)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_variable_group_hubs SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("' WHERE parent_id = '");
            _sqlBuilder.Append(SqlText.Escape(parentId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
