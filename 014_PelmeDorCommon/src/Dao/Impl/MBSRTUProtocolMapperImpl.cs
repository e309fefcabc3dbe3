/*
 * Writes the serial settings of every mbs_rtu_protocols row with the given parent: baud rate, data
 * bits, check bit and stop bits. Each blank value becomes SQL NULL.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System;
using System.Linq;
using System.Text;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "MBSRTUProtocolMapper", Type = typeof(IMBSRTUProtocolMapper))]
    public class MBSRTUProtocolMapperImpl : BaseDao, IMBSRTUProtocolMapper
    {
        //update
        //通过父节点修改协议
        public int UpdateProtocolByParentId(string parentId, string baudRate, string dataBit, string checkBit, string stopBit)
        {
            // Each of the four columns follows the same rule: null or empty becomes an unquoted
            // NULL, and any other text becomes a quoted, escaped literal. For example, baudRate
            // "9600" gives baudrate = '9600', while "" gives baudrate = NULL.
            StringBuilder sql = new StringBuilder("UPDATE mbs_rtu_protocols SET baudrate = ");
            if (string.IsNullOrEmpty(baudRate))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(SqlText.Escape(baudRate));
                sql.Append("'");
            }
            sql.Append(", databit = ");
            if (string.IsNullOrEmpty(dataBit))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(SqlText.Escape(dataBit));
                sql.Append("'");
            }
            sql.Append(", checkbit = ");
            if (string.IsNullOrEmpty(checkBit))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(SqlText.Escape(checkBit));
                sql.Append("'");
            }
            sql.Append(", stopbit = ");
            if (string.IsNullOrEmpty(stopBit))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(SqlText.Escape(stopBit));
                sql.Append("'");
            }
            // parentId has no NULL branch like the settings do, so a null parentId is compared as
            // '' and every row whose parent_id matches is updated.
            sql.Append(" WHERE parent_id = '");
            sql.Append(SqlText.Escape(parentId));
            sql.Append("'");
            return SqlRunner.Update(sql.ToString());
        }
    }
}
