/*
 * Updates a system variable group's name and description in system_variable_groups with one SQL
 * UPDATE built as text. The inherited SqlRunner runs it and returns its result.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "SystemVariableGroupMapper", Type = typeof(ISystemVariableGroupMapper))]
    public class SystemVariableGroupMapperImpl : BaseDao, ISystemVariableGroupMapper
    {
        public int UpdateGroup(string groupId, string name, string desc)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE system_variable_groups SET name = '");
            // Each value has its single quotes doubled, so a'b is written as 'a''b'. A null value
            // appends nothing, so the column is set to '' and the WHERE clause matches id ''.
            sqlBuilder.Append(name?.Replace("'", "''"));
            sqlBuilder.Append("', description = '");
            sqlBuilder.Append(desc?.Replace("'", "''"));
            sqlBuilder.Append("' WHERE id = '");
            sqlBuilder.Append(groupId?.Replace("'", "''"));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }
    }
}
