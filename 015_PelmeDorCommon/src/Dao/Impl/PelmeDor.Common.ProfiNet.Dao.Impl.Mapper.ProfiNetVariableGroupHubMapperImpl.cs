/*
 * Updates the name and description of variable group hubs in profinet_variable_group_hubs, either
 * one row by id or all rows sharing a parent_id. The name is always stored as a quoted string,
 * while a null or empty description is stored as NULL. For example, name Main with desc "" gives
 * SET name = 'Main', description = NULL.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetVariableGroupHubMapper", Type = typeof(IProfiNetVariableGroupHubMapper))]
    public class ProfiNetVariableGroupHubMapperImpl : BaseDao, IProfiNetVariableGroupHubMapper
    {
        /// <summary>
        /// Single-row form, matched by escaped id.
        /// </summary>
        public int UpdateHub(string hubId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_variable_group_hubs SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            if (string.IsNullOrEmpty(desc))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(desc));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(hubId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Parent-scoped form. Every hub under parentId receives the same name and description, so
        /// use it only when that sharing is wanted.
        /// </summary>
        public int UpdateHubByParentId(string parentId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_variable_group_hubs SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            if (string.IsNullOrEmpty(desc))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(desc));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(" WHERE parent_id = '");
            _sqlBuilder.Append(SqlText.Escape(parentId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
