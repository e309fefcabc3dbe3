/*
 * Overwrites every byte-order, string and write-code setting of all modbus_properties rows whose
 * parent_id matches, in one UPDATE built as text.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl {

    [AppRepository(Name = "ModBusPropertyMapper", Type = typeof(IModBusPropertyMapper))]
    public class ModBusPropertyMapperImpl : BaseDao, IModBusPropertyMapper {

        #region Methods

        /// <summary>
        /// All seven settings are written at once. A null argument appends nothing between its two
        /// quotes, so it stores an empty string, not NULL. The method returns the value that
        /// SqlRunner.Update reports.
        /// </summary>
        public int UpdatePropertyByParentId(string parentId, string byte16Order, string byte32Order, string byte64Order, string stringOrder, string stringEncode, string writeSingleCoilCode, string writeSingleHoldCode) {

            var sql = new StringBuilder("UPDATE modbus_properties SET byte16_order = '");
            sql.Append(Escape(byte16Order));
            sql.Append("', byte32_order ='");
            sql.Append(Escape(byte32Order));
            sql.Append("', byte64_order = '");
            sql.Append(Escape(byte64Order));
            sql.Append("', string_order = '");
            sql.Append(Escape(stringOrder));
            sql.Append("', string_encode = '");
            sql.Append(Escape(stringEncode));
            sql.Append("', write_single_coil_code = '");
            sql.Append(Escape(writeSingleCoilCode));
            sql.Append("', write_single_hold_code = '");
            sql.Append(Escape(writeSingleHoldCode));
            sql.Append("' WHERE parent_id = '");
            sql.Append(Escape(parentId));
            sql.Append("'");

            return this.SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Doubles single quotes, so a value such as x'y becomes x''y inside the quoted literal.
        /// Null passes through as null.
        /// </summary>
        private static string Escape(string value) {

            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
