/*
 * Sets the name and description of an interface submodule in profinet_interface_sub_modules,
 * matched by id. The timing columns of the same table are written by
 * ProfiNetInterfaceSubModuleMapperImpl.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetInterfaceSubModuleRefreshMapper", Type = typeof(IProfiNetInterfaceSubModuleRefreshMapper))]
    public class ProfiNetInterfaceSubModuleRefreshMapperImpl : BaseDao, IProfiNetInterfaceSubModuleRefreshMapper
    {
        public int UpdateModule(string moduleId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_interface_sub_modules SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            // A null or empty desc stores NULL. Otherwise desc is escaped and quoted, so a
            // description of it's becomes 'it''s'.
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
