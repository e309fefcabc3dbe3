/*
 * Collects JSON module entries under one named category and renders them as a JSON object. AddData
 * routes each entry by its SubCategoryName: an entry with a null or empty name goes into
 * ModuleList, and any other goes into the SubCategoryPojo stored under that name, which is created
 * on first use. ToView turns that state into a new object with Name, SubCategoryList and
 * ModuleList. Dispose tears the state down, and after that AddData can no longer be called because
 * its collections are null.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.GSD.Project.Pojo {
  /// <summary>
  /// 模块,实体
  /// </summary>
  public class CategoryPojo : IPojo {
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 子分类实体列表
    /// </summary>
    public Dictionary<string, SubCategoryPojo> SubCategoryList = new();
    /// <summary>
    /// GSD端口子模块列表
    /// </summary>
    public List<JToken> ModuleList = new();
    /// <summary>
    /// Example: entries with SubCategoryName "X", then "X" again, then none, leave one sub-category
    /// "X" holding two entries and one entry in ModuleList. Entries are kept by reference, and
    /// param must not be null because Value is called on it first.
    /// </summary>
    public void AddData(JToken param) {
      string subCategoryName = param.Value<string>("SubCategoryName");
      if(string.IsNullOrEmpty(subCategoryName)) {
        ModuleList.Add(param);
      } else {
        SubCategoryPojo subCategoryPojo = null;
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
    /// Each array key is written only when it has something to hold, so an empty category renders
    /// as just a Name property; readers must treat SubCategoryList and ModuleList as optional.
    /// </summary>
    public JToken ToView() {
      JToken subModuleObj = new JObject();
      subModuleObj["Name"] = Name;
      if(SubCategoryList != null && SubCategoryList.Count > 0) {
        JArray sonClassifyListArray = new();
        foreach(string subCategoryName in SubCategoryList.Keys) {
          SubCategoryPojo subCategoryPojo = SubCategoryList[subCategoryName];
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
          // Deep clones keep the returned view detached from the stored entries, so editing one
          // does not change the other.
          JToken moduleObjClone = moduleObj.DeepClone();
          moduleListArray.Add(moduleObjClone);
        }
        subModuleObj["ModuleList"] = moduleListArray;
      }
      return subModuleObj;
    }
    /// <summary>
    /// Children are disposed before the dictionary is cleared; ToView still works afterwards and
    /// returns an object whose Name is null.
    /// </summary>
    public void Dispose() {
      Name = null;
      if(SubCategoryList != null) {
        if(SubCategoryList.Count > 0) {
          foreach(string subClassifyName in SubCategoryList.Keys) {
            SubCategoryPojo subClassify = SubCategoryList[subClassifyName];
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
