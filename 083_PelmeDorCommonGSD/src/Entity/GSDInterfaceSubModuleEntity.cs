/*
 * Maps the gsd_interface_sub_modules table for LINQ to SQL. Each row describes an interface
 * submodule under a parent and tied to a GSD id, with its ident number, subslot number, supported
 * protocols, an optional text id and a sort position.
 */
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.GSD.Entity
{
    // gsd最底层的 InterfaceSubmodule数据表
    [Table(Name = "gsd_interface_sub_modules")]
    public class GSDInterfaceSubModuleEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        [Column(Name = "gsd_id", DbType = "VARCHAR(200) NOT NULL")]
        public string GSDId { get; set; }

        [Column(Name = "sub_module_ident_number", DbType = "VARCHAR(50) NOT NULL")]
        public string SubModuleIdentNumber { get; set; }

        [Column(Name = "text_id", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string TextId { get; set; }

        /// <summary>
        /// The subslot number is kept as text rather than a number, and its column default applies
        /// only when an insert leaves the column out.
        /// </summary>
        [Column(Name = "sub_slot_number", DbType = "VARCHAR(50) NOT NULL DEFAULT '32768'")]
        public string SubSlotNumber { get; set; }

        [Column(Name = "supported_protocols", DbType = "VARCHAR(200) NOT NULL")]
        public string SupportedProtocols { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
    }
}
