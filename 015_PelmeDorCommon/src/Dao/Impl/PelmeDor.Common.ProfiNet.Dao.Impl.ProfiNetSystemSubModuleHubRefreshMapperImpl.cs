/*
 * Sets the name and description of a system submodule hub in profinet_system_sub_module_hubs by
 * id, in the same way as the other name-and-description mappers.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetSystemSubModuleHubRefreshMapper", Type = typeof(IProfiNetSystemSubModuleHubRefreshMapper))]
    public class ProfiNetSystemSubModuleHubRefreshMapperImpl : BaseDao, IProfiNetSystemSubModuleHubRefreshMapper
    {
        public int UpdateHub(string hubId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_system_sub_module_hubs SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            // A null or empty desc writes NULL; the name is always quoted, so an empty name
            // becomes ''.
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
    }
}
