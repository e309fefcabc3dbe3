/*
 * Defines the plain result shapes for the MBS view queries, whose property names match the column
 * aliases in MBSCOMPortViewMapperImpl and MBSViewMapperImpl.
 */
namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// Holds one com_ports row as selected by the port list and path lookup queries.
    /// </summary>
    public class MBSCOMPortViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string Name { get; set; }
        public string PortTypeName { get; set; }
        public string Path { get; set; }
        public int OrderNumber { get; set; }
    }
    /// <summary>
    /// Holds one mbs row merged with its settings rows; properties whose joined row is missing are
    /// filled from NULL columns.
    /// </summary>
    public class MBSViewEntity
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public bool Enable { get; set; }
        public string GlobalName { get; set; }
        public string GlobalDescription { get; set; }
        public string Position { get; set; }
        public int DelayTime { get; set; }
        public int Timeout { get; set; }
        public string Protocol { get; set; }
        public string Port { get; set; }
        public string DataId { get; set; }
        /// <summary>
        /// PortType, PortTypeName and Path describe the com_ports row named by DataId, not the mbs
        /// row itself.
        /// </summary>
        public string PortType { get; set; }
        public string PortTypeName { get; set; }
        public string Path { get; set; }
        public string BaudRate { get; set; }
        public string DataBit { get; set; }
        public string CheckBit { get; set; }
        public string StopBit { get; set; }
        public string Byte16Order { get; set; }
        public string Byte32Order { get; set; }
        public string Byte64Order { get; set; }
        public string StringOrder { get; set; }
        public string StringEncode { get; set; }
    }
}
