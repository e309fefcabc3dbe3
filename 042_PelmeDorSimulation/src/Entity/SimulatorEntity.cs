using System.Data.Linq.Mapping;

namespace PelmeDor.Simulation.Entity {
    /// <summary>
    /// 模拟器
    /// </summary>
    [Table(Name = "simulator")]
    public class SimulatorEntity {

        /// <summary>
        /// 编号
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50) NOT NULL")]
        public string Category { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
