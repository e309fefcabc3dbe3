/*
 * Keeps a last-in-first-out stack of WinForms controls on top of a separately set root control.
 * Push and Pop change only the stack, and Peek returns the top control, falling back to RootGUI
 * once the stack is empty. The task and logging components reach the UI thread through
 * RootGUI.BeginInvoke. Dispose empties the stack and drops both references, and nothing recreates
 * the stack, so Push, Peek and Pop are not usable afterwards.
 */
using Mimevan.Tools.Config.Local;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TorvoLin
{
     /// <summary>
     /// GUI栈
     /// </summary>
     [AppConfig(Name = "GUIStack", Type = typeof(IGUIStack))]
     public class GUIStackImpl : IGUIStack, IDisposable
     {
          private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

          /// <summary>
          /// GUI线程ID
          /// </summary>
          public int GUIThreadId { get => __GUIThreadId; set => __GUIThreadId = value; }

          private int __GUIThreadId = 0;

          /// <summary>
          /// 根GUI
          /// </summary>
          public Control RootGUI { get => __RootGUI; set => __RootGUI = value; }

          private Control __RootGUI = null;

          /// <summary>
          /// GUI栈
          /// </summary>
          private Stack<Control> __GUIStack = new Stack<Control>();

          /// <summary>
          /// 添加GUI
          /// </summary>
          /// <param name="param">需要添加的GUI</param>
          public void Push(Control param)
          {
               __GUIStack.Push(param);
          }

          /// <summary>
          /// 获取当前最顶条目
          /// </summary>
          /// <returns></returns>
          public Control Peek()
          {
               if (__GUIStack.Count > 0)
               {
                    return __GUIStack.Peek();
               }
               else
               {
                    return __RootGUI;
               }
          }

          /// <summary>
          /// 移除当前最顶条目
          /// </summary>
          public void Pop()
          {
               // Stack<T>.Pop throws InvalidOperationException on an empty stack, and there is no
               // fallback to the root here as in Peek, so each Pop must match an earlier Push.
               __GUIStack.Pop();
          }

          public void Dispose()
          {
               if (__GUIStack != null)
               {
                    if (__GUIStack.Count > 0)
                    {
                         __GUIStack.Clear();
                    }

                    __GUIStack = null;
               }

               if (__RootGUI != null)
               {
                    __RootGUI = null;
               }

          }

     }

}
