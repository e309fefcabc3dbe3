/*
 * Forwards log messages to whichever ILoggerGUI is assigned to LoggerGUI, marshalling each call
 * onto the UI thread of GUIStack.RootGUI with BeginInvoke. With no target set, ShowMessage drops
 * the message. An exception from the target is logged with its type name and kept out of the UI
 * thread's message loop.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using System;
using System.Windows.Forms;

namespace TorvoLin
{
     /// <summary>
     /// 日志界面代理
     /// </summary>
     [AppConfig(Names = new String[] { "LoggerGUI", "LoggerGUIProxy" }, Types = new Type[] { typeof(ILoggerGUIProxy), typeof(ILoggerGUI) })]
     public class LoggerGUIProxyImpl : ILoggerGUIProxy, ILoggerGUI, IDisposable
     {
          private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

          private ILoggerGUI __LoggerGUI;

          /// <summary>
          /// 界面栈
          /// </summary>
          [AppResource("GUIStack")]
          public IGUIStack GUIStack;

          /// <summary>
          /// 日志输出GUI
          /// </summary>
          public ILoggerGUI LoggerGUI { get => __LoggerGUI; set => __LoggerGUI = value; }

          /// <summary>
          /// 输出日志
          /// </summary>
          /// <param name="message">需要输出的日志</param>
          public void ShowMessage(string message)
          {

               ILoggerGUI loggerGUI = __LoggerGUI;
               if (loggerGUI != null)
               {
                    /* 打印日志消息 */
                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                         try
                         {
                              // The target is captured when the call is posted, so a later
                              // Dispose does not clear it for this call.
                              loggerGUI.ShowMessage(message);
                         }
                         catch (Exception ex)
                         {
                              Type type = loggerGUI.GetType();
                              String typeName = type.FullName;
                              log.Error(ex, "日志界面显示错误: LoggerGUI: {0}", typeName);
                         }

                         // This pumps pending window messages after each forwarded message, so the
                         // target can repaint while the UI thread is otherwise busy.
                         Application.DoEvents();
                    }));
               }
          }

          public void Dispose()
          {
               // Clearing __LoggerGUI too makes later ShowMessage calls return before they touch
               // the null GUIStack.
               GUIStack = null;
               __LoggerGUI = null;
          }

     }
}
