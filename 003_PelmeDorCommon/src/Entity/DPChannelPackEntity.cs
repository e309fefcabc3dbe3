/*
 * Maps one channel pack row of dp_channel_packs for LINQ to SQL. A row holds its parent link,
 * name, module type code and display name, position, I/O type, and output and input addresses.
 * Unlike DPChannelGroupEntity, it carries no signal type, no data type and no channel counts.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// DP实例数据通道包实例表(通道包)
    /// </summary>
    [Table(Name = "dp_channel_packs")]
    public class DPChannelPackEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }

        [Column(Name = "name", DbType = "VARCHAR(200) NOT NULL")]
        public String Name { get; set; }

        [Column(Name = "module_type", DbType = "VARCHAR(50) NOT NULL")]
        public String ModuleType { get; set; }

        //模块类型
        [Column(Name = "module_type_name", DbType = "VARCHAR(200) NOT NULL")]
        public String ModuleTypeName { get; set; }


        [Column(Name = "position", DbType = "INTEGER DEFAULT 0")]
        public Int32 Position { get; set; }


        [Column(Name = "io_type", DbType = "VARCHAR(10) NOT NULL")]
        public String IOType { get; set; }

        /// <summary>
        /// OutputAddress and InputAddress are non-nullable Int32, so an unset value is saved as 0
        /// rather than the database default.
        /// </summary>
        [Column(Name = "output_address", DbType = "INTEGER DEFAULT 0")]
        public Int32 OutputAddress { get; set; }

        [Column(Name = "input_address", DbType = "INTEGER DEFAULT 0")]
        public Int32 InputAddress { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public Int32 OrderNumber { get; set; }

        /// <summary>
        /// Description is the only nullable column; every other string column is NOT NULL.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Description { get; set; }

        public DPChannelPackEntity() { }
    }
}
