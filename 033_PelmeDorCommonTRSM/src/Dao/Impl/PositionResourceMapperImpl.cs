/*
 * Builds one UPDATE statement for position_resources as text, setting or clearing data_id on the
 * row with the given id, and runs it through the inherited SqlRunner.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System;
using System.Text;
namespace PelmeDor.Common.TRSM.Dao.Impl {
   /// <summary>
   /// 位置资源数据访问实现类
   /// </summary>
   [AppRepository(Name = "PositionResourceMapper", Type = typeof(IPositionResourceMapper))]
   public class PositionResourceMapperImpl : BaseDao, IPositionResourceMapper {
      /// <summary>
      /// 更新数据唯一标识
      /// </summary>
      /// <param name="resourceId">资源唯一标识</param>
      /// <param name="dataId">数据唯一标识</param>
      public void UpdateDataId(String resourceId, String dataId) {
         StringBuilder wb = new StringBuilder("UPDATE position_resources SET data_id = ");
         // A null or empty dataId is stored as SQL NULL, which marks the resource free.
         if (String.IsNullOrEmpty(dataId)) {
            wb.Append("NULL");
         } else {
            wb.Append("'");
            // Single quotes are doubled so the value stays inside the literal.
            wb.Append(dataId.Replace("'", "''"));
            wb.Append("'");
         }
         wb.Append(" WHERE id = '");
         // A null resourceId appends nothing, giving WHERE id = ''.
         wb.Append(resourceId == null ? null : resourceId.Replace("'", "''"));
         wb.Append("'");
         this.SqlRunner.Update(wb.ToString());
      }
   }
}
