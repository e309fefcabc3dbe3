namespace PelmeDor.Common.TRSM {
   /// <summary>
   /// 组件模块类
   /// </summary>
   public static class PositionModule {
      /// <summary>
      /// 获取代码
      /// </summary>
      /// <returns>代码</returns>
      public static int GetCode() {
         // The code is the runtime hash of the assembly name, so it is not guaranteed to stay the
         // same across runtimes or processes.
         return "PelmeDor.Common.Position".GetHashCode();
      }
   }
}
