/*
 * Sets the timeout of one slave_com_protocols row, chosen by id, through a hand-built UPDATE
 * passed to SqlRunner.Update.
 */
using System;
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// 通讯协议映射器实现类.
    /// </summary>
    [AppRepository(Names = new string[] {"SlaveCOMProtocolMapper"}, Types = new Type[] { typeof(ISlaveCOMProtocolMapper) })]
    public class SlaveCOMProtocolMapperImpl : BaseDao, ISlaveCOMProtocolMapper
    {
        public void UpdateTimeout(string protocolId, string timeout)
        {
            // The timeout is always written as quoted text, and a null timeout becomes an empty
            // string rather than NULL, unlike the IP setters in the other mappers.
            StringBuilder sb = new StringBuilder("UPDATE slave_com_protocols SET timeout = '");
            sb.Append((timeout ?? string.Empty).Replace("'", "''"));
            sb.Append("' WHERE id = '");
            sb.Append((protocolId ?? string.Empty).Replace("'", "''"));
            sb.Append("'");
            SqlRunner.Update(sb.ToString());
        }
    }
}
