/*
 * Writes CPU Ethernet port settings into profinet_cpu_eth_ports by building UPDATE statements as
 * text and passing each one to SqlRunner.Update. Each kind of change comes in two forms. One form
 * matches a single row by id, and the other matches every row whose parent_id equals the given
 * value. String values go through SqlText.Escape and are wrapped in single quotes, but a null or
 * empty string is written as SQL NULL instead of an empty literal. The class keeps no fields, so
 * calls share no state and need no order.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetCPUETHPortMapper", Type = typeof(IProfiNetCPUETHPortMapper))]
    public class ProfiNetCPUETHPortMapperImpl : BaseDao, IProfiNetCPUETHPortMapper
    {
        /// <summary>
        /// Sets all four columns of one port in one statement. A caller that wants to keep an
        /// existing value must pass it back in, because an empty argument clears the column to NULL
        /// instead of leaving it alone.
        /// </summary>
        public int UpdatePort(string portId, bool syncNetCardAddr, string ipAddress, string subNetMask, string gateway)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_cpu_eth_ports ");
            _sqlBuilder.Append("SET  sync_net_card_addr = ");
            // The bool becomes a bare TRUE or FALSE keyword, not a quoted string.
            if (syncNetCardAddr)
            {
                _sqlBuilder.Append("TRUE");
            }
            else
            {
                _sqlBuilder.Append("FALSE");
            }
            _sqlBuilder.Append(", ip_address = ");
            // IsNullOrEmpty treats null and "" the same way. For example, ipAddress "" yields
            // ip_address = NULL, while any other value is escaped and quoted.
            if (string.IsNullOrEmpty(ipAddress))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(ipAddress));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(", sub_net_mask = ");
            if (string.IsNullOrEmpty(subNetMask))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(subNetMask));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(", gateway = ");
            if (string.IsNullOrEmpty(gateway))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(gateway));
                _sqlBuilder.Append("'");
            }
            // The id also goes into a quoted literal, so it is compared as text. Escaping keeps a
            // quote inside the id from ending the literal early.
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(portId));
            _sqlBuilder.Append("'");
            // Returns to the caller whatever SqlRunner.Update gives back for the finished
            // statement.
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Builds the same SET clause as UpdatePort, so a change to how one column is handled must
        /// be made in both methods. Only the WHERE clause differs, and here it can touch many ports
        /// that share a parent.
        /// </summary>
        public int UpdatePortByParentId(string parentId, bool syncNetCardAddr, string ipAddress, string subNetMask, string gateway)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_cpu_eth_ports ");
            _sqlBuilder.Append("SET  sync_net_card_addr = ");
            if (syncNetCardAddr)
            {
                _sqlBuilder.Append("TRUE");
            }
            else
            {
                _sqlBuilder.Append("FALSE");
            }
            _sqlBuilder.Append(", ip_address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(ipAddress));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(", sub_net_mask = ");
            if (string.IsNullOrEmpty(subNetMask))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(subNetMask));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(", gateway = ");
            if (string.IsNullOrEmpty(gateway))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(gateway));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(" WHERE parent_id = '");
            _sqlBuilder.Append(SqlText.Escape(parentId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Changes only ip_address for one id and leaves sync_net_card_addr, sub_net_mask and
        /// gateway as they are. A null or empty value again writes NULL.
        /// </summary>
        public int UpdateIPAddress(string portId, string ipAddress)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_cpu_eth_ports ");
            _sqlBuilder.Append("SET ip_address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(ipAddress));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(portId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Parent-scoped form of UpdateIPAddress, applied to every port row with the given
        /// parent_id.
        /// </summary>
        public int UpdateIPAddressByParentId(string parentId, string ipAddress)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_cpu_eth_ports ");
            _sqlBuilder.Append("SET ip_address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(ipAddress));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(" WHERE parent_id = '");
            _sqlBuilder.Append(SqlText.Escape(parentId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
