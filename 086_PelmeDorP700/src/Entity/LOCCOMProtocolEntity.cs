using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Data.Linq.Mapping;

namespace PelmeDor.P700.Entity
{
    /// <summary>
    /// 本地链路通讯管理单元协议视图模型
    /// </summary>
    [Table(Name = "loc_com_protocols")]
    public class LOCCOMProtocolEntity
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
        /// 通讯口类型
        /// </summary>
        [Column(Name = "port_type", DbType = "VARCHAR(50) NOT NULL")]
        public string PortType { set; get; }

        /// <summary>
        /// 口类型名称
        /// </summary>
        [Column(Name = "port_type_name", DbType = "VARCHAR(50) NOT NULL")]
        public string PortTypeName { set; get; }

        /// <summary>
        /// 口路径
        /// </summary>
        [Column(Name = "path", DbType = "VARCHAR(50) NOT NULL")]
        public string Path { set; get; }

        /// <summary>
        /// 端口指定波特率
        /// </summary>
        [Column(Name = "baudrate", DbType = "VARCHAR(50) NOT NULL")]
        public string BaudRate { set; get; }

        /// <summary>
        /// 端口指定数据位
        /// </summary>
        [Column(Name = "databit", DbType = "VARCHAR(50) NOT NULL")]
        public string DataBit { set; get; }

        /// <summary>
        /// 端口指定校验位
        /// </summary>
        [Column(Name = "checkbit", DbType = "VARCHAR(50) NOT NULL")]
        public string CheckBit { set; get; }

        /// <summary>
        /// 端口指定停止位
        /// </summary>
        [Column(Name = "stopbit", DbType = "VARCHAR(50) NOT NULL")]
        public string StopBit { set; get; }

        /// <summary>
        /// 端口指定超时位
        /// </summary>
        [Column(Name = "timeout", DbType = "VARCHAR(50) NOT NULL")]
        public string Timeout { set; get; }

        /// <summary>
        /// 是否使能端口
        /// </summary>
        [Column(Name = "enable", DbType = "VARCHAR(50) NOT NULL")]
        public bool Enable { set; get; }

        /// <summary>
        /// 排序号
        /// </summary>
        [Column(Name = "order_number", DbType = "VARCHAR(50) NOT NULL")]
        public int OrderNumber { set; get; }

    }
}
