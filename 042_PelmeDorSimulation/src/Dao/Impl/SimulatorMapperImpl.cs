/*
 * Updates the name and description of one simulator row, matched by id. It builds the UPDATE text
 * from pieces, doubling single quotes in each value through EscapeSql before placing it inside
 * quoted literals, and hands the text to the inherited SqlRunner.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Simulation.Dao.Impl {
    /// <summary>
    /// 模拟器数据层实现
    /// </summary>
    [AppRepositoryAttribute(Name = "SimulatorMapper", Type = typeof(ISimulatorMapper))]
    public class SimulatorMapperImpl : BaseDao, ISimulatorMapper {


        /// <summary>
        /// 更新模拟器
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="desc"></param>
        /// <returns></returns>
        public int UpdateSimulator(string id, string name, string desc) {
            StringBuilder sqlBd = new StringBuilder("UPDATE simulator SET name = '");
            sqlBd.Append(EscapeSql(name));
            sqlBd.Append("', description = ");
            // An empty or null description is written as SQL NULL rather than as an empty string
            // literal.
            if (string.IsNullOrEmpty(desc)) {
                sqlBd.Append("NULL");
            } else {
                sqlBd.Append("'");
                sqlBd.Append(EscapeSql(desc));
                sqlBd.Append("'");
            }
            sqlBd.Append(" WHERE id = '");
            sqlBd.Append(EscapeSql(id));
            sqlBd.Append("'");
            return SqlRunner.Update(sqlBd.ToString());
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value) {
            // Doubling quotes keeps a value inside its literal, so O'Neil becomes O''Neil. A null
            // value passes through as null, and StringBuilder.Append adds nothing for it.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
