namespace PelmeDor.Common.GSD.Project.Entity
{
    /// <summary>
    /// GSD子模块表现层实体
    /// </summary>
    public class GSDSubModuleViewEntity
    {
        /// <summary>
        /// GSD子模块标识
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 父模块标识
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 名称引用
        /// </summary>
        public string NameTextId { get; set; }

        /// <summary>
        /// 类别引用
        /// </summary>
        public string CategoryGSDId { get; set; }

        /// <summary>
        /// 类别文本引用
        /// </summary>
        public string CategoryTextId { get; set; }

        /// <summary>
        /// 子类别引用
        /// </summary>
        public string SubCategoryGSDId { get; set; }

        /// <summary>
        /// 子类别文本引用
        /// </summary>
        public string SubCategoryTextId { get; set; }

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
