namespace PelmeDor.Common.GSD.Project.Entity
{
    /// <summary>
    /// GSD端口子模块表现层实体
    /// </summary>
    public class GSDPortSubModuleViewEntity
    {
        /// <summary>
        /// GSD端口子模块标识
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 父模块标识
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 支持的子插槽
        /// </summary>
        public string AllowedInSubSlots { get; set; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int OrderNumber { get; set; }
    }
}
