/*
 * Forms the top of a two-level grouping of JSON module entries. AddData files each entry by
 * CategoryName into a GSDCategoryBPojo, which in turn files it by SubCategoryName, while entries
 * with no category name stay in ModuleList. ToView walks the same tree to build a fresh JSON
 * object with CategoryList and ModuleList arrays, and Dispose clears the tree recursively.
 * GSDModulePojoFactoryImpl fills it from a JSON array.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.GSD.Project.Pojo {
  /// <summary>
  /// GSD模块,实体
  /// </summary>
  public class GSDModulePojo : IPojo {
    /// <summary>
    /// 子模块列表
    /// </summary>
    public Dictionary<string, GSDCategoryBPojo> CategoryList = new();
    /// <summary>
    /// 模块列表
    /// </summary>
    public List<JToken> ModuleList = new();
    /// <summary>
    /// Example: an entry with CategoryName "A" and SubCategoryName "S" ends up in
    /// CategoryList["A"].SubCategoryList["S"], one with only "A" ends up in
    /// CategoryList["A"].ModuleList, and one with neither stays here in ModuleList. Each category's
    /// Name always equals its dictionary key.
    /// </summary>
    public void AddData(JToken param) {
      string categoryName = param.Value<string>("CategoryName");
      if(string.IsNullOrEmpty(categoryName)) {
        ModuleList.Add(param);
      } else {
        GSDCategoryBPojo categoryPojo = null;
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
    /// Unlike the category views, no Name key is written here; with no entries at all, the result
    /// is an empty object.
    /// </summary>
    public JToken ToView() {
      JToken moduleObj = new JObject();
      if(CategoryList != null && CategoryList.Count > 0) {
        JArray categoryArray = new();
        foreach(string categoryName in CategoryList.Keys) {
          GSDCategoryBPojo categoryPojo = CategoryList[categoryName];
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
          // Top-level entries are deep-cloned so the view shares no tokens with this pojo.
          JToken subModuleObjClone = subModuleObj.DeepClone();
          moduleListArray.Add(subModuleObjClone);
        }
        moduleObj["ModuleList"] = moduleListArray;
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
            GSDCategoryBPojo categoryPojo = CategoryList[categoryName];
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
