using System.Data.Linq.Mapping;

namespace PelmeDor.P600.Entity
{
    /// <summary>
    /// 项目
    /// </summary>
    [Table(Name = "project")]
    public class ProjectEntity
    {
        /// <summary>
        /// 记录Id
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 公司
        /// </summary>
        [Column(Name = "company", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Sytavik'")]
        public string Company { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL DEFAULT 'P600'")]
        public string Name { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [Column(Name = "version", DbType = "VARCHAR(50) NOT NULL DEFAULT 'v1.0'")]
        public string Version { get; set; }

        /// <summary>
        /// 映射长度
        /// </summary>
        [Column(Name = "io_length", DbType = "INTEGER DEFAULT 1024")]
        public int IOLength { get; set; }

        /// <summary>
        /// Profinet映射起始地址
        /// </summary>
        [Column(Name = "profinet_io_start_index", DbType = "INTEGER DEFAULT 1024")]
        public int ProfinetIOStartIndex { get; set; }

        /// <summary>
        /// Profinet映射长度
        /// </summary>
        [Column(Name = "profinet_io_length", DbType = "INTEGER DEFAULT 10240")]
        public int ProfinetIOLength { get; set; }

        /// <summary>
        /// 分割距离
        /// </summary>
        [Column(Name = "splitter_distance", DbType = "INTEGER DEFAULT 200")]
        public int SplitterDistance { get; set; }

        /// <summary>
        /// 是否为仿真
        /// </summary>
        [Column(Name = "is_simulation", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool IsSimulation { get; set; }

        /// <summary>
        /// 硬件版本
        /// </summary>
        [Column(Name = "hardware_version", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string HardwareVersion { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
