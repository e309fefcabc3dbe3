/*
 * Writes the project's splitter distance with a parameterised UPDATE through the shared single
 * SQLite connection.
 */
using System.Data.SQLite;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Name = "ProjectMapper", Type = typeof(IProjectMapper))]
    public class ProjectMapperImpl : BaseDao, IProjectMapper
    {
        public int UpdateSplitterDistance(int param)
        {
            int result = 0;
            ((ISingleConnectionSqlSession)SqlSession).Invoke(connection =>
            {
                using (SQLiteCommand command = (SQLiteCommand)connection.CreateCommand())
                {
                    // There is no WHERE clause, so every row of project is updated; the table
                    // holds the project's one row.
                    command.CommandText = "UPDATE project SET splitter_distance = @SplitterDistance";
                    command.Parameters.AddWithValue("@SplitterDistance", param);
                    // ExecuteNonQuery gives the number of rows changed, so a result of 0 means the
                    // table had no row.
                    result = command.ExecuteNonQuery();
                }
            });
            return result;
        }
    }
}
