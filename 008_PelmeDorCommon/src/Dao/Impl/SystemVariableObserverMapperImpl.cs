/*
 * Writes a system variable's opc flag and description in one SQL UPDATE on system_variables, keyed
 * by its id, and returns the SqlRunner result.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    /// <summary>
    /// 系统变量观察者映射器的实现类
    /// </summary>
    [AppRepository(Name = "SystemVariableObserverMapper", Type = typeof(ISystemVariableObserverMapper))]
    public class SystemVariableObserverMapperImpl : BaseDao, ISystemVariableObserverMapper
    {
        public int UpdateVariable(string variableId, bool opc, string desription)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE system_variables SET opc = ");
            if (opc) sqlBuilder.Append("TRUE");
            else sqlBuilder.Append("FALSE");
            sqlBuilder.Append(", description = ");
            // An empty or null description is stored as SQL NULL rather than ''. For example, ""
            // gives description = NULL, and "it's" gives description = 'it''s'. This differs from
            // the group mappers, which store '' for a null value.
            if (desription != null && desription.Length > 0)
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(desription.Replace("'", "''"));
                sqlBuilder.Append("'");
            }
            else sqlBuilder.Append("NULL");
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(variableId?.Replace("'", "''"));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }
    }
}
