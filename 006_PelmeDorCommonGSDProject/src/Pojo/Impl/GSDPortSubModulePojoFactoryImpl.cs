/*
 * Builds a GSDPortSubModulePojo by giving a deep clone of each array element to AddData, so the
 * pojo holds no caller tokens; a null or empty array returns null.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Pojo.Impl {
  /// <summary>
  /// GSD接口转换器
  /// </summary>
  public class GSDPortSubModulePojoFactoryImpl : IGSDPortSubModulePojoFactory {
    public GSDPortSubModulePojo Generate(JArray param) {
      GSDPortSubModulePojo pojo = null;
      if(param != null && param.Count > 0) {
        pojo = new();
        foreach(JToken moduleObj in param) {
          JToken moduleObjClone = moduleObj.DeepClone();
          pojo.AddData(moduleObjClone);
        }
      }
      return pojo;
    }
  }
}
