/*
 * Switches a single system variable's opc flag in system_variables with one text-built SQL UPDATE
 * run through the inherited SqlRunner.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    /// <summary>
    /// 系统变量映射器的实现类
    /// </summary>
    [AppRepository(Name = "SystemVariableMapper", Type = typeof(ISystemVariableMapper))]
    public class SystemVariableMapperImpl : BaseDao, ISystemVariableMapper
    {
        public int UpdateOPC(string variableId, bool opc)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE system_variables SET opc = ");
            // The bool becomes a bare TRUE or FALSE keyword, unquoted, matching the BOOLEAN column
            // type declared on the entity.
            if (opc) sqlBuilder.Append("TRUE");
            else sqlBuilder.Append("FALSE");
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(variableId?.Replace("'", "''"));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }
    }
}
