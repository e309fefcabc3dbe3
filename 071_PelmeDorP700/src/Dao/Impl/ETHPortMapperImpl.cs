/*
 * Updates rows of the eth_ports table through SqlRunner.Update and returns its result to the
 * caller. Each method builds one UPDATE statement by hand: text values are quoted with embedded
 * quotes doubled, null or empty text becomes NULL, and a bool becomes TRUE or FALSE. Rows are
 * chosen by port id, except in UpdateIPAddressByParentId, which chooses every enabled port under
 * one parent.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// ETH端口映射器实现类.
    /// </summary>
    [AppRepository(Name = "ETHPortMapper", Type = typeof(IETHPortMapper))]
    public class ETHPortMapperImpl : BaseDao, IETHPortMapper
    {
        /// <summary>
        /// Writes the address, the enable flag and the description in one statement; for example
        /// UpdatePort("p1", "", true, "it's") sends UPDATE eth_ports SET ip_Address = NULL, enable
        /// = TRUE, description = 'it''s' WHERE id = 'p1'.
        /// </summary>
        public int UpdatePort(string portId, string ipAddress, bool enable, string desc)
        {
            StringBuilder sb = new StringBuilder("UPDATE eth_ports SET ip_Address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                sb.Append("NULL");
            } else
            {
                sb.Append("'");
                sb.Append(ipAddress.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(", enable = ");
            if (enable)
            {
                sb.Append("TRUE");
            } else
            {
                sb.Append("FALSE");
            }
            sb.Append(", description = ");
            if (string.IsNullOrEmpty(desc))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(desc.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(" WHERE id = '");
            sb.Append((portId ?? string.Empty).Replace("'", "''"));
            sb.Append("'"); 
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Touches only ip_address and leaves the enable flag and the description as they are.
        /// </summary>
        public int UpdateIPAddress(string portId, string ipAddress) 
        {
            StringBuilder sb = new StringBuilder("UPDATE eth_ports SET ip_address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(ipAddress.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(" WHERE id = '");
            sb.Append((portId ?? string.Empty).Replace("'", "''"));
            sb.Append("'"); 
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Changes only the enable flag; the stored address is kept whether the port is turned on
        /// or off.
        /// </summary>
        public int UpdateEnable(string portId, bool enable) 
        {
            StringBuilder sb = new StringBuilder("UPDATE eth_ports SET enable = ");
            if (enable) {
                sb.Append("TRUE");
            } else {
                sb.Append("FALSE");
            }
            sb.Append(" WHERE id = '");
            sb.Append((portId ?? string.Empty).Replace("'", "''"));
            sb.Append("'"); 
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Matches on parent_id, so one call can change several ports at once; ports whose enable
        /// is FALSE keep their old address.
        /// </summary>
        public int UpdateIPAddressByParentId(string parentId, string ipAddress) 
        {
            StringBuilder sb = new StringBuilder("UPDATE eth_ports SET ip_address = ");
            if (string.IsNullOrEmpty(ipAddress)) {
                sb.Append("NULL");
            } else {
                sb.Append("'");
                sb.Append(ipAddress.Replace("'", "''"));
                sb.Append("'");
            }
            sb.Append(" WHERE parent_id = '");
            sb.Append((parentId ?? string.Empty).Replace("'", "''"));
            sb.Append("'");
            sb.Append(" AND enable = TRUE");
            return SqlRunner.Update(sb.ToString());
        }
    }
}
