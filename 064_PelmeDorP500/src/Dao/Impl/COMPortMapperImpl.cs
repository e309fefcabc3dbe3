/*
 * Writes changes to single rows of the com_ports table by building UPDATE statements as text.
 * String values pass through SqlText.Escape, and each method returns the count that
 * SqlRunner.Update gives back for its statement.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Name = "COMPortMapper", Type = typeof(ICOMPortMapper))]
    public class COMPortMapperImpl : BaseDao, ICOMPortMapper
    {

        public int UpdatePort(COMPortEntity param)
        {

            StringBuilder builder = new StringBuilder("UPDATE com_ports SET brand = ");

            // Brand, device type and description turn a null or empty value into SQL NULL. The
            // serial settings below are always quoted, so a null there is written as an empty
            // string.
            if (param.Brand != null && param.Brand.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(param.Brand));
                builder.Append("'");

            }
            else
            {
                builder.Append("NULL");
            }

            builder.Append(", device_type = ");
            if (param.DeviceType != null && param.DeviceType.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(param.DeviceType));
                builder.Append("'");

            }
            else
            {
                builder.Append("NULL");
            }

            // Example: MasterId 1 and BaudRate 9600 produce master_id = '1', baudrate = '9600',
            // written as quoted text literals.
            builder.Append(", master_id = '");
            builder.Append(SqlText.Escape(param.MasterId));
            builder.Append("', baudrate = '");
            builder.Append(SqlText.Escape(param.BaudRate));
            builder.Append("', databit = '");
            builder.Append(SqlText.Escape(param.DataBit));
            builder.Append("', checkbit= '");
            builder.Append(SqlText.Escape(param.CheckBit));
            builder.Append("', stopbit = '");
            builder.Append(SqlText.Escape(param.StopBit));
            builder.Append("', description = ");

            if (param.Description != null && param.Description.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(param.Description));
                builder.Append("'");

            }
            else
            {
                builder.Append("NULL");
            }

            // The WHERE clause matches one id. A null Id yields id = '', which matches only rows
            // with an empty id.
            builder.Append(" WHERE id = '");
            builder.Append(SqlText.Escape(param.Id));
            builder.Append("'");

            return SqlRunner.Update(builder.ToString());

        }

        public int UpdateEnable(string portId, bool enable)
        {

            StringBuilder builder = new StringBuilder("UPDATE com_ports SET enable = ");

            // The flag is written as the literal TRUE or FALSE, not as a quoted string.
            if (enable)
            {
                builder.Append("TRUE");
            }
            else
            {
                builder.Append("FALSE");
            }

            builder.Append(" WHERE id= '");
            builder.Append(SqlText.Escape(portId));
            builder.Append("'");

            return SqlRunner.Update(builder.ToString());

        }

    }
}
