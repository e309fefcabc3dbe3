/*
 * Updates rows of the cpus table. One method sets the name, the OPC UA flag and the description;
 * the other sets only the IP address. Both build the SQL text, escape quotes with SqlText.Escape
 * and return what SqlRunner.Update returns.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Name = "CPUMapper", Type = typeof(ICPUMapper))]
    public class CPUMapperImpl : BaseDao, ICPUMapper
    {

        public int UpdateCPU(string cpuId, string name, bool opcUAEnable, string description)
        {

            // The name is always quoted, so a null name is stored as an empty string rather than
            // NULL.
            StringBuilder builder = new StringBuilder("UPDATE cpus SET name = '");
            builder.Append(SqlText.Escape(name));
            builder.Append("', opc_ua_enable = ");
            if (opcUAEnable)
            {

                builder.Append("TRUE");

            }
            else
            {

                builder.Append("FALSE");

            }

            builder.Append(", description = ");
            // Here, and for the IP address below, null or empty input becomes NULL, which clears
            // the column.
            if (description != null && description.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(description));
                builder.Append("'");

            }
            else
            {

                builder.Append("NULL");

            }

            // Only the row whose id equals cpuId is touched.
            builder.Append(" WHERE id = '");
            builder.Append(SqlText.Escape(cpuId));
            builder.Append("'");

            return SqlRunner.Update(builder.ToString());

        }

        public int UpdateIPAddress(string cpuId, string ipAddress)
        {

            StringBuilder builder = new StringBuilder("UPDATE cpus SET ip_address = ");
            if (ipAddress != null && ipAddress.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(ipAddress));
                builder.Append("'");

            }
            else
            {

                builder.Append("NULL");

            }

            builder.Append(" WHERE id = '");
            builder.Append(SqlText.Escape(cpuId));
            builder.Append("'");

            return SqlRunner.Update(builder.ToString());

        }

    }
}
