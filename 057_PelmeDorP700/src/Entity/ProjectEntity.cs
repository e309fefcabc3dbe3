/*
 * Maps the project table through LINQ to SQL attributes: a string primary key, name and version
 * text, IO table and PROFINET IO sizes, the splitter distance, a simulation flag and an optional
 * description. The DEFAULT clauses sit inside each DbType string, so they describe the table
 * columns. A ProjectEntity created in C# still starts with 0 for its int properties, false for
 * IsSimulation and null for its strings.
 */
using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 工程实体类
    /// </summary>
    [Table(Name = "project")]
    public class ProjectEntity
    {
        /// <summary>
        /// 工程ID
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id
        {
            // Primary key with no default, so each row must be given its own id.
            get;
            set;
        }
        /// <summary>
        /// 单位
        /// </summary>
        [Column(Name = "company", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Sytavik'")]
        public string Company
        {
            get;
            set;
        }
        /// <summary>
        /// 栈名
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL DEFAULT 'P700'")]
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 版本号
        /// </summary>
        [Column(Name = "version", DbType = "VARCHAR(50) NOT NULL DEFAULT 'v1.1'")]
        public string Version
        {
            get;
            set;
        }
        /// <summary>
        /// IO散列表总行数
        /// </summary>
        [Column(Name = "io_length", DbType = "INTEGER DEFAULT 1024")]
        public int IOLength
        {
            get;
            set;
        }

        /// <summary>
        /// PROFINET IO空间起始索引
        /// </summary>
        [Column(Name = "profinet_io_start_index", DbType = "INTEGER DEFAULT 1024")]
        public int ProfinetIOStartIndex
        {
            // The default start index of 1024 equals the default io_length; both are plain column
            // defaults, and nothing here checks how they relate.
            get;
            set;
        }

        /// <summary>
        /// PROFINET IO空间长度
        /// </summary>
        [Column(Name = "profinet_io_length", DbType = "INTEGER DEFAULT 10240")]
        public int ProfinetIOLength
        {
            get;
            set;
        }

        /// <summary>
        /// 分隔器距离
        /// </summary>
        [Column(Name = "splitter_distance", DbType = "INTEGER DEFAULT 200")]
        public int SplitterDistance
        {
            // ProjectMapperImpl.UpdateSplitterDistance also writes this column directly.
            get;
            set;
        }
        /// <summary>
        /// 是否启用为模拟模式
        /// </summary>
        [Column(Name = "is_simulation", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsSimulation
        {
            get;
            set;
        }
        /// <summary>
        /// 描述 
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description
        {
            // This is the only column marked CanBeNull, and it is declared as VARCHAR(200).
            get;
            set;
        }
    }
}
