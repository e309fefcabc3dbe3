/*
 * Fetches one CPU Ethernet port by the CPU id held in its parent_id, adding the CPU's pn_name
 * through a join. The SQL is built as text, run by SqlRunner.Query and converted with
 * Convert.ToList, and only the first row is returned.
 */
using Mimevan.Tools;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using PelmeDor.Common.Entity;
using System.Text;
using System.Collections.Generic;

namespace PelmeDor.Common.Dao.Impl {
    /// <summary>
    /// ＣＰＵＥＴＨポートービュー・ＳＱＬ　ＭＡＰＰＥＲのインプリメンテーション
    /// </summary>
    [AppRepository(Name = "ProfiNetCPUETHPortViewMapper", Type = typeof(IProfiNetCPUETHPortViewMapper))]
    public class ProfiNetCPUETHPortViewMapperImpl : BaseDao, IProfiNetCPUETHPortViewMapper {
        /// <summary>
        /// 親ＩＤでポートを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>ポートを格納したエンティティ</returns>
        public ProfiNetCPUETHPortViewEntity SelectPortByParentId(string param) {
            ProfiNetCPUETHPortViewEntity ret = null;

            StringBuilder sql = new StringBuilder("SELECT e.id AS Id, ");
            sql.Append("e.parent_id AS ParentId, ");
            sql.Append("e.sync_net_card_addr AS SyncNetCardAddr, ");
            sql.Append("e.ip_address AS IPAddress, ");
            sql.Append("e.sub_net_mask AS SubNetMask, ");
            sql.Append("e.gateway AS Gateway, ");
            sql.Append("c.pn_name AS PNName ");
            sql.Append("FROM profinet_cpu_eth_ports e ");
            sql.Append("LEFT JOIN profinet_cpus c ON c.id = e.parent_id ");
            sql.Append("WHERE e.parent_id = '");
            // Single quotes are doubled to keep the id inside the literal, so a'b becomes 'a''b'.
            // A null id appends nothing.
            sql.Append(param?.Replace("'", "''"));
            sql.Append("'");

            List<ProfiNetCPUETHPortViewEntity> es = Convert.ToList<ProfiNetCPUETHPortViewEntity>(SqlRunner.Query(sql.ToString()));
            // With no ORDER BY, the database decides which of several ports comes first. No rows
            // gives null.
            if (es != null && es.Count > 0) {
                ret = es[0];
            }

            return ret;
        }
    }
}
