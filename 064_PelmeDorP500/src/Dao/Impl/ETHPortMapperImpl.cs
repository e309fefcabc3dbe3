/*
 * Updates rows of the eth_ports table in three separate slices: address, check flag and
 * description; time, intvl and probes with an optional description; and the enable flag. Each
 * method builds the UPDATE text, escapes string values with SqlText.Escape, matches one row by id
 * and returns what SqlRunner.Update returns. UpdatePort1 leaves the timing columns unchanged, and
 * UpdatePort2 leaves ip_address and is_checked unchanged.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao.Impl
{
    [AppRepository(Name = "ETHPortMapper", Type = typeof(IETHPortMapper))]
    public class ETHPortMapperImpl : BaseDao, IETHPortMapper
    {

        public int UpdatePort1(string portId, string ipAddress, bool check, string description)
        {

            StringBuilder builder = new StringBuilder("UPDATE eth_ports SET ip_address = ");

            // A null or empty address clears the column to NULL.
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

            builder.Append(", is_checked = ");
            if (check)
            {

                builder.Append("TRUE");

            }
            else
            {

                builder.Append("FALSE");

            }

            builder.Append(", description = ");
            // Unlike UpdatePort2, a null description here still sets the column, to NULL, so this
            // method cannot leave the description unchanged.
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

            builder.Append(" WHERE id = '");
            builder.Append(SqlText.Escape(portId));
            builder.Append("'");

            return SqlRunner.Update(builder.ToString());

        }

        public int UpdatePort2(string portId, string time, string intvl, string probes, string description)
        {

            // The description is written only when a description argument is given.
            StringBuilder builder = new StringBuilder("UPDATE eth_ports SET time = ");

            // Each of time, intvl and probes is written as quoted text when non-empty and as NULL
            // otherwise. For time 30 and an empty intvl, the text reads time = '30', intvl = NULL.
            if (time != null && time.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(time));
                builder.Append("'");

            }
            else
            {

                builder.Append("NULL");

            }

            builder.Append(", intvl = ");
            if (intvl != null && intvl.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(intvl));
                builder.Append("'");

            }
            else
            {

                builder.Append("NULL");

            }

            builder.Append(", probes = ");
            if (probes != null && probes.Length > 0)
            {

                builder.Append("'");
                builder.Append(SqlText.Escape(probes));
                builder.Append("'");

            }
            else
            {

                builder.Append("NULL");

            }

            // A null description skips the column entirely, while an empty string clears it to
            // NULL. The leading comma is appended inside this branch, so the SET list stays
            // correct in both cases.
            if (description != null)
            {

                builder.Append(", description = ");
                if (description.Length > 0)
                {

                    builder.Append("'");
                    builder.Append(SqlText.Escape(description));
                    builder.Append("'");

                }
                else
                {

                    builder.Append("NULL");

                }

            }

            builder.Append(" WHERE id = '");
            builder.Append(SqlText.Escape(portId));
            builder.Append("'");

            return SqlRunner.Update(builder.ToString());

        }

        public int UpdateEnable(string portId, bool enable)
        {

            // Writes the enable flag as the literal TRUE or FALSE for the single port id.
            StringBuilder builder = new StringBuilder("UPDATE eth_ports SET enable = ");

            if (enable)
            {
                builder.Append("TRUE");
            }
            else
            {
                builder.Append("FALSE");
            }

            builder.Append(" WHERE id = '");
            builder.Append(SqlText.Escape(portId));
            builder.Append("'");

            return SqlRunner.Update(builder.ToString());

        }

    }
}
