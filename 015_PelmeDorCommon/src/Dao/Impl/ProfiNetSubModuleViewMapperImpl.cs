/*
 * Reads submodules from profinet_sub_modules, either all children of one parent or one by id, with
 * their virtual and fixed flags and their position of category ProfiNetPhysicalSubSlot. Both
 * methods build the same SELECT apart from the WHERE column, run it through SqlRunner.Query and
 * convert the rows with Convert.ToList. The single lookup keeps the first row or returns null.
 */
using Mimevan.Tools;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;
using System.Text;
using System.Collections.Generic;

namespace PelmeDor.Common.Dao.Impl {
    /// <summary>
    /// ＰｒｏｆｉＮｅｔーＳＵＢモジュールービュー・ＳＱＬ　ＭＡＰＰＥＲのインプリメンテーション
    /// </summary>
    [AppRepository(Name = "ProfiNetSubModuleViewMapper", Type = typeof(IProfiNetSubModuleViewMapper))]
    public class ProfiNetSubModuleViewMapperImpl : BaseDao, IProfiNetSubModuleViewMapper {
        /// <summary>
        /// モジュールリストを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>モジュールリストを格納したエンティティ</returns>
        public List<ProfiNetSubModuleViewEntity> SelectModuleList(string param) {
            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.t_gsd_id AS TGSDId, ");
            sql.Append("m.gsd_id AS GSDId, ");
            sql.Append("m.name AS Name, ");
            sql.Append("m.is_virtual AS IsVirtual, ");
            sql.Append("m.is_fixed AS IsFixed, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("m.order_number AS OrderNumber, ");
            sql.Append("m.description AS Description ");
            sql.Append("FROM profinet_sub_modules m ");
            // Position rows must match parent_id, category and data_id. The LEFT JOIN keeps
            // submodules that have none, with null PositionId and PositionName.
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = m.parent_id AND p.category = '");
            sql.Append("ProfiNetPhysicalSubSlot");
            sql.Append("' AND p.data_id = m.id ");
            sql.Append(" WHERE m.parent_id = '");
            // Quotes are doubled so the parent id stays one literal, e.g. s'1 becomes 's''1'. A
            // null id appends nothing.
            sql.Append(param?.Replace("'", "''"));
            // Rows are sorted by the position's order_number rather than m.order_number, so
            // submodules without a position have a null sort key.
            sql.Append("' ORDER BY p.order_number");

            // The list is returned without a null check.
            return Convert.ToList<ProfiNetSubModuleViewEntity>(SqlRunner.Query(sql.ToString()));
        }

        /// <summary>
        /// モジュールを取得
        /// </summary>
        /// <param name="param">ＩＤ</param>
        /// <returns>モジュールを格納したエンティティ</returns>
        public ProfiNetSubModuleViewEntity SelectModule(string param) {
            ProfiNetSubModuleViewEntity ret = null;

            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.t_gsd_id AS TGSDId, ");
            sql.Append("m.gsd_id AS GSDId, ");
            sql.Append("m.name AS Name, ");
            sql.Append("m.is_virtual AS IsVirtual, ");
            sql.Append("m.is_fixed AS IsFixed, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("m.order_number AS OrderNumber, ");
            sql.Append("m.description AS Description ");
            sql.Append("FROM profinet_sub_modules m ");
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = m.parent_id AND p.category = '");
            sql.Append("ProfiNetPhysicalSubSlot");
            sql.Append("' AND p.data_id = m.id ");
            sql.Append(" WHERE m.id = '");
            sql.Append(param?.Replace("'", "''"));
            sql.Append("' ORDER BY p.order_number");

            List<ProfiNetSubModuleViewEntity> es = Convert.ToList<ProfiNetSubModuleViewEntity>(SqlRunner.Query(sql.ToString()));
            // Only the first row is used. The ORDER BY carried over from the list query affects
            // only a submodule joined to several positions.
            if (es != null && es.Count > 0) {
                ret = es[0];
            }

            return ret;
        }
    }
}
