/*
 * Sets a module's name and description in profinet_modules by id, building the UPDATE as text and
 * running each value through SqlText.Escape.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetModuleRefreshMapper", Type = typeof(IProfiNetModuleRefreshMapper))]
    public class ProfiNetModuleRefreshMapperImpl : BaseDao, IProfiNetModuleRefreshMapper
    {
        public int UpdateModule(string moduleId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_modules SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            // name has no NULL branch and is stored as '' when empty, whereas an empty description
            // becomes NULL.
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
            _sqlBuilder.Append(SqlText.Escape(moduleId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
