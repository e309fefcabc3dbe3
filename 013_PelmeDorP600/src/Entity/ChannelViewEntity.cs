/*
 * Holds one row of the channel list query. Its property names match the aliases in
 * ChannelViewMapperImpl, and the group-derived fields come from a left join.
 */
using System.Data.Linq.Mapping;
using System.IO.Ports;
using System.Xml.Serialization;

namespace PelmeDor.P600.Entity
{
    public class ChannelViewEntity
    {
        public string Id { get; set; }

        public string ParentId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Category and the two ModuleType fields come from the parent group and are null when no
        /// group row matches.
        /// </summary>
        public string Category { get; set; }

        public string ModuleType { get; set; }

        public string ModuleTypeName { get; set; }

        public int SignalType { get; set; }

        public int IOType { get; set; }

        public string DataType { get; set; }

        public string ChannelType { get; set; }

        public bool OPC { get; set; }

        public int OrderNumber { get; set; }

        public string Description { get; set; }
    }
}
