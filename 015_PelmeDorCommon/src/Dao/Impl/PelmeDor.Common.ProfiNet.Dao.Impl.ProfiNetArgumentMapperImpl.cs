/*
 * Stores an argument's value in profinet_arguments by id. It writes SQL NULL when the value is
 * null or empty, and an escaped, quoted string otherwise.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetArgumentMapper", Type = typeof(IProfiNetArgumentMapper))]
    public class ProfiNetArgumentMapperImpl : BaseDao, IProfiNetArgumentMapper
    {
        public int UpdateValue(string argId, string value)
        {
            // value is always written as text, so a numeric value such as 5 is stored as '5'. An
            // empty string cannot be kept and is stored as NULL instead.
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_arguments SET value = ");
            if (string.IsNullOrEmpty(value))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(value));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(argId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
