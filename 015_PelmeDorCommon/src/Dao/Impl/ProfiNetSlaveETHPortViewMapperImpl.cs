/*
 * Fetches a slave device's Ethernet port by the device id held in its parent_id, adding the
 * device's pn_name and the device's position. The SQL runs through SqlRunner.Query, and only the
 * first converted row is returned, or null.
 */
using Mimevan.Tools;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;
using System.Text;
using System.Collections.Generic;

namespace PelmeDor.Common.Dao.Impl {
    /// <summary>
    /// ＰｒｏｆｉＮｅｔースレーブＥＴＨポートービュー・ＳＱＬ　ＭＡＰＰＥＲのインプリメンテーション
    /// </summary>
    [AppRepository(Name = "ProfiNetSlaveETHPortViewMapper", Type = typeof(IProfiNetSlaveETHPortViewMapper))]
    public class ProfiNetSlaveETHPortViewMapperImpl : BaseDao, IProfiNetSlaveETHPortViewMapper {
        /// <summary>
        /// 親ＩＤでポートを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>ポートを格納したエンティティ</returns>
        public ProfiNetSlaveETHPortViewEntity SelectPortByParentId(string param) {
            ProfiNetSlaveETHPortViewEntity ret = null;

            StringBuilder sql = new StringBuilder("SELECT e.id AS Id, ");
            sql.Append("e.parent_id AS ParentId, ");
            sql.Append("e.ip_address AS IPAddress, ");
            sql.Append("e.sub_net_mask AS SubNetMask, ");
            sql.Append("d.pn_name AS PNName, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName ");
            sql.Append("FROM profinet_slave_eth_ports e ");
            sql.Append("LEFT JOIN profinet_slave_devices d ON d.id = e.parent_id ");
            // The position belongs to the device, not the port. It is looked up under the device's
            // parent with data_id equal to the device id and category ProfiNetSlaveDevice, as in
            // the slave device mapper.
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = d.parent_id AND p.category = 'ProfiNetSlaveDevice' AND p.data_id = d.id ");
            sql.Append("WHERE e.parent_id = '");
            sql.Append(param?.Replace("'", "''"));
            sql.Append("'");

            List<ProfiNetSlaveETHPortViewEntity> es = Convert.ToList<ProfiNetSlaveETHPortViewEntity>(SqlRunner.Query(sql.ToString()));
            // With no ORDER BY, the database picks which port comes first when a device has
            // several.
            if (es != null && es.Count > 0) {
                ret = es[0];
            }

            return ret;
        }
    }
}
