/*
 * Tracks one current ITApp in a static field and controls its lifecycle. Startup shuts down the
 * previous app, registers the new one and starts it. Shutdown unregisters the current app before
 * stopping it. Exceptions from an app's own Startup or Shutdown are logged, not rethrown.
 */
using System;

namespace TorvoLin
{
     /// <summary>
     /// 应用管理器
     /// </summary>
     public static class TAppManager
     {
          private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

          /// <summary>
          /// 获取/设置 当前应用
          /// </summary>
          public static ITApp TApp
          {
               get { return __TApp; }
               // Assigning shuts down the previous app but does not start the new one; only
               // Startup starts an app.
               set
               {
                    ITApp app = value;
                    Shutdown();
                    __TApp = app;
               }
          }

          private static ITApp __TApp = null;

          /// <summary>
          /// 启动应用
          /// </summary>
          /// <param name="app">需要启动的应用</param>
          public static void Startup(ITApp app)
          {
               /* 验证 */
               if (app == null)
               {
                    throw new ArgumentNullException("需要启动的应用不允许为空");
               }

               /* 关闭当前应用 */
               Shutdown();

               /* 设置应用 */
               __TApp = app;

               /* 启动应用 */
               try
               {
                    // If this throws, the app stays registered as current even though it did not
                    // start.
                    app.Startup();
               }
               catch (Exception ex)
               {
                    Type type = app.GetType();
                    String TypeName = type.FullName;
                    log.Error(ex, "未能成功启动当前应用: {0}", TypeName);
               }

          }

          /// <summary>
          /// 关闭应用
          /// </summary>
          public static void Shutdown()
          {
               ITApp app = __TApp;
               // The field is cleared before app.Shutdown runs, so the app is unregistered even if
               // its Shutdown throws, and a second Shutdown call does nothing.
               __TApp = null;

               if (app != null)
               {
                    try
                    {
                         app.Shutdown();
                    }
                    catch (Exception ex)
                    {
                         Type type = app.GetType();
                         String typeName = type.FullName;
                         log.Error(ex, "未能成功关闭当前应用: {0}", typeName);
                    }
               }
          }

     }
}
