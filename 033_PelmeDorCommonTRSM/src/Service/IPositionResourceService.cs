using System;
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.TRSM.Service {
   /// <summary>
   /// 位置资源服务接口
   /// </summary>
   public interface IPositionResourceService {
      /// <summary>
      /// 增加资源对象
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// Name: 名称
      /// OrderNumber: 排序号
      /// Description: 描述
      /// </param>
      void AddResource(JToken param);
      /// <summary>
      /// 分配资源对象
      /// </summary>
      /// <param name="param">
      /// ResourceId: 资源唯一标识
      /// DataId: 数据唯一标识
      /// </param>
      void AllocResource(JToken param);
      /// <summary>
      /// 释放资源对象
      /// </summary>
      /// <param name="param">资源唯一标识</param>
      void FreeResource(String param);
      /// <summary>
      /// 获取资源
      /// </summary>
      /// <param name="param">资源唯一标识</param>
      /// <returns>资源</returns>
      JToken GetResource(String param);
      /// <summary>
      /// 获取自由资源对象
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// </param>
      /// <returns>资源</returns>
      JToken GetFreeResource(JToken param);
      /// <summary>
      /// 通过键获取资源对象
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// Name: 名称
      /// </param>
      /// <returns>资源</returns>
      JToken GetResourceByKey(JToken param);
      /// <summary>
      /// 通过数据唯一标识获取资源
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// DataId: 数据唯一标识
      /// </param>
      /// <returns>资源</returns>
      JToken GetResourceByDataId(JToken param);
      /// <summary>
      /// 获取自由资源列表
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// </param>
      /// <returns>资源列表</returns>
      JArray GetFreeResourceList(JToken param);
      /// <summary>
      /// 删除资源列表
      /// </summary>
      /// <param name="param">父资源唯一标识</param>
      void DeleteResourceList(String param);
      /// <summary>
      /// 清除资源列表
      /// </summary>
      void ClearResourceList();
   }
}
