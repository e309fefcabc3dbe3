/*
 * Updates rows of eth_ports, either one port by id or the active ports of a parent. The UPDATE
 * text uses escaped quoted literals, NULL for empty strings, and TRUE or FALSE for flags. Each
 * method returns the SqlRunner.Update result.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;
using System;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ETHPortMapper", Type = typeof(IETHPortMapper))]
    public class ETHPortMapperImpl : BaseDao, IETHPortMapper
    {
        /// <summary>
        /// Sets the address, active flag and description in one statement; an empty ipAddress or
        /// desc clears that column to NULL.
        /// </summary>
        public int UpdatePort(string portId, string ipAddress, bool active, string desc)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE eth_ports SET ip_Address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(ipAddress));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(", active = ");
            if (active)
            {
                sqlBuilder.Append("TRUE");
            }
            else
            {
                sqlBuilder.Append("FALSE");
            }
            sqlBuilder.Append(", description = ");
            if (string.IsNullOrEmpty(desc))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(desc));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(EscapeSql(portId));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        /// <summary>
        /// Changes only the address of one port and leaves the active flag and description as they
        /// are.
        /// </summary>
        public int UpdateIPAddress(string portId, string ipAddress)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE eth_ports SET ip_address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(ipAddress));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(EscapeSql(portId));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        /// <summary>
        /// enable is a different column from active, which UpdatePort sets.
        /// </summary>
        public int UpdateEnable(string portId, bool enable)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE eth_ports SET enable = ");
            if (enable)
            {
                sqlBuilder.Append("TRUE");
            }
            else
            {
                sqlBuilder.Append("FALSE");
            }
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(EscapeSql(portId));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        /// <summary>
        /// Changes every port under parentId whose active flag is TRUE, and inactive ports keep
        /// their address. For example, a parent with one active and one inactive port updates one
        /// row.
        /// </summary>
        public int UpdateIPAddressByParentId(string parentId, string ipAddress)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE eth_ports SET ip_address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(ipAddress));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(" WHERE parent_id = '");
            sqlBuilder.Append(EscapeSql(parentId));
            sqlBuilder.Append("' AND active = TRUE");
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        /// <summary>
        /// Doubles single quotes for embedding in a quoted literal; null passes through.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
