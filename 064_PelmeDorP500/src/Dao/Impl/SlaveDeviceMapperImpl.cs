/*
 * Writes slave device settings into the slave_devices table. Update rewrites the whole
 * communication configuration of one row from a SlaveDeviceEntity. DeleteDevice marks a row as
 * removed by setting status to 0 instead of deleting it. UpdateIPAddress changes just the two
 * address columns. Statements are built as text, with string values escaped by SqlText.Escape;
 * only Update returns the count from SqlRunner.Update.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Names = new string[] { "SlaveDeviceMapper" }, Types = new System.Type[] { typeof(ISlaveDeviceMapper) })]
    public class SlaveDeviceMapperImpl : BaseDao, ISlaveDeviceMapper
    {
        public int Update(SlaveDeviceEntity param)
        {

            // Protocol and the TCP interval and timeout are inserted unquoted, exactly as ToString
            // renders them.
            StringBuilder builder = new StringBuilder("UPDATE slave_devices SET protocol = ");
            builder.Append(param.Protocol.ToString());
            builder.Append(", tcp_interval = ");
            builder.Append(param.TCPInterval.ToString());
            builder.Append(", tcp_timeout = ");
            builder.Append(param.TCPTimeout.ToString());
            builder.Append(", ip_address = ");

            // Null or empty addresses become NULL rather than an empty string.
            if (string.IsNullOrEmpty(param.IPAddress))
            {

                builder.Append("NULL");

            }
            else
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(param.IPAddress));
                builder.Append("'");

            }

            builder.Append(", ip_address2 = ");
            if (string.IsNullOrEmpty(param.IPAddress2))
            {

                builder.Append("NULL");

            }
            else
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(param.IPAddress2));
                builder.Append("'");

            }

            builder.Append(", tcp_port = '");
            // A null or empty TCPPort is stored as the quoted text '502'. Otherwise the given
            // value is escaped and quoted, so port 1502 becomes tcp_port = '1502'.
            if (string.IsNullOrEmpty(param.TCPPort))
            {

                builder.Append("502");

            }
            else
            {

                builder.Append(SqlText.Escape(param.TCPPort));

            }

            // The RTU timing and serial settings that follow are also unquoted ToString values,
            // unlike COMPortMapperImpl, which quotes its serial fields.
            builder.Append("', rtu_interval = ");
            builder.Append(param.RTUInterval.ToString());
            builder.Append(", rtu_timeout = ");
            builder.Append(param.RTUTimeout.ToString());
            builder.Append(", baudrate = ");
            builder.Append(param.BaudRate.ToString());
            builder.Append(", databit = ");
            builder.Append(param.DataBit.ToString());
            builder.Append(", checkbit = ");
            builder.Append(param.CheckBit.ToString());
            builder.Append(", stopbit = ");
            builder.Append(param.StopBit.ToString());
            builder.Append(", description = ");
            if (string.IsNullOrEmpty(param.Description))
            {

                builder.Append("NULL");

            }
            else
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(param.Description));
                builder.Append("'");

            }

            builder.Append(" WHERE id= '");
            builder.Append(SqlText.Escape(param.Id));
            builder.Append("'");

            return SqlRunner.Update(builder.ToString());

        }

        public void DeleteDevice(string param)
        {

            // This keeps the row. The view queries in SlaveDeviceViewMapperImpl filter on status =
            // 1, so the device drops out of their results.
            StringBuilder builder = new StringBuilder("UPDATE slave_devices SET status = 0 WHERE id = '");

            builder.Append(SqlText.Escape(param));
            builder.Append("'");

            SqlRunner.Update(builder.ToString());

        }

        public void UpdateIPAddress(string deviceId, string ipAddress, string ipAddress2)
        {

            StringBuilder builder = new StringBuilder("UPDATE slave_devices SET ip_address = ");
            // Both addresses are replaced together. Passing null or empty for one clears that
            // column to NULL, so a caller changing one address must pass the other as well.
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

            builder.Append(", ip_address2 = ");
            if (ipAddress2 != null && ipAddress2.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(ipAddress2));
                builder.Append("'");

            }
            else
            {

                builder.Append("NULL");

            }

            builder.Append(" WHERE id = '");
            builder.Append(SqlText.Escape(deviceId));
            builder.Append("'");

            SqlRunner.Update(builder.ToString());

        }

    }
}
