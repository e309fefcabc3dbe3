/*
 * Writes the splitter_distance column of the project table with a plain SQL UPDATE run through the
 * inherited SqlRunner; the same value is mapped by ProjectEntity.SplitterDistance.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.Linq;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.DataBase;
using PelmeDor.P700.Entity;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// 工程数据访问接口实现类
    /// </summary>
    [AppRepositoryAttribute(Name = "ProjectMapper", Type = typeof(IProjectMapper))]
    public class ProjectMapperImpl : BaseDao, IProjectMapper
    {
        #region IProjectMapper


        /// <summary>
        /// 更新分隔器距离
        /// </summary>
        /// <param name="param">分隔器距离</param>
        /// <returns>更新的行数</returns>
        public int UpdateSplitterDistance(int param)
        {
            StringBuilder sql = new StringBuilder("UPDATE project");
            sql.Append(" SET");
            sql.Append(" splitter_distance = ");
            // The int is formatted straight into the SQL text, and with no WHERE clause every row
            // of project receives it; the method returns whatever SqlRunner.Update returns.
            sql.Append(param.ToString());
            return this.SqlRunner.Update(sql.ToString());
        }
        #endregion
    }
}
