/*
 * Updates the IP address and subnet mask of slave Ethernet ports in profinet_slave_eth_ports,
 * either one row by id or all rows under a parent_id. Both values are escaped and always quoted,
 * with no NULL branch, so an empty argument stores an empty string. The CPU Ethernet port mapper
 * behaves differently: it writes NULL for empty values. Callers moving data between the two tables
 * should expect that difference.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetSlaveETHPortMapper", Type = typeof(IProfiNetSlaveETHPortMapper))]
    public class ProfiNetSlaveETHPortMapperImpl : BaseDao, IProfiNetSlaveETHPortMapper
    {
        /// <summary>
        /// Writes both columns together. The IP-only methods below leave sub_net_mask untouched.
        /// </summary>
        public int UpdatePort(string portId, string ipAddress, string subNetMask)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_slave_eth_ports SET ip_address = '");
            _sqlBuilder.Append(SqlText.Escape(ipAddress));
            _sqlBuilder.Append("', sub_net_mask = '");
            _sqlBuilder.Append(SqlText.Escape(subNetMask));
            _sqlBuilder.Append("' WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(portId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Uses the same SET clause as UpdatePort but matches on parent_id. Every port of that
        /// parent receives the same address and mask.
        /// </summary>
        public int UpdatePortByParentId(string parentId, string ipAddress, string subNetMask)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_slave_eth_ports SET ip_address = '");
            _sqlBuilder.Append(SqlText.Escape(ipAddress));
            _sqlBuilder.Append("', sub_net_mask = '");
            _sqlBuilder.Append(SqlText.Escape(subNetMask));
            _sqlBuilder.Append("' WHERE parent_id = '");
            _sqlBuilder.Append(SqlText.Escape(parentId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Changes only ip_address for the one port with this id.
        /// </summary>
        public int UpdateIPAddress(string portId, string ipAddress)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_slave_eth_ports SET ip_address = '");
            _sqlBuilder.Append(SqlText.Escape(ipAddress));
            _sqlBuilder.Append("' WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(portId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Parent-scoped IP update. If the parent has several ports, all of them end up with the
        /// same ip_address value.
        /// </summary>
        public int UpdateIPAddressByParentId(string parentId, string ipAddress)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_slave_eth_ports SET ip_address = '");
            _sqlBuilder.Append(SqlText.Escape(ipAddress));
            _sqlBuilder.Append("' WHERE parent_id = '");
            _sqlBuilder.Append(SqlText.Escape(parentId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
