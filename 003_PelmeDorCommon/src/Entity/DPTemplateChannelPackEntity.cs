/*
 * Maps one row of dp_template_channel_packs with System.Data.Linq.Mapping attributes. A row holds
 * an id, a parent_id link, name and module type text, a position, an I/O type, input and output
 * addresses, an order number and an optional description.
 */
using Mimevan.Tools.DataBase.SQLite;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    [Table(Name = "dp_template_channel_packs")]
    public class DPTemplateChannelPackEntity
    {
        /// <summary>
        /// The string primary key must be supplied by the caller; no generated key is declared.
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id {get;set;}
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }
        [Column(Name = "name", DbType ="VARCHAR(200) NOT NULL")]
        public string Name { get; set; }
        [Column(Name = "module_type", DbType ="VARCHAR(50) NOT NULL")]
        public string ModuleType { get; set; }
        [Column(Name = "module_type_name", DbType = "VARCHAR(200) NOT NULL")]
        public string ModuleTypeName { get; set; }
        [Column(Name = "position",DbType = "INTEGER DEFAULT 0")]
        public int Position { get; set; }
        /// <summary>
        /// Unlike the channel-group row, this one stores no signal type, data type or channel
        /// counts, only the I/O type and the address pair.
        /// </summary>
        [Column(Name = "io_type", DbType = "VARCHAR(10) NOT NULL")]
        public string IOType { get; set; }
        [Column(Name = "output_address", DbType = "INTEGER DEFAULT 0")]
        public int OutputAddress { get; set; }
        [Column(Name = "input_address", DbType = "INTEGER DEFAULT 0")]
        public int InputAddress { get; set; }
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { get; set; }
        /// <summary>
        /// Description alone may be NULL; every other text column is declared NOT NULL.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
