/*
 * Renames a system variable group with one text-built SQL UPDATE on system_variable_groups and
 * returns what SqlRunner.Update gives back.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "SystemVariableGroupObserverMapper", Type = typeof(ISystemVariableGroupObserverMapper))]
    public class SystemVariableGroupObserverMapperImpl : BaseDao, ISystemVariableGroupObserverMapper
    {
        public int UpdateName(string groupId, string name)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE system_variable_groups SET name = '");
            // Doubling single quotes keeps the value inside one SQL literal. A null name appends
            // nothing and stores an empty string.
            sqlBuilder.Append(name?.Replace("'", "''"));
            sqlBuilder.Append("' WHERE id = '");
            sqlBuilder.Append(groupId?.Replace("'", "''"));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }
    }
}
