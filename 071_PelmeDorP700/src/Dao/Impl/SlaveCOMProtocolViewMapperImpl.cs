/*
 * Reads the protocol rows under one parent from slave_com_protocols, joined to com_ports, and
 * returns them as SlaveCOMProtocolViewEntity objects; an empty result comes back as null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    /// <summary>
    /// 通讯协议视图映射器实现类.
    /// </summary>
    [AppRepository(Names = new string[] {"SlaveCOMProtocolViewMapper"}, Types = new Type[] { typeof(ISlaveCOMProtocolViewMapper) })]
    public class SlaveCOMProtocolViewMapperImpl : BaseDao, ISlaveCOMProtocolViewMapper
    {
        /// <summary>
        /// 查询CPU已添加的所有行.
        /// </summary>
        /// <param name="param">CPU设备ID</param>
        /// <returns>行数据列表</returns>
        public List<SlaveCOMProtocolViewEntity> SelectProtocolList(string param)
        {
            // Each column alias equals a property name of SlaveCOMProtocolViewEntity, the type the
            // rows are converted to below.
            StringBuilder sb = new StringBuilder("SELECT ");
            sb.Append("c.id AS Id, ");
            sb.Append("c.parent_id AS ParentId, ");
            sb.Append("c.data_id AS DataId, ");
            sb.Append("c.name AS Name, ");
            sb.Append("c.port_type AS PortType, ");
            sb.Append("c.port_type_name AS PortTypeName, ");
            sb.Append("c.path AS Path, ");
            // The serial settings come from the linked port when data_id is set and from the
            // protocol row itself otherwise; if data_id names a port that has no com_ports row,
            // the LEFT JOIN yields NULL for these four values.
            sb.Append("CASE WHEN c.data_id IS NOT NULL THEN p.baudrate ELSE c.baudrate END AS BaudRate, ");
            sb.Append("CASE WHEN c.data_id IS NOT NULL THEN p.databit ELSE c.databit END AS DataBit, ");
            sb.Append("CASE WHEN c.data_id IS NOT NULL THEN p.checkbit ELSE c.checkbit END AS CheckBit, ");
            sb.Append("CASE WHEN c.data_id IS NOT NULL THEN p.stopbit ELSE c.stopbit END AS StopBit, ");
            sb.Append("c.timeout AS Timeout, ");
            sb.Append("c.enable AS Enable, ");
            sb.Append("c.order_number AS OrderNumber ");
            sb.Append("FROM slave_com_protocols c ");
            // The LEFT JOIN keeps protocol rows that have no linked port.
            sb.Append("LEFT JOIN com_ports p ON p.Id = c.data_id ");
            sb.Append("WHERE c.parent_id = '");
            sb.Append((param ?? string.Empty).Replace("'", "''"));
            sb.Append("'");
            var list = Mimevan.Tools.Convert.ToList<SlaveCOMProtocolViewEntity>(SqlRunner.Query(sb.ToString()));
            // Callers get null, not an empty list, when no rows match, so they have to check for
            // null.
            if (list != null && list.Count > 0) {
                return list;
            } else {
                return null;
            }
        }
    }
}
