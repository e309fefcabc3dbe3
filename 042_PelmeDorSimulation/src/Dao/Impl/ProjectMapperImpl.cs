/*
 * Writes a new splitter distance into the project table through the inherited SqlRunner and
 * returns the count that SqlRunner.Update reports.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Simulation.Dao.Impl {
    /// <summary>
    /// 项目数据层实现
    /// </summary>
    [AppRepositoryAttribute(Name = "ProjectMapper", Type = typeof(IProjectMapper))]
    public class ProjectMapperImpl : BaseDao, IProjectMapper {

        /// <summary>
        /// 更新分隔条距离
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public int UpdateSplitterDistance(int param) {
            // The statement has no WHERE clause, so every row in project gets the value. The int
            // is appended as plain digits, so 250 gives "UPDATE project SET splitter_distance =
            // 250".
            StringBuilder sqlBd = new StringBuilder("UPDATE project SET splitter_distance = ");
            sqlBd.Append(param.ToString());
            return SqlRunner.Update(sqlBd.ToString());
        }
    }
}
