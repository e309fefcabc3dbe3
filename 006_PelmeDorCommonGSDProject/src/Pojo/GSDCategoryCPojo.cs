/*
 * Collects JSON sub-module entries under one named category and renders them as a JSON object.
 * AddData routes each entry by its SubCategoryName: an entry with a null or empty name goes into
 * ModuleList, and any other goes into the GSDSubCategoryCPojo stored under that name, which is
 * created on first use. ToView builds a new object whose own entries sit under the key
 * SubModuleList rather than ModuleList. Dispose tears it down, after which AddData fails on the
 * null collections.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.GSD.Project.Pojo {
  /// <summary>
  /// 模块,实体
  /// </summary>
  public class GSDCategoryCPojo : IPojo {
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 子分类实体列表
    /// </summary>
    public Dictionary<string, GSDSubCategoryCPojo> SubCategoryList = new();
    /// <summary>
    /// GSD端口子模块列表
    /// </summary>
    public List<JToken> ModuleList = new();
    /// <summary>
    /// Example: entries with SubCategoryName "X", "X" and none give one sub-category "X" holding
    /// two entries plus one entry in ModuleList. param must not be null, and entries are stored by
    /// reference.
    /// </summary>
    public void AddData(JToken param) {
      string subCategoryName = param.Value<string>("SubCategoryName");
      if(string.IsNullOrEmpty(subCategoryName)) {
        ModuleList.Add(param);
      } else {
        GSDSubCategoryCPojo subCategoryPojo = null;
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
    /// The SubCategoryList and SubModuleList keys are written only when non-empty, so an empty
    /// category renders as just its Name.
    /// </summary>
    public JToken ToView() {
      JToken subModuleObj = new JObject();
      subModuleObj["Name"] = Name;
      if(SubCategoryList != null && SubCategoryList.Count > 0) {
        JArray sonClassifyListArray = new();
        foreach(string subCategoryName in SubCategoryList.Keys) {
          GSDSubCategoryCPojo subCategoryPojo = SubCategoryList[subCategoryName];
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
          // Deep clones keep the returned view from sharing tokens with ModuleList, so editing one
          // leaves the other unchanged.
          JToken moduleObjClone = moduleObj.DeepClone();
          moduleListArray.Add(moduleObjClone);
        }
        subModuleObj["SubModuleList"] = moduleListArray;
      }
      return subModuleObj;
    }
    /// <summary>
    /// Each sub-category is disposed before the dictionary is cleared; ToView still runs afterwards
    /// and yields only a null Name.
    /// </summary>
    public void Dispose() {
      Name = null;
      if(SubCategoryList != null) {
        if(SubCategoryList.Count > 0) {
          foreach(string subClassifyName in SubCategoryList.Keys) {
            GSDSubCategoryCPojo subClassify = SubCategoryList[subClassifyName];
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
