/*
 * Supplies IPojo members that do nothing: AddData ignores its input, ToView returns null and
 * Dispose frees nothing.
 */
using Newtonsoft.Json.Linq;



namespace PelmeDor.Common.GSD.Project.Pojo {
  /// <summary>
  /// 基础实体
  /// </summary>
  public abstract class BasePojo : IPojo {
    public virtual void AddData(JToken param) {
    }
    public virtual JToken ToView() {
      return default;
    }
    public virtual void Dispose() {
    }
  }
}
