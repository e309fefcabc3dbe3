/*
 * Sets a submodule's name and description in profinet_sub_modules by id, escaping each value
 * before quoting it.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetSubModuleRefreshMapper", Type = typeof(IProfiNetSubModuleRefreshMapper))]
    public class ProfiNetSubModuleRefreshMapperImpl : BaseDao, IProfiNetSubModuleRefreshMapper
    {
        public int UpdateModule(string moduleId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_sub_modules SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            // A null or empty desc gives description = NULL. A non-empty one is escaped, so any
            // embedded single quotes are doubled.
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
            _sqlBuilder.Append(SqlText.Escape(moduleId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
