using System;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.SQLite;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    /// <summary>
    /// 资源信息扩展数据库上下文类
    /// </summary>
    [AppRepositoryAttribute(Names = new string [] { "ResourceInfoExtendDbContext" }, Types = new Type[] { typeof(ResourceInfoExtendDbContext) })]
    public class ResourceInfoExtendDbContext : BaseSQLiteDbContext<ResourceInfoExtendEntity>
    {
    }
}
