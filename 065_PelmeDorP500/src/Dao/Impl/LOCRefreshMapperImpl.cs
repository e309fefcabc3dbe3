/*
 * Updates the name, order_number and description of one locs row with a concatenated UPDATE and
 * returns what SqlRunner.Update returns.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "LOCRefreshMapper", Type = typeof(ILOCRefreshMapper))]
    public class LOCRefreshMapperImpl : BaseDao, ILOCRefreshMapper {
        public int UpdateLOC(string locId, string name, int orderNumber, string desc) {
            StringBuilder sql = new StringBuilder("UPDATE locs SET name = '");
            sql.Append(EscapeSql(name));  // 控制器名称
            sql.Append("', order_number = ");
            // The order number is appended unquoted as a numeric literal, so 3 gives order_number
            // = 3.
            sql.Append(orderNumber.ToString());  // 控制器顺序
            sql.Append(", description = ");
            // A null or empty desc clears the column to NULL instead of storing ''.
            if (string.IsNullOrEmpty(desc)) {  // 控制器描述
                sql.Append("NULL");
            } else {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }
            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(locId));  // 控制器标识
            sql.Append("'");
            return base.SqlRunner.Update(sql.ToString());
        }

        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
