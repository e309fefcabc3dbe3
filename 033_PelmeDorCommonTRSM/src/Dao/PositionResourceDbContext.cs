using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.Common.TRSM.Entity;
namespace PelmeDor.Common.TRSM.Dao {
   /// <summary>
   /// 位置资源数据库操作类
   /// </summary>
   [AppRepository(Name = "PositionResourceDbContext", Type = typeof(PositionResourceDbContext))]
   public class PositionResourceDbContext : BaseSQLiteDbContext<PositionResourceEntity> {
   }
}
