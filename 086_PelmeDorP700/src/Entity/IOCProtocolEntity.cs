using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 本地通道控制器协议视图模型
    /// </summary>
    [Table(Name = "ioc_protocols")]
    public class IOCProtocolEntity
    {
        /// <summary>
        /// 父级Id
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string ParentId { set; get; }

        /// <summary>
        /// 本地通道控制器类
        /// </summary>
        [Column(Name = "ioc_type", DbType = "VARCHAR(50) NOT NULL")]
        public string IOCType { set; get; }

        /// <summary>
        /// 本地通道控制器名称 
        /// </summary>
        [Column(Name = "ioc_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string IOCTypeName { set; get; }

        /// <summary>
        /// 拓扑单元Id 
        /// </summary>
        [Column(Name = "grand_parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string GrandParentId { set; get; }
    }
}
