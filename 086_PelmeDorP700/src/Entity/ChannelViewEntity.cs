using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 信号点视图模型
    /// </summary>
    public class ChannelViewEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        public string Id { set; get; }

        /// <summary>
        /// 所属一次模块Id
        /// </summary>
        public string ParentId { set; get; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 信号种类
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
        /// 信号类型
        /// </summary>
        public int SignalType { set; get; }

        /// <summary>
        /// 输入输出类型
        /// </summary>
        public int IOType { set; get; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { set; get; }

        /// <summary>
        /// 内型类型
        /// </summary>
        public int ChannelType { set; get; }

        /// <summary>
        /// 滤波时间
        /// </summary>
        public string WaveFilter { set; get; }

        /// <summary>
        /// 范围下限
        /// </summary>
        public string LowerLimit { set; get; }

        /// <summary>
        /// 范围上限
        /// </summary>
        public string UpperLimit { set; get; }

        /// <summary>
        /// 是否发布
        /// </summary>
        public bool OPC { set; get; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int OrderNumber { set; get; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { set; get; }


    }
}
