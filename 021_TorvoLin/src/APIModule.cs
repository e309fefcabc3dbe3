namespace TorvoLin
{
     /// <summary>
     /// API模块
     /// </summary>
     public static class APIModule
     {
          /// <summary>
          /// 获取模块代码
          /// </summary>
          /// <returns>模块代码</returns>
          public static int GetCode()
          {
               // The code comes from the string's hash, so it matches only within one process;
               // .NET Framework does not promise equal string hashes across versions or platforms.
               return "TorvoLin.API".GetHashCode();
          }
     }
}
