/*
 * Maps one channel group row of dp_channel_groups for LINQ to SQL. A row holds its parent link,
 * module type code and display name, slot position, signal, I/O and data type, per-kind channel
 * counts, and input and output addresses. Each property binds to the named column, whose DbType
 * text gives its SQL type, nullability and default.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Common.Entity
{
    /// <summary>
    /// DP实例数据通道组实例表(通道组)
    /// </summary>
    [Table(Name = "dp_channel_groups")]
    public class DPChannelGroupEntity
    {
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public String Id { get; set; }

        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public String ParentId { get; set; }

        /// <summary>
        /// Name allows 200 characters here, against 50 in DPChannelEntity.Name.
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(200) NOT NULL")]
        public String Name { get; set; }

        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public String Category { get; set; }

        [Column(Name = "module_type", DbType = "VARCHAR(50) NOT NULL")]
        public String ModuleType { get; set; }

        //模块类型
        [Column(Name = "module_type_name", DbType = "VARCHAR(200) NOT NULL")]
        public String ModuleTypeName { get; set; }


        [Column(Name = "position", DbType = "INTEGER DEFAULT 0")]
        public Int32 Position { get; set; }


        [Column(Name = "signal_type", DbType = "VARCHAR(10) NOT NULL")]
        public String SignalType { get; set; }

        [Column(Name = "io_type", DbType = "VARCHAR(10) NOT NULL")]
        public String IOType { get; set; }

        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public String DataType { get; set; }

        /// <summary>
        /// ChannelCount and the DO, DI, AO and AI counts below are separate stored columns, and
        /// this class does not derive one from the others.
        /// </summary>
        [Column(Name = "channel_count", DbType = "INTEGER DEFAULT 0")]
        public Int32 ChannelCount { get; set; }

        [Column(Name = "do_count", DbType = "INTEGER DEFAULT 0")]
        public Int32 DOCount { get; set; }

        [Column(Name = "di_count", DbType = "INTEGER DEFAULT 0")]
        public Int32 DICount { get; set; }

        [Column(Name = "ao_count", DbType = "INTEGER DEFAULT 0")]
        public Int32 AOCount { get; set; }

        [Column(Name = "ai_count", DbType = "INTEGER DEFAULT 0")]
        public Int32 AICount { get; set; }

        /// <summary>
        /// InputAddress and OutputAddress are separate non-nullable Int32 values, so an unset one
        /// is saved as 0.
        /// </summary>
        [Column(Name = "input_address", DbType = "INTEGER DEFAULT 0")]
        public Int32 InputAddress { get; set; }

        [Column(Name = "output_address", DbType = "INTEGER DEFAULT 0")]
        public Int32 OutputAddress { get; set; }

        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public Int32 OrderNumber { get; set; }

        /// <summary>
        /// Description is the only column in this class declared nullable.
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public String Description { get; set; }

        public DPChannelGroupEntity() { }
    }
}
