/*
 * Holds a string-to-string cache shared across threads under one lock. GetText returns the stored
 * value, or null. AddText stores a pair only when both parts are non-empty and the name is not yet
 * present. LanguageHelperImpl fills it with keys of the form language:name.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Config.Local;

namespace TorvoLin
{
     /// <summary>
     /// 语言文本缓存
     /// </summary>
     [AppConfig(Name = "LanguageBuffer", Type = typeof(ILanguageBuffer))]
     public class LanguageBufferImpl : ILanguageBuffer, IDisposable
     {
          private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

          private Dictionary<String, String> __BufferList = new Dictionary<String, String>();

          /// <summary>
          /// 锁对象
          /// </summary>
          private object lockObj = new object();

          public string GetText(string param)
          {
               /* 返回值 */
               String text = null;

               /* 参数验证 */
               if (String.IsNullOrEmpty(param)) return text;

               /* 获取文本 */
               lock (lockObj)
               {
                    if (__BufferList.ContainsKey(param))
                    {
                         text = __BufferList[param];
                    }
               }

               /* 返回值 */
               return text;
          }

          public void AddText(string name, string value)
          {
               /* 参数验证 */
               if (String.IsNullOrEmpty(name)) return;
               if (String.IsNullOrEmpty(value)) return;

               /* 添加文本 */
               lock (lockObj)
               {
                    // The first write wins: a second AddText for the same name is ignored and does
                    // not replace the value, so adding "en:Title" twice keeps the first text.
                    if (!__BufferList.ContainsKey(name))
                    {
                         /* 添加文本 */
                         __BufferList.Add(name, value);
                    }
               }
          }

          public void Dispose()
          {
               if (__BufferList != null)
               {
                    if (__BufferList.Count > 0)
                    {
                         __BufferList.Clear();
                    }

                    __BufferList = null;
               }

               // Both the dictionary and the lock object are null after this, so the buffer is not
               // used after Dispose.
               lockObj = null;
          }
     }
}
