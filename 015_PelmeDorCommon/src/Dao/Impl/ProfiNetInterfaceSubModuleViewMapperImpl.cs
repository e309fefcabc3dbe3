/*
 * Reads interface submodules from profinet_interface_sub_modules, either all children of one
 * parent or a single one by id, each with its slot position. Both methods build the same SELECT,
 * differing only in the WHERE column, pass it to SqlRunner.Query and convert the rows with
 * Convert.ToList. The position comes from position_resources rows of category ProfiNetSubSlot
 * matched on both parent_id and data_id. A submodule with no such row still appears, with null
 * PositionId and PositionName.
 */
using Mimevan.Tools;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;
using System.Text;
using System.Collections.Generic;

namespace PelmeDor.Common.Dao.Impl {
    /// <summary>
    /// ＰｒｏｆｉＮｅｔ－インターフェイスサブモジュールービュー・ＳＱＬ　ＭＡＰＰＥＲのインプリメンテーション
    /// </summary>
    [AppRepository(Name = "ProfiNetInterfaceSubModuleViewMapper", Type = typeof(IProfiNetInterfaceSubModuleViewMapper))]
    public class ProfiNetInterfaceSubModuleViewMapperImpl : BaseDao, IProfiNetInterfaceSubModuleViewMapper {
        /// <summary>
        /// モジュールリストを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>モジュールリストを格納したエンティティ</returns>
        public List<ProfiNetInterfaceSubModuleViewEntity> SelectModuleList(string param) {
            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.t_gsd_id AS TGSDId, ");
            sql.Append("m.gsd_id AS GSDId, ");
            sql.Append("m.name AS Name, ");
            sql.Append("m.send_clock AS SendClock, ");
            sql.Append("m.update_time_mode AS UpdateTimeMode, ");
            sql.Append("m.update_time_value AS UpdateTimeValue, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("m.order_number AS OrderNumber, ");
            sql.Append("m.description AS Description ");
            sql.Append("FROM profinet_interface_sub_modules m ");
            // The category test sits in the ON clause, not the WHERE. It narrows which position
            // rows join without dropping submodules that have none.
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = m.parent_id AND p.category = '");
            sql.Append("ProfiNetSubSlot");
            sql.Append("' AND p.data_id = m.id ");
            sql.Append(" WHERE m.parent_id = '");
            sql.Append(param?.Replace("'", "''"));
            // Unlike the other module lists, rows are ordered by the submodule's own order_number,
            // not the position's.
            sql.Append("' ORDER BY m.order_number");

            // The converted list is returned with no null check or substitution.
            return Convert.ToList<ProfiNetInterfaceSubModuleViewEntity>(SqlRunner.Query(sql.ToString()));
        }

        /// <summary>
        /// モジュールを取得
        /// </summary>
        /// <param name="param">ＩＤ</param>
        /// <returns>モジュールを格納したエンティティ</returns>
        public ProfiNetInterfaceSubModuleViewEntity SelectModule(string param) {
            ProfiNetInterfaceSubModuleViewEntity ret = null;

            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.t_gsd_id AS TGSDId, ");
            sql.Append("m.gsd_id AS GSDId, ");
            sql.Append("m.name AS Name, ");
            sql.Append("m.send_clock AS SendClock, ");
            sql.Append("m.update_time_mode AS UpdateTimeMode, ");
            sql.Append("m.update_time_value AS UpdateTimeValue, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("m.order_number AS OrderNumber, ");
            sql.Append("m.description AS Description ");
            sql.Append("FROM profinet_interface_sub_modules m ");
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = m.parent_id AND p.category = '");
            sql.Append("ProfiNetSubSlot");
            sql.Append("' AND p.data_id = m.id ");
            // This is the same query keyed on m.id. Quotes in the id are doubled as in
            // SelectModuleList, and a null id leaves an empty literal.
            sql.Append(" WHERE m.id = '");
            sql.Append(param?.Replace("'", "''"));
            sql.Append("' ORDER BY m.order_number");

            List<ProfiNetInterfaceSubModuleViewEntity> es = Convert.ToList<ProfiNetInterfaceSubModuleViewEntity>(SqlRunner.Query(sql.ToString()));
            // The first row is taken. Several position rows for one submodule would give several
            // rows, and no rows gives null.
            if (es != null && es.Count > 0) {
                ret = es[0];
            }

            return ret;
        }
    }
}
