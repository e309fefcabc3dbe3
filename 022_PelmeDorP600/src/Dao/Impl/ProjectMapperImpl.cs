/*
 * Writes project-wide settings into the project table; neither UPDATE has a WHERE clause, so each
 * one applies to every row of that table.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ProjectMapper", Type = typeof(IProjectMapper))]
    public class ProjectMapperImpl : BaseDao, IProjectMapper
    {
        public int UpdateSplitterDistance(int param)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE project SET splitter_distance = ");
            // An int is appended as digits, so it needs no quoting or escaping; e.g. 250 gives
            // splitter_distance = 250.
            sqlBuilder.Append(param.ToString());
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        public int UpdateHardwareVersion(string param)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE project SET hardware_version = ");
            if (string.IsNullOrEmpty(param))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                // Quotes are doubled inline, the same escaping the other mappers use; a null or
                // empty version stores NULL.
                sqlBuilder.Append(param.Replace("'", "''"));
                sqlBuilder.Append("'");
            }
            return SqlRunner.Update(sqlBuilder.ToString());
        }
    }
}
