using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 本地通道控制器视图模型
    /// </summary>
    [Table(Name = "locs")]
    public class LOCEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column(Name = "id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string Id { set; get; }

        /// <summary>
        /// 父级Id
        /// </summary>
        [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
        public string ParentId { set; get; }

        /// <summary>
        /// 名字
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { set; get; }

        /// <summary>
        /// 本地通讯管理单元类型
        /// </summary>
        [Column(Name = "loc_type", DbType = "VARCHAR(50) NOT NULL")]
        public string LOCType { set; get; }

        /// <summary>
        /// 本地通讯管理单元预定义名称
        /// </summary>
        [Column(Name = "loc_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string LOCTypeName { set; get; }

        /// <summary>
        /// 本地通讯管理单元协议编码
        /// </summary>
        [Column(Name = "protocol", DbType = "VARCHAR(50) NOT NULL")]
        public string Protocol { set; get; }

        /// <summary>
        /// 排序号
        /// </summary>
        [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
        public int OrderNumber { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { set; get; }
    }
}
