using System;
using System.Data.Linq.Mapping;

namespace PelmeDor.Simulation.Entity {
    /// <summary>
    /// 项目
    /// </summary>
    [Table(Name = "project")]
    public class ProjectEntity {

        /// <summary>
        /// 编号
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 公司
        /// </summary>
        [Column(Name = "company", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Sytavik'")]
        public string Company { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL DEFAULT 'Simulation'")]
        public string Name { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        [Column(Name = "version", DbType = "VARCHAR(50) NOT NULL DEFAULT 'v1.0'")]
        public string Version { get; set; }

        /// <summary>
        /// 分隔条距离
        /// </summary>
        [Column(Name = "splitter_distance", DbType = "INTEGER DEFAULT 200")]
        public int SplitterDistance { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
