/*
 * Forms the top of a two-level grouping of JSON port sub-module entries. AddData files each entry
 * by CategoryName into a GSDCategoryDPojo, which files it again by SubCategoryName, while entries
 * with no category name stay in ModuleList. ToView rebuilds the tree as a fresh JSON object with
 * CategoryList and PortSubModuleList arrays, and Dispose clears the tree recursively.
 * GSDPortSubModulePojoFactoryImpl fills it from a JSON array.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.GSD.Project.Pojo {
  /// <summary>
  /// GSD端口子模块,实体
  /// </summary>
  public class GSDPortSubModulePojo : IPojo {
    /// <summary>
    /// 子模块列表
    /// </summary>
    public Dictionary<string, GSDCategoryDPojo> CategoryList = new();
    /// <summary>
    /// GSD端口模块列表
    /// </summary>
    public List<JToken> ModuleList = new();
    /// <summary>
    /// Example: an entry with CategoryName "A" and SubCategoryName "S" lands in
    /// CategoryList["A"].SubCategoryList["S"], one with only "A" lands in
    /// CategoryList["A"].ModuleList, and one with neither stays in ModuleList here. Each category's
    /// Name always matches its key.
    /// </summary>
    public void AddData(JToken param) {
      string categoryName = param.Value<string>("CategoryName");
      if(string.IsNullOrEmpty(categoryName)) {
        ModuleList.Add(param);
      } else {
        GSDCategoryDPojo categoryPojo = null;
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
    /// No Name key is written at this level, and each array key appears only when non-empty, so a
    /// pojo with no entries renders as an empty object.
    /// </summary>
    public JToken ToView() {
      JToken moduleObj = new JObject();
      if(CategoryList != null && CategoryList.Count > 0) {
        JArray categoryArray = new();
        foreach(string categoryName in CategoryList.Keys) {
          GSDCategoryDPojo categoryPojo = CategoryList[categoryName];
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
          // Cloning keeps the returned view from sharing tokens with ModuleList.
          JToken subModuleObjClone = subModuleObj.DeepClone();
          moduleListArray.Add(subModuleObjClone);
        }
        moduleObj["PortSubModuleList"] = moduleListArray;
      }
      return moduleObj;
    }
    /// <summary>
    /// After this runs, AddData throws on the null collections; ToView returns an empty object.
    /// </summary>
    public void Dispose() {
      if(CategoryList != null) {
        if(CategoryList.Count > 0) {
          foreach(string categoryName in CategoryList.Keys) {
            GSDCategoryDPojo categoryPojo = CategoryList[categoryName];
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
