/*
 * Sets the timeout column of one slave_com_protocols row as a quoted, escaped string. The count
 * from SqlRunner.Update is discarded, so callers get no feedback on how many rows changed.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Names = new string[] { "SlaveCOMProtocolMapper" }, Types = new System.Type[] { typeof(ISlaveCOMProtocolMapper) })]
    public class SlaveCOMProtocolMapperImpl : BaseDao, ISlaveCOMProtocolMapper
    {
        public void UpdateTimeout(string protocolId, string timeout)
        {

            StringBuilder builder = new StringBuilder("UPDATE slave_com_protocols SET timeout = '");

            builder.Append(SqlText.Escape(timeout));
            builder.Append("' WHERE id = '");
            builder.Append(SqlText.Escape(protocolId));
            builder.Append("'");

            SqlRunner.Update(builder.ToString());

        }
    }
}
