/*
 * Switches one ModBus COM port on or off. It writes a TRUE or FALSE literal into the enable column
 * of modbus_com_ports and finds the row by its id.
 */
using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl {

    [AppRepository(
        Names = new string[] {
            "ModBusCOMPortMapper"
        },
        Types = new Type[] {
            typeof(IModBusCOMPortMapper)
        })]
    public class ModBusCOMPortMapperImpl : BaseDao, IModBusCOMPortMapper {

        #region Methods

        public void UpdateEnableStatus(string portId, bool enable) {

            var sql = new StringBuilder("UPDATE modbus_com_ports SET enable = ");

            if (enable) {
                sql.Append("TRUE");
            } else {
                sql.Append("FALSE");
            }

            sql.Append(" WHERE id = '");
            // Doubling single quotes keeps an id such as a'b inside the quoted literal as 'a''b'.
            // A null id appends nothing, which gives id = ''.
            sql.Append(portId == null ? null : portId.Replace("'", "''"));
            sql.Append("'");

            this.SqlRunner.Update(sql.ToString());
        }

        #endregion
    }
}
