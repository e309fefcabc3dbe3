using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.CompilerServices;
using PelmeDor.Common.TRSM.Service;
namespace PelmeDor.Common.TRSM.Controller {
   /// <summary>
   /// 位置资源服务控制器类
   /// </summary>
   [AppController("/Position")]
   public class PositionResourceController {
      /// <summary>
      /// 位置资源服务
      /// </summary>
      [AppResource("PositionResourceService")]
      public IPositionResourceService ResourceService;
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
      [AppUri("AddResource")]
      public void AddResource([AppParameter]JToken param) {
         // The service assigns a new GUID id and ignores any Id sent in the request.
         ResourceService.AddResource(param);
      }
      /// <summary>
      /// 分配资源对象
      /// </summary>
      /// <param name="param">
      /// ResourceId: 资源唯一标识
      /// DataId: 数据唯一标识
      /// </param>
      [AppUri("AllocResource")]
      public void AllocResource([AppParameter]JToken param) {
         // An empty DataId frees the slot instead of assigning it.
         ResourceService.AllocResource(param);
      }
      /// <summary>
      /// 释放资源对象
      /// </summary>
      /// <param name="param">资源唯一标识</param>
      [AppUri("FreeResource")]
      public void FreeResource([AppParameter]String param) {
         // The parameter is the slot id, not a data id.
         ResourceService.FreeResource(param);
      }
      /// <summary>
      /// 获取资源
      /// </summary>
      /// <param name="param">资源唯一标识</param>
      /// <returns>资源</returns>
      [AppUri("GetResource")]
      public JToken GetResource([AppParameter]String param) {
         // Returns null when no slot has this id.
         return ResourceService.GetResource(param);
      }
      /// <summary>
      /// 获取自由资源对象
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// </param>
      /// <returns>资源</returns>
      [AppUri("GetFreeResource")]
      public JToken GetFreeResource([AppParameter]JToken param) {
         // Returns the free slot with the lowest order number, or null when none is left.
         return ResourceService.GetFreeResource(param);
      }
      /// <summary>
      /// 通过名称获取资源对象
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// Name: 名称
      /// </param>
      /// <returns>资源</returns>
      [AppUri("GetResourceByKey")]
      public JToken GetResourceByKey([AppParameter]JToken param) {
         // Name is always matched; Category is ignored when it is empty.
         return ResourceService.GetResourceByKey(param);
      }
      /// <summary>
      /// 通过数据唯一标识获取资源
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// DataId: 数据唯一标识
      /// </param>
      /// <returns>资源</returns>
      [AppUri("GetResourceByDataId")]
      public JToken GetResourceByDataId([AppParameter]JToken param) {
         // Returns one slot holding this data id under the parent, or null.
         return ResourceService.GetResourceByDataId(param);
      }
      /// <summary>
      /// 获取自由资源列表
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// </param>
      /// <returns>资源列表</returns>
      [AppUri("GetFreeResourceList")]
      public JArray GetFreeResourceList([AppParameter]JToken param) {
         // Returns null, not an empty array, when there are no free slots.
         return ResourceService.GetFreeResourceList(param);
      }
      /// <summary>
      /// 删除资源列表
      /// </summary>
      /// <param name="param">父资源唯一标识</param>
      [AppUri("DeleteResourceList")]
      public void DeleteResourceList([AppParameter]String param) {
         // The parameter is a parent id; all of its slots are removed.
         ResourceService.DeleteResourceList(param);
      }
      /// <summary>
      /// 清除资源列表
      /// </summary>
      [AppUri("ClearResourceList")]
      public void ClearResourceList() {
         // Removes every slot under every parent.
         ResourceService.ClearResourceList();
      }
   }
}
