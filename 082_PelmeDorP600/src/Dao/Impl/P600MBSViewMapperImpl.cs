/*
 * Reads one MBS together with its protocol, property, TCP, RTU-reference and COM-port settings in
 * a single SQL query. The key is either the MBS id or its parent id. Both methods build the same
 * select list and joins and differ only in the WHERE column. Each runs the text through the
 * inherited SqlRunner, maps the rows to MBSViewEntity with Convert.ToList and keeps only the
 * first. With no matching row, both return null.
 */
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Dao;

namespace PelmeDor.P600.Dao.Impl
{
    /// <summary>
    /// P600 MBS数据交互方法
    /// </summary>
    [AppRepository(Name = "P600MBSViewMapper", Type = typeof(IP600MBSViewMapper))]
    public class P600MBSViewMapperImpl : BaseDao, IP600MBSViewMapper, IMBSViewMapper
    {
        public MBSViewEntity SelectMBS(string param)
        {
            MBSViewEntity mbs = null;
            // Each column gets a PascalCase alias such as Id, ParentId or BaudRate.
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append("m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.enable AS Enable, ");
            sql.Append("m.global_name AS GlobalName, ");
            sql.Append("m.global_description AS GlobalDescription, ");
            sql.Append("p.position AS Position, ");
            sql.Append("p.delay_time AS DelayTime, ");
            sql.Append("p.timeout AS Timeout, ");
            sql.Append("p.protocol AS Protocol, ");
            sql.Append("s.byte16_order AS Byte16Order, s.byte32_order AS Byte32Order, s.byte64_order AS Byte64Order, s.string_order AS StringOrder, s.string_encode AS StringEncode, ");
            sql.Append("t.port AS Port, ");
            sql.Append("f.data_id AS DataId, ");
            sql.Append("c.port_type AS PortType, ");
            sql.Append("c.port_type_name AS PortTypeName, ");
            sql.Append("c.path AS Path, ");
            sql.Append("c.baudrate AS BaudRate, ");
            sql.Append("c.databit AS DataBit, ");
            sql.Append("c.checkbit AS CheckBit, ");
            sql.Append("c.stopbit AS StopBit ");
            sql.Append("FROM mbs m ");
            // LEFT JOINs keep the mbs row even when a related table has no row for it; the missing
            // columns then come back null. A related table with several rows for one mbs id
            // multiplies the result rows, and only the first is kept below.
            sql.Append("LEFT JOIN mbs_protocols p ON p.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_properties s ON s.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_tcp_protocols t ON t.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_rtu_references f ON f.parent_id = m.id ");
            // com_ports is reached through the RTU reference's data_id, so the port columns are
            // filled only when an mbs_rtu_references row exists.
            sql.Append("LEFT JOIN com_ports c ON c.id = f.data_id ");
            sql.Append("WHERE m.id = '");
            // Single quotes are doubled before the value goes inside the quoted literal, so a'b is
            // sent as 'a''b'. A null param appends nothing, leaving an empty literal.
            sql.Append(param?.Replace("'", "''"));
            sql.Append("'");
            List<MBSViewEntity> mbsArrays = Convert.ToList<MBSViewEntity>(this.SqlRunner.Query(sql.ToString()));
            // A null or empty result list leaves mbs null.
            if (mbsArrays != null && mbsArrays.Count > 0)
            {
                mbs = mbsArrays[0];
            }
            return mbs;
        }
        #region 通过ParentId获取设备MBS
        /// <summary>
        /// 通过ParentId获取设备MBS
        /// </summary>
        /// <param name="param">设备ParentId</param>
        /// <returns></returns>
        public MBSViewEntity SelectMBSByParentId(string param)
        {
            MBSViewEntity mbs = null;
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append("m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.enable AS Enable, ");
            sql.Append("m.global_name AS GlobalName, ");
            sql.Append("m.global_description AS GlobalDescription, ");
            sql.Append("p.position AS Position, ");
            sql.Append("p.delay_time AS DelayTime, ");
            sql.Append("p.timeout AS Timeout, ");
            sql.Append("p.protocol AS Protocol, ");
            sql.Append("s.byte16_order AS Byte16Order, s.byte32_order AS Byte32Order, s.byte64_order AS Byte64Order, s.string_order AS StringOrder, s.string_encode AS StringEncode, ");
            sql.Append("t.port AS Port, ");
            sql.Append("f.data_id AS DataId, ");
            sql.Append("c.port_type AS PortType, ");
            sql.Append("c.port_type_name AS PortTypeName, ");
            sql.Append("c.path AS Path, ");
            sql.Append("c.baudrate AS BaudRate, ");
            sql.Append("c.databit AS DataBit, ");
            sql.Append("c.checkbit AS CheckBit, ");
            sql.Append("c.stopbit AS StopBit ");
            sql.Append("FROM mbs m ");
            sql.Append("LEFT JOIN mbs_protocols p ON p.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_properties s ON s.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_tcp_protocols t ON t.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_rtu_references f ON f.parent_id = m.id ");
            sql.Append("LEFT JOIN com_ports c ON c.id = f.data_id ");
            // Same query as SelectMBS, filtered on parent_id. There is no ORDER BY, so when a
            // parent has several MBS rows, which one comes first is up to the database.
            sql.Append("WHERE m.parent_id = '");
            sql.Append(param?.Replace("'", "''"));
            sql.Append("'");

            List<MBSViewEntity> mbsArrays = Convert.ToList<MBSViewEntity>(this.SqlRunner.Query(sql.ToString()));
            if (mbsArrays != null && mbsArrays.Count > 0)
            {
                mbs = mbsArrays[0];
            }
            return mbs;
        }
        #endregion
    }
}
