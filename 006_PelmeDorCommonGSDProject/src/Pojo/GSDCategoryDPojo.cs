/*
 * Collects JSON port sub-module entries under one named category and renders them as a JSON
 * object. AddData routes each entry by its SubCategoryName: an entry with a null or empty name
 * goes into ModuleList, and any other goes into the GSDSubCategoryDPojo stored under that name,
 * which is created on first use. ToView builds a new object whose own entries appear under the key
 * PortSubModuleList. Dispose tears it down, after which AddData fails on the null collections.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.GSD.Project.Pojo {
  /// <summary>
  /// 模块,实体
  /// </summary>
  public class GSDCategoryDPojo : IPojo {
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 子分类实体列表
    /// </summary>
    public Dictionary<string, GSDSubCategoryDPojo> SubCategoryList = new();
    /// <summary>
    /// GSD端口子模块列表
    /// </summary>
    public List<JToken> ModuleList = new();
    /// <summary>
    /// Example: entries with SubCategoryName "X", "X" and none give one sub-category "X" holding
    /// two entries plus one entry in ModuleList. param must not be null, and entries are kept by
    /// reference.
    /// </summary>
    public void AddData(JToken param) {
      string subCategoryName = param.Value<string>("SubCategoryName");
      if(string.IsNullOrEmpty(subCategoryName)) {
        ModuleList.Add(param);
      } else {
        GSDSubCategoryDPojo subCategoryPojo = null;
        if(SubCategoryList.ContainsKey(subCategoryName)) {
          subCategoryPojo = SubCategoryList[subCategoryName];
        } else {
          subCategoryPojo = new();
          subCategoryPojo.Name = subCategoryName;
          SubCategoryList.Add(subCategoryName, subCategoryPojo);
        }
        subCategoryPojo.AddData(param);
      }
    }
    /// <summary>
    /// The SubCategoryList and PortSubModuleList keys are added only when non-empty, so an empty
    /// category renders as just its Name.
    /// </summary>
    public JToken ToView() {
      JToken subModuleObj = new JObject();
      subModuleObj["Name"] = Name;
      if(SubCategoryList != null && SubCategoryList.Count > 0) {
        JArray sonClassifyListArray = new();
        foreach(string subCategoryName in SubCategoryList.Keys) {
          GSDSubCategoryDPojo subCategoryPojo = SubCategoryList[subCategoryName];
          JToken subCategoryObj = subCategoryPojo.ToView();
          if(subCategoryObj != null) {
            sonClassifyListArray.Add(subCategoryObj);
          }
        }
        if(sonClassifyListArray.Count > 0) {
          subModuleObj["SubCategoryList"] = sonClassifyListArray;
        }
      }
      if(ModuleList != null && ModuleList.Count > 0) {
        JArray moduleListArray = new();
        foreach(JToken moduleObj in ModuleList) {
          // Cloning separates the view from the stored tokens, so changes to the returned JSON do
          // not alter this pojo.
          JToken moduleObjClone = moduleObj.DeepClone();
          moduleListArray.Add(moduleObjClone);
        }
        subModuleObj["PortSubModuleList"] = moduleListArray;
      }
      return subModuleObj;
    }
    /// <summary>
    /// Sub-categories are disposed first and the dictionary is cleared afterwards; a later ToView
    /// returns only a null Name.
    /// </summary>
    public void Dispose() {
      Name = null;
      if(SubCategoryList != null) {
        if(SubCategoryList.Count > 0) {
          foreach(string subClassifyName in SubCategoryList.Keys) {
            GSDSubCategoryDPojo subClassify = SubCategoryList[subClassifyName];
            if(subClassify != null) {
              subClassify.Dispose();
            }
          }
          SubCategoryList.Clear();
        }
        SubCategoryList = null;
      }
      if(ModuleList != null) {
        if(ModuleList.Count > 0) {
          ModuleList.Clear();
        }
        ModuleList = null;
      }
    }
  }
}
