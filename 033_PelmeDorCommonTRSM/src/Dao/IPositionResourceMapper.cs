using System;
namespace PelmeDor.Common.TRSM.Dao {
   /// <summary>
   /// 位置资源数据访问接口
   /// </summary>
   public interface IPositionResourceMapper {
      /// <summary>
      /// 更新数据唯一标识
      /// </summary>
      /// <param name="resourceId">位置资源唯一标识</param>
      /// <param name="dataId">数据唯一标识</param>
      void UpdateDataId(String resourceId, String dataId);
   }
}
