/*
 * Loads every image file in the ImagesDirectoryPath directory into a dictionary keyed by file name
 * without extension, and hands the loaded Image objects out by that name. The manager owns the
 * images: GetImage returns the stored instance rather than a copy, and Dispose disposes each
 * stored image. Load failures are logged and the file is skipped. Lookups of empty or unknown
 * names are logged and return null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.App.Local;

namespace TorvoLin
{
     /// <summary>
     /// 图片管理器
     /// </summary>
     [AppConfig(Name = "ImageManager", Type = typeof(IImageManager))]
     public class ImageManagerImpl : IImageManager, IDisposable, IAppInitializable
     {
          private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

          /// <summary>
          /// 图片保存目录路径
          /// </summary>
          [AppResource("ImagesDirectoryPath")]
          public String ImagesDirectoryPath;

          /// <summary>
          /// 名称 => 图片 字典
          /// </summary>
          private Dictionary<String, Image> __NameDictionary = new Dictionary<string, Image>();

          private object lockObj = new object();

          public void Initialization()
          {
               // Without a configured directory nothing is loaded, so every later GetImage call
               // returns null.
               if (String.IsNullOrEmpty(ImagesDirectoryPath))
               {
                    log.Error("无法获取图片保存目录路径");
                    return;
               }

               if (__NameDictionary == null) return;

               lock (lockObj)
               {

                    /* 目录存在时 */
                    if (Directory.Exists(ImagesDirectoryPath))
                    {
                         /* 获取全部文件路径 */
                         String[] Paths = Directory.GetFiles(ImagesDirectoryPath);
                         // A missing directory, or one with no files, leaves the dictionary empty
                         // without any log entry. Directory.GetFiles reads only the top directory,
                         // not subdirectories.
                         if (Paths == null || Paths.Length < 1) return;

                         foreach (String path in Paths)
                         {
                              /* 获取文件名称 */
                              String fileName = Path.GetFileNameWithoutExtension(path);

                              /* 不能获取 */
                              if (String.IsNullOrEmpty(fileName))
                              {
                                   log.Error("无法获取文件名称: FilePath: " + path);
                                   continue;
                              }

                              /* 检查是否存在相同名称的图片 */
                              if (__NameDictionary.ContainsKey(fileName))
                              {
                                   // Names compare case-sensitively under the default comparer.
                                   // For logo.png and logo.jpg both map to "logo", so the file
                                   // Directory.GetFiles lists first is kept and the other is
                                   // logged here.
                                   log.Error("图片名称重复: FileName: " + fileName);
                                   continue;
                              }

                              /* 加载图片 */
                              Image image = null;
                              try
                              {
                                   image = Image.FromFile(path);
                              }
                              catch (Exception ex)
                              {
                                   // Files that are not images or cannot be opened end up here and
                                   // are skipped.
                                   log.Error(ex, "错误：无法加载图片：FilePath: " + path);
                              }

                              if (image == null) continue;

                              /* 添加图片 */
                              __NameDictionary.Add(fileName, image);

                         }/* for 文件目录 结束 */

                    } /* 目录存在时 结束 */


               }/* lock 锁 名称 => 图片 字典 结束 */

          }

          public Image GetImage(string param)
          {
               /* 返回值 */
               Image image = null;

               /* 参数验证 */
               if (String.IsNullOrEmpty(param))
               {
                    log.Error("需要获取的图片名称不允许为空");
                    return image;
               }

               /* 内存释放时 */
               if (__NameDictionary == null) return image;

               /* 获取图片 */
               lock (lockObj)
               {
                    if (__NameDictionary.ContainsKey(param))
                    {
                         // Callers get the shared instance held here, which Dispose later
                         // disposes.
                         image = __NameDictionary[param];
                    }
                    else
                    {
                         log.Error("指定名称的图片不存在: ImageName: " + param);
                    }
               }

               /* 返回值 */
               return image;
          }

          public void Dispose()
          {
               if (__NameDictionary != null)
               {
                    if (__NameDictionary.Count > 0)
                    {
                         foreach (String name in __NameDictionary.Keys)
                         {
                              Image image = __NameDictionary[name];
                              // Entries are never null here, since Initialization adds only images
                              // that loaded.
                              image.Dispose();
                         }/* for 图片名称 结束 */

                         __NameDictionary.Clear();
                    }

                    __NameDictionary = null;
                    // lockObj becomes null here, and because the dictionary is null too,
                    // Initialization and GetImage return before they reach the lock.
                    lockObj = null;
               }

          }
     }
}
