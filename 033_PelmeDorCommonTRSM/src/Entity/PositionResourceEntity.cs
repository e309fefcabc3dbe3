using System;
using System.Data.Linq.Mapping;
namespace PelmeDor.Common.TRSM.Entity {
   /// <summary>
   /// 位置资源实体类
   /// </summary>
   [Table(Name = "position_resources")]
   public class PositionResourceEntity {
      /// <summary>
      /// 唯一标识
      /// </summary>
      [Column(Name = "id", IsPrimaryKey = true, DbType = "VARCHAR(50)")]
      public String Id { get; set; }
      /// <summary>
      /// 父资源唯一标识
      /// </summary>
      [Column(Name = "parent_id", DbType = "VARCHAR(50) NOT NULL")]
      public String ParentId { get; set; }
      /// <summary>
      /// 类别
      /// </summary>
      [Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
      public String Category { get; set; }
      /// <summary>
      /// 名称
      /// </summary>
      [Column(Name = "name", DbType = "VARCHAR(30) NOT NULL")]
      public String Name { get; set; }
      /// <summary>
      /// 数据唯一标识
      /// </summary>
      [Column(Name = "data_id", DbType = "VARCHAR(50)", CanBeNull = true)]
      public String DataId { get; set; }
      /// <summary>
      /// 排序号
      /// </summary>
      [Column(Name = "order_number", DbType = "INTEGER DEFAULT 0")]
      public Int32 OrderNumber { get; set; }
      /// <summary>
      /// 描述
      /// </summary>
      [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
      public String Description{ get; set; }
   }
}
