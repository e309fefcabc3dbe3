using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 信号点组视图模型
    /// </summary>
    public class ChannelGroupViewEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        public string Id { set; get; }

        /// <summary>
        /// 所属本地通道控制器Id
        /// </summary>
        public string ParentId { set; get; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Category { set; get; }

        /// <summary>
        /// 模块类型
        /// </summary>
        public string ModuleType { set; get; }

        /// <summary>
        /// 模块类型名称
        /// </summary>
        public string ModuleTypeName { set; get; }

        /// <summary>
        /// 布置位置id
        /// </summary>
        public string PositionId { set; get; }

        /// <summary>
        /// 布置位置名称
        /// </summary>
        public string PositionName { set; get; }

        /// <summary>
        /// 开关量输出通道数
        /// </summary>
        public int DOCount { set; get; }

        /// <summary>
        /// 开关量输入通道数
        /// </summary>
        public int DICount { set; get; }

        /// <summary>
        /// 模拟量输出通道数
        /// </summary>
        public int AOCount { set; get; }

        /// <summary>
        /// 模拟量输入通道数
        /// </summary>
        public int AICount { set; get; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { set; get; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int OrderNumber { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description { set; get; }
    }
}
