namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// 通道中心实体
    /// </summary>
    [System.Data.Linq.Mapping.Table(Name = "loc_hubs")]
    public class LOCHubEntity
    {
        /// <summary>
        /// 配置标识
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50) NOT NULL")]
        public string Id { get; set; }

        /// <summary>
        /// 所属父节点的标识
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "name", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Name { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
    }
}
