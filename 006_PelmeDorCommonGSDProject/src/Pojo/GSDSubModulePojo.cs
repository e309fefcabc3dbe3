/*
 * Forms the top of a two-level grouping of JSON sub-module entries. AddData files each entry by
 * CategoryName into a GSDCategoryCPojo, which files it again by SubCategoryName, while entries
 * with no category name stay in ModuleList. ToView rebuilds the tree as a fresh JSON object with
 * CategoryList and SubModuleList arrays, and Dispose clears the tree recursively.
 * GSDSubModulePojoFactoryImpl fills it from a JSON array.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.GSD.Project.Pojo {
  /// <summary>
  /// GSD子模块,实体
  /// </summary>
  public class GSDSubModulePojo : IPojo {
    /// <summary>
    /// 子模块列表
    /// </summary>
    public Dictionary<string, GSDCategoryCPojo> CategoryList = new();
    /// <summary>
    /// GSD端口模块列表
    /// </summary>
    public List<JToken> ModuleList = new();
    /// <summary>
    /// Example: an entry with CategoryName "A" and SubCategoryName "S" goes to
    /// CategoryList["A"].SubCategoryList["S"], one with only "A" goes to
    /// CategoryList["A"].ModuleList, and one with neither stays in ModuleList here. Each category's
    /// Name always equals its key.
    /// </summary>
    public void AddData(JToken param) {
      string categoryName = param.Value<string>("CategoryName");
      if(string.IsNullOrEmpty(categoryName)) {
        ModuleList.Add(param);
      } else {
        GSDCategoryCPojo categoryPojo = null;
        if(CategoryList.ContainsKey(categoryName)) {
          categoryPojo = CategoryList[categoryName];
        } else {
          categoryPojo = new();
          categoryPojo.Name = categoryName;
          CategoryList.Add(categoryName, categoryPojo);
        }
        categoryPojo.AddData(param);
      }
    }
    /// <summary>
    /// No Name key exists at this level, and each array key is written only when non-empty, so a
    /// pojo with no entries renders as an empty object.
    /// </summary>
    public JToken ToView() {
      JToken moduleObj = new JObject();
      if(CategoryList != null && CategoryList.Count > 0) {
        JArray categoryArray = new();
        foreach(string categoryName in CategoryList.Keys) {
          GSDCategoryCPojo categoryPojo = CategoryList[categoryName];
          JToken categoryObj = categoryPojo.ToView();
          if(categoryObj != null) {
            categoryArray.Add(categoryObj);
          }
        }
        if(categoryArray.Count > 0) {
          moduleObj["CategoryList"] = categoryArray;
        }
      }
      if(ModuleList != null && ModuleList.Count > 0) {
        JArray moduleListArray = new();
        foreach(JToken subModuleObj in ModuleList) {
          // Deep clones keep the view separate from the stored entries.
          JToken subModuleObjClone = subModuleObj.DeepClone();
          moduleListArray.Add(subModuleObjClone);
        }
        moduleObj["SubModuleList"] = moduleListArray;
      }
      return moduleObj;
    }
    /// <summary>
    /// After this runs, AddData throws on the null collections, while ToView returns an empty
    /// object.
    /// </summary>
    public void Dispose() {
      if(CategoryList != null) {
        if(CategoryList.Count > 0) {
          foreach(string categoryName in CategoryList.Keys) {
            GSDCategoryCPojo categoryPojo = CategoryList[categoryName];
            if(categoryPojo != null) {
              categoryPojo.Dispose();
            }
          }
          CategoryList.Clear();
        }
        CategoryList = null;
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
