/*
 * Reads port submodules from profinet_port_sub_modules, either all children of a parent or one by
 * id, with their MAU type, transmission rate, monitor, autonegotiation, virtual and fixed flags.
 * Each method builds its SELECT as text, runs it with SqlRunner.Query and converts the rows with
 * Convert.ToList. SelectModuleList returns that list, while SelectModule returns its first element
 * or null.
 */
using Mimevan.Tools;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;
using System.Text;
using System.Collections.Generic;

namespace PelmeDor.Common.Dao.Impl {
    /// <summary>
    /// ＰｒｏｆｉＮｅｔ－ポートサブモジュールービュー・ＳＱＬ　ＭＡＰＰＥＲのインプリメンテーション
    /// </summary>
    [AppRepository(Name = "ProfiNetPortSubModuleViewMapper", Type = typeof(IProfiNetPortSubModuleViewMapper))]
    public class ProfiNetPortSubModuleViewMapperImpl : BaseDao, IProfiNetPortSubModuleViewMapper {
        /// <summary>
        /// モジュールリストを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>モジュールリストを格納したエンティティ</returns>
        public List<ProfiNetPortSubModuleViewEntity> SelectModuleList(string param) {
            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.t_gsd_id AS TGSDId, ");
            sql.Append("m.gsd_id AS GSDId, ");
            sql.Append("m.name AS Name, ");
            sql.Append("m.mau_type AS MAUType, ");
            sql.Append("m.transmission_rate AS TransmissionRate, ");
            sql.Append("m.monitor AS Monitor, ");
            sql.Append("m.enable_autonegotiation AS EnableAutonegotiation, ");
            sql.Append("m.is_virtual AS IsVirtual, ");
            sql.Append("m.is_fixed AS IsFixed, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("m.order_number AS OrderNumber, ");
            sql.Append("m.description AS Description ");
            sql.Append("FROM profinet_port_sub_modules m ");
            // The position category is ProfiNetSubSlot, the same one the interface submodule
            // mapper uses. The two kinds share position rows under a parent and are told apart
            // only by data_id matching the submodule's id.
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = m.parent_id AND p.category = '");
            sql.Append("ProfiNetSubSlot");
            sql.Append("' AND p.data_id = m.id ");
            sql.Append(" WHERE m.parent_id = '");
            // Single quotes in the parent id are doubled, so x'1 is sent as 'x''1'. A null id
            // appends nothing and leaves an empty literal.
            sql.Append(param?.Replace("'", "''"));
            // Ordering follows the position's order_number, so a port submodule with no position
            // row has a null sort key.
            sql.Append("' ORDER BY p.order_number");

            // No null check is made, so callers get whatever Convert.ToList returns for an empty
            // result.
            return Convert.ToList<ProfiNetPortSubModuleViewEntity>(SqlRunner.Query(sql.ToString()));
        }

        /// <summary>
        /// モジュールを取得
        /// </summary>
        /// <param name="param">ＩＤ</param>
        /// <returns>モジュールを格納したエンティティ</returns>
        public ProfiNetPortSubModuleViewEntity SelectModule(string param) {
            ProfiNetPortSubModuleViewEntity ret = null;

            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.t_gsd_id AS TGSDId, ");
            sql.Append("m.gsd_id AS GSDId, ");
            sql.Append("m.name AS Name, ");
            sql.Append("m.mau_type AS MAUType, ");
            sql.Append("m.transmission_rate AS TransmissionRate, ");
            sql.Append("m.monitor AS Monitor, ");
            sql.Append("m.enable_autonegotiation AS EnableAutonegotiation, ");
            sql.Append("m.is_virtual AS IsVirtual, ");
            sql.Append("m.is_fixed AS IsFixed, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("m.order_number AS OrderNumber, ");
            sql.Append("m.description AS Description ");
            sql.Append("FROM profinet_port_sub_modules m ");
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = m.parent_id AND p.category = '");
            sql.Append("ProfiNetSubSlot");
            sql.Append("' AND p.data_id = m.id ");
            // Here the lookup uses the submodule's own id instead of its parent's.
            sql.Append(" WHERE m.id = '");
            sql.Append(param?.Replace("'", "''"));
            sql.Append("' ORDER BY p.order_number");

            List<ProfiNetPortSubModuleViewEntity> es = Convert.ToList<ProfiNetPortSubModuleViewEntity>(SqlRunner.Query(sql.ToString()));
            // Only the first row is kept, and null is returned when none match.
            if (es != null && es.Count > 0) {
                ret = es[0];
            }

            return ret;
        }
    }
}
