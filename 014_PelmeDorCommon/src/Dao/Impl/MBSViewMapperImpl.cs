/*
 * Loads one MBS entry as an MBSViewEntity, with its protocol, byte-order, TCP, RTU and serial-port
 * settings flattened into one row. Both methods run the same SELECT, with mbs as the base table
 * and each settings table LEFT JOINed on parent_id = m.id. com_ports is joined through the RTU
 * reference's data_id instead. The two methods differ only in the WHERE column, the mbs id or its
 * parent_id, and each returns the first row or null.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mimevan.Tools;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "MBSViewMapper", Type = typeof(IMBSViewMapper))]
    public class MBSViewMapperImpl : BaseDao, IMBSViewMapper
    {
        //Select
        //通过Id查询
        public MBSViewEntity SelectMBS(string param)
        {
            MBSViewEntity result = null;
            // Each alias must match an MBSViewEntity property name; adding a column means adding
            // both the select item and the property.
            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.enable AS Enable, ");
            sql.Append("m.global_name AS GlobalName, ");
            sql.Append("m.global_description AS GlobalDescription, ");
            sql.Append("p.position AS Position, ");
            sql.Append("p.delay_time AS DelayTime, ");
            sql.Append("p.timeout AS Timeout, ");
            sql.Append("p.protocol AS Protocol, ");
            sql.Append("s.byte16_order AS Byte16Order, ");
            sql.Append("s.byte32_order AS Byte32Order, ");
            sql.Append("s.byte64_order AS Byte64Order, ");
            sql.Append("s.string_order AS StringOrder, ");
            sql.Append("s.string_encode AS StringEncode, ");
            sql.Append("t.port AS Port, ");
            sql.Append("f.data_id AS DataId, ");
            sql.Append("c.port_type AS PortType, ");
            sql.Append("c.port_type_name AS PortTypeName, ");
            sql.Append("c.path AS Path, ");
            sql.Append("r.baudrate AS BaudRate, ");
            sql.Append("r.databit AS DataBit, ");
            sql.Append("r.checkbit AS CheckBit, ");
            sql.Append("r.stopbit AS StopBit ");
            // LEFT JOINs keep the mbs row even when a settings row is missing, leaving those
            // columns null. If a settings table has two rows for the same parent, the mbs row
            // repeats once per combination.
            sql.Append("FROM mbs m ");
            sql.Append("LEFT JOIN mbs_protocols p ON p.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_properties s ON s.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_tcp_protocols t ON t.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_rtu_references f ON f.parent_id = m.id ");
            // The port is found through f.data_id rather than m.id. An entry without an RTU
            // reference, or with a NULL data_id, therefore gets null PortType, PortTypeName and
            // Path.
            sql.Append("LEFT JOIN com_ports c ON c.id = f.data_id ");
            sql.Append("LEFT JOIN mbs_rtu_protocols r ON r.parent_id = m.id ");
            sql.Append("WHERE m.id = '");
            sql.Append(SqlText.Escape(param));
            sql.Append("'");
            List<MBSViewEntity> clientList = Mimevan.Tools.Convert.ToList<MBSViewEntity>(SqlRunner.Query(sql.ToString()));
            // No rows, or a null list from the conversion, yields null; otherwise the first row is
            // returned, with no ORDER BY deciding which one that is.
            if (clientList != null)
            {
                if (clientList.Count > 0)
                {
                    result = clientList[0];
                }
            }
            return result;
        }
        //通过ParentId查询
        public MBSViewEntity SelectMBSByParentId(string param)
        {
            // Uses the same columns and joins as SelectMBS; keep both in step when either query
            // changes.
            MBSViewEntity result = null;
            StringBuilder sql = new StringBuilder("SELECT m.id AS Id, ");
            sql.Append("m.parent_id AS ParentId, ");
            sql.Append("m.enable AS Enable, ");
            sql.Append("m.global_name AS GlobalName, ");
            sql.Append("m.global_description AS GlobalDescription, ");
            sql.Append("p.position AS Position, ");
            sql.Append("p.delay_time AS DelayTime, ");
            sql.Append("p.timeout AS Timeout, ");
            sql.Append("p.protocol AS Protocol, ");
            sql.Append("s.byte16_order AS Byte16Order, ");
            sql.Append("s.byte32_order AS Byte32Order, ");
            sql.Append("s.byte64_order AS Byte64Order, ");
            sql.Append("s.string_order AS StringOrder, ");
            sql.Append("s.string_encode AS StringEncode, ");
            sql.Append("t.port AS Port, ");
            sql.Append("f.data_id AS DataId, ");
            sql.Append("c.port_type AS PortType, ");
            sql.Append("c.port_type_name AS PortTypeName, ");
            sql.Append("c.path AS Path, ");
            sql.Append("r.baudrate AS BaudRate, ");
            sql.Append("r.databit AS DataBit, ");
            sql.Append("r.checkbit AS CheckBit, ");
            sql.Append("r.stopbit AS StopBit ");
            sql.Append("FROM mbs m ");
            sql.Append("LEFT JOIN mbs_protocols p ON p.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_properties s ON s.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_tcp_protocols t ON t.parent_id = m.id ");
            sql.Append("LEFT JOIN mbs_rtu_references f ON f.parent_id = m.id ");
            sql.Append("LEFT JOIN com_ports c ON c.id = f.data_id ");
            sql.Append("LEFT JOIN mbs_rtu_protocols r ON r.parent_id = m.id ");
            // Matching on m.parent_id can hit several mbs rows under one parent, and only the
            // first row returned is kept.
            sql.Append("WHERE m.parent_id = '");
            sql.Append(SqlText.Escape(param));
            sql.Append("'");
            List<MBSViewEntity> clientList = Mimevan.Tools.Convert.ToList<MBSViewEntity>(SqlRunner.Query(sql.ToString()));
            if (clientList != null)
            {
                if (clientList.Count > 0)
                {
                    result = clientList[0];
                }
            }
            return result;
        }
    }
}
