/*
 * Updates the ip_address and enable columns of eth_protocols rows chosen by id, building each
 * UPDATE by hand and passing it to SqlRunner.Update, whose result is dropped. Quotes inside values
 * are doubled before the values are wrapped in single quotes.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// ETH地址映射器实现类.
    /// </summary>
    [AppRepository(Names = new string[] {"ETHProtocolMapper"}, Types = new Type[] { typeof(IETHProtocolMapper) })]
    public class ETHProtocolMapperImpl : BaseDao, IETHProtocolMapper
    {
        public void UpdateIPAddress(string protocolId, string ipAddress)
        {
            StringBuilder sb = new StringBuilder("UPDATE eth_protocols SET ip_address = ");
            // A null or empty address is stored as NULL, not as an empty string.
            if (ipAddress != null && ipAddress.Length > 0) {
                sb.Append("'");
                sb.Append(ipAddress.Replace("'", "''"));
                sb.Append("'");
            } else {
                sb.Append("NULL");
            }
            sb.Append(" WHERE id = '");
            sb.Append((protocolId ?? string.Empty).Replace("'", "''"));
            sb.Append("'");
            SqlRunner.Update(sb.ToString());
        }

        // Sets both columns in one statement, so the address and the flag change together; with
        // ("x", null, false) it sends SET ip_address = NULL, enable = FALSE WHERE id = 'x'.
        public void UpdateIPAddressAndEnable(string protocolId, string ipAddress, bool enableStatus)
        {
            StringBuilder sb = new StringBuilder("UPDATE eth_protocols SET ip_address = ");
            if (ipAddress != null && ipAddress.Length > 0) {
                sb.Append("'");
                sb.Append(ipAddress.Replace("'", "''"));
                sb.Append("'");
            } else {
                sb.Append("NULL");
            }
            sb.Append(", enable = ");
            if (enableStatus) {
                sb.Append("TRUE");
            } else {
                sb.Append("FALSE");
            }
            sb.Append(" WHERE id = '");
            sb.Append((protocolId ?? string.Empty).Replace("'", "''"));
            sb.Append("'");
            SqlRunner.Update(sb.ToString());
        }
    }
}
