/*
 * Fetches one CPU by id together with its Ethernet port's address settings, joined on the port's
 * parent_id. The query runs through SqlRunner.Query and is converted by Convert.ToList, and the
 * first row is returned, or null when there is none.
 */
using Mimevan.Tools;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;
using System.Text;
using System.Collections.Generic;

namespace PelmeDor.Common.Dao.Impl {
    /// <summary>
    /// ＣＰＵービュー・ＳＱＬ　ＭＡＰＰＥＲのインプリメンテーション
    /// </summary>
    [AppRepository(Name = "ProfiNetCPUViewMapper", Type = typeof(IProfiNetCPUViewMapper))]
    public class ProfiNetCPUViewMapperImpl : BaseDao, IProfiNetCPUViewMapper {
        /// <summary>
        /// ＣＰＵを取得
        /// </summary>
        /// <param name="param">ＣＰＵのＩＤ</param>
        /// <returns>ＣＰＵを格納したエンティティ</returns>
        public ProfiNetCPUViewEntity SelectCPU(string param) {
            ProfiNetCPUViewEntity ret = null;

            StringBuilder sql = new StringBuilder("SELECT c.id AS Id, ");
            sql.Append("c.device_type AS DeviceType, ");
            sql.Append("c.pn_name AS PNName, ");
            sql.Append("e.sync_net_card_addr AS SyncNetCardAddr, ");
            sql.Append("e.ip_address AS IPAddress, ");
            sql.Append("e.sub_net_mask AS SubNetMask, ");
            sql.Append("e.gateway AS Gateway ");
            sql.Append("FROM profinet_cpus c ");
            // A CPU with several ports yields one row per port, and only the first is kept. A CPU
            // with no port still comes back, with null address fields.
            sql.Append("LEFT JOIN profinet_cpu_eth_ports e ON e.parent_id = c.id ");
            // A null or empty id drops the WHERE clause entirely, so the first row over all CPUs
            // is returned.
            if (!string.IsNullOrEmpty(param)) {
                sql.Append("WHERE c.id = '");
                sql.Append(param.Replace("'", "''"));
                sql.Append("'");
            }

            List<ProfiNetCPUViewEntity> es = Convert.ToList<ProfiNetCPUViewEntity>(SqlRunner.Query(sql.ToString()));
            if (es != null && es.Count > 0) {
                ret = es[0];
            }

            return ret;
        }
    }
}
