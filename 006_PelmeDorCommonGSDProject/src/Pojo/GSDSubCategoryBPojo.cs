/*
 * Holds the JSON entries that share one category and sub-category name, the deepest level of the
 * module tree. It renders them as an object with Name and a ModuleList array.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.GSD.Project.Pojo {
  /// <summary>
  /// 子分类,实体
  /// </summary>
  public class GSDSubCategoryBPojo : IPojo {
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// GSD端口子模块列表
    /// </summary>
    public List<JToken> ModuleList = new();
    /// <summary>
    /// Null entries are dropped; all others are stored by reference, not copied.
    /// </summary>
    public void AddData(JToken param) {
      if(param != default) {
        ModuleList.Add(param);
      }
    }
    /// <summary>
    /// The ModuleList key is left out when there are no entries, so the view can be just a Name;
    /// stored entries are deep-cloned into the view.
    /// </summary>
    public JToken ToView() {
      JToken subModuleObj = new JObject();
      subModuleObj["Name"] = Name;
      if(ModuleList != null && ModuleList.Count > 0) {
        JArray moduleListArray = new();
        foreach(JToken moduleObj in ModuleList) {
          JToken moduleObjClone = moduleObj.DeepClone();
          moduleListArray.Add(moduleObjClone);
        }
        subModuleObj["ModuleList"] = moduleListArray;
      }
      return subModuleObj;
    }
    public void Dispose() {
      Name = null;
      if(ModuleList != null) {
        if(ModuleList.Count > 0) {
          ModuleList.Clear();
        }
        ModuleList = null;
      }
    }
  }
}
