/*
 * Reads slave devices from profinet_slave_devices, either every device under one parent or one by
 * id. Each row adds the name of the GSD file the device references, the IP address and subnet mask
 * of its Ethernet port, and its position of category ProfiNetSlaveDevice. Both methods issue the
 * same joined SELECT with a different WHERE, run it through SqlRunner.Query and convert the rows
 * with Convert.ToList.
 */
using Mimevan.Tools;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;
using System.Text;
using System.Collections.Generic;

namespace PelmeDor.Common.Dao.Impl {
    /// <summary>
    /// ＰｒｏｆｉＮｅｔースレーブデバイスービュー・ＳＱＬ　ＭＡＰＰＥＲのインプリメンテーション
    /// </summary>
    [AppRepository(Name = "ProfiNetSlaveDeviceViewMapper", Type = typeof(IProfiNetSlaveDeviceViewMapper))]
    public class ProfiNetSlaveDeviceViewMapperImpl : BaseDao, IProfiNetSlaveDeviceViewMapper {
        /// <summary>
        /// デバイスリストを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>デバイスリストを格納したエンティティ</returns>
        public List<ProfiNetSlaveDeviceViewEntity> SelectDeviceList(string param) {
            StringBuilder sql = new StringBuilder("SELECT d.id AS Id, ");
            sql.Append("d.parent_id AS ParentId, ");
            sql.Append("d.file_id AS FileId, ");
            sql.Append("f.name AS FileName, ");
            sql.Append("d.gsd_id AS GSDId, ");
            sql.Append("d.t_gsd_id AS TGSDId, ");
            sql.Append("d.name AS Name, ");
            sql.Append("d.pn_id AS PNId, ");
            sql.Append("d.pn_name AS PNName, ");
            sql.Append("e.ip_address AS IPAddress, ");
            sql.Append("e.sub_net_mask AS SubNetMask, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("d.description AS Description ");
            sql.Append("FROM profinet_slave_devices d ");
            // All three joins are LEFT JOINs, so a device with no GSD file row, no port or no
            // position still appears, with those fields null.
            sql.Append("LEFT JOIN gsd_files f ON f.id = d.file_id ");
            // A device with several rows in profinet_slave_eth_ports appears once per port, and
            // each copy carries a different address.
            sql.Append("LEFT JOIN profinet_slave_eth_ports e ON e.parent_id = d.id ");
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = d.parent_id AND p.category = '");
            sql.Append("ProfiNetSlaveDevice");
            sql.Append("' AND p.data_id = d.id ");
            sql.Append("WHERE d.parent_id = '");
            sql.Append(param?.Replace("'", "''"));
            // Devices are ordered by their position's order_number, and devices without a position
            // have a null sort key.
            sql.Append("' ORDER BY p.order_number");

            List<ProfiNetSlaveDeviceViewEntity> es = Convert.ToList<ProfiNetSlaveDeviceViewEntity>(SqlRunner.Query(sql.ToString()));
            // Unlike the other list methods, this one returns null for a null or empty conversion
            // result. Callers must check for null rather than for an empty list.
            if (es != null && es.Count > 0) {
                return es;
            }

            return null;
        }

        /// <summary>
        /// デバイスを取得
        /// </summary>
        /// <param name="param">ＩＤ</param>
        /// <returns>デバイスを格納したエンティティ</returns>
        public ProfiNetSlaveDeviceViewEntity SelectDevice(string param) {
            ProfiNetSlaveDeviceViewEntity ret = null;

            StringBuilder sql = new StringBuilder("SELECT d.id AS Id, ");
            sql.Append("d.parent_id AS ParentId, ");
            sql.Append("d.file_id AS FileId, ");
            sql.Append("f.name AS FileName, ");
            sql.Append("d.gsd_id AS GSDId, ");
            sql.Append("d.t_gsd_id AS TGSDId, ");
            sql.Append("d.name AS Name, ");
            sql.Append("d.pn_id AS PNId, ");
            sql.Append("d.pn_name AS PNName, ");
            sql.Append("e.ip_address AS IPAddress, ");
            sql.Append("e.sub_net_mask AS SubNetMask, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("d.description AS Description ");
            sql.Append("FROM profinet_slave_devices d ");
            sql.Append("LEFT JOIN gsd_files f ON f.id = d.file_id ");
            sql.Append("LEFT JOIN profinet_slave_eth_ports e ON e.parent_id = d.id ");
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = d.parent_id AND p.category = '");
            sql.Append("ProfiNetSlaveDevice");
            sql.Append("' AND p.data_id = d.id ");
            // The lookup is keyed on the device id. Quotes are doubled, and a null id leaves an
            // empty literal.
            sql.Append("WHERE d.id = '");
            sql.Append(param?.Replace("'", "''"));
            // There is no ORDER BY here, so if several ports match, the database decides which row
            // comes first.
            sql.Append("'");

            List<ProfiNetSlaveDeviceViewEntity> es = Convert.ToList<ProfiNetSlaveDeviceViewEntity>(SqlRunner.Query(sql.ToString()));
            // The first row is returned, or null when nothing matches.
            if (es != null && es.Count > 0) {
                ret = es[0];
            }

            return ret;
        }
    }
}
