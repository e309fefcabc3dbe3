/*
 * Reads hardware modules from profinet_modules, either all children of one parent or one by id,
 * each with its position of category ProfiNetPhysicalSlot. Both methods share one SELECT text that
 * differs only in the WHERE column. Each runs it through SqlRunner.Query and converts the rows
 * with Convert.ToList, and SelectModule keeps the first row or returns null.
 */
using Mimevan.Tools;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;
using System.Text;
using System.Collections.Generic;

namespace PelmeDor.Common.Dao.Impl {
    /// <summary>
    /// ＰｒｏｆｉＮｅｔーモジュールービュー・ＳＱＬ　ＭＡＰＰＥＲのインプリメンテーション
    /// </summary>
    [AppRepository(Name = "ProfiNetModuleViewMapper", Type = typeof(IProfiNetModuleViewMapper))]
    public class ProfiNetModuleViewMapperImpl : BaseDao, IProfiNetModuleViewMapper {
        /// <summary>
        /// モジュールリストを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>モジュールリストを格納したエンティティ</returns>
        public List<ProfiNetModuleViewEntity> SelectModuleList(string param) {
            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.t_gsd_id AS TGSDId, ");
            sql.Append("m.gsd_id AS GSDId, ");
            sql.Append("m.name AS Name, ");
            sql.Append("m.is_fixed AS IsFixed, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("m.order_number AS OrderNumber, ");
            sql.Append("m.description AS Description ");
            sql.Append("FROM profinet_modules m ");
            // The join needs parent_id, category and data_id all to match. A module without such a
            // position row stays in the result with null PositionId and PositionName.
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = m.parent_id AND p.category = '");
            sql.Append("ProfiNetPhysicalSlot");
            sql.Append("' AND p.data_id = m.id ");
            sql.Append(" WHERE m.parent_id = '");
            sql.Append(param?.Replace("'", "''"));
            // Rows follow the position's order_number, not the module's. Modules at positions
            // ordered 1 and 2 come back in that order whatever m.order_number holds. Unpositioned
            // modules have a null p.order_number and sort wherever the database puts nulls.
            sql.Append("' ORDER BY p.order_number");

            // No null check is made here, so the caller sees exactly what Convert.ToList returns.
            return Convert.ToList<ProfiNetModuleViewEntity>(SqlRunner.Query(sql.ToString()));
        }

        /// <summary>
        /// モジュールを取得
        /// </summary>
        /// <param name="param">ＩＤ</param>
        /// <returns>モジュールを格納したエンティティ</returns>
        public ProfiNetModuleViewEntity SelectModule(string param) {
            ProfiNetModuleViewEntity ret = null;

            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.t_gsd_id AS TGSDId, ");
            sql.Append("m.gsd_id AS GSDId, ");
            sql.Append("m.name AS Name, ");
            sql.Append("m.is_fixed AS IsFixed, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("m.order_number AS OrderNumber, ");
            sql.Append("m.description AS Description ");
            sql.Append("FROM profinet_modules m ");
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = m.parent_id AND p.category = '");
            sql.Append("ProfiNetPhysicalSlot");
            sql.Append("' AND p.data_id = m.id ");
            // The lookup by id keeps the ORDER BY, which only matters if a module joins more than
            // one position row.
            sql.Append(" WHERE m.id = '");
            sql.Append(param?.Replace("'", "''"));
            sql.Append("' ORDER BY p.order_number");

            List<ProfiNetModuleViewEntity> es = Convert.ToList<ProfiNetModuleViewEntity>(SqlRunner.Query(sql.ToString()));
            if (es != null && es.Count > 0) {
                ret = es[0];
            }

            return ret;
        }
    }
}
