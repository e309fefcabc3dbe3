/*
 * Sets a submodule hub's name and description in profinet_sub_module_hubs, matched by id.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetSubModuleHubMapper", Type = typeof(IProfiNetSubModuleHubMapper))]
    public class ProfiNetSubModuleHubMapperImpl : BaseDao, IProfiNetSubModuleHubMapper
    {
        /// <summary>
        /// name is always quoted, so an empty name is stored as ''. description is nullable: a null
        /// or empty desc gives description = NULL.
        /// </summary>
        public int UpdateHub(string hubId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_sub_module_hubs SET name = '");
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
    }
}
