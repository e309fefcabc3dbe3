/*
 * Refreshes the .nxd template files kept in a Templates folder under the product family.
 * CopyTemplateFileList first makes sure that folder exists. It then renames each .nxd file already
 * there to a timestamped .backup name. Last, it copies every .nxd file found directly in
 * ResourcePath into the folder, overwriting existing files. Each file operation is wrapped so that
 * a failure is logged and the loop goes on.
 */
using System;
using System.IO;
using System.Linq;
using System.Data.Linq;
using System.Text;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Builder;
namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "DPTemplateConfigDecompiler", Type = typeof(IDPTemplateConfigDecompiler))]
    public class DPTemplateConfigDecompilerImpl:IDPTemplateConfigDecompiler
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Both injected values must be non-null, because Path.Combine throws on a null argument.
        /// </summary>
        [AppResource("ResourcePath")]
        public string ResourcePath;
        [AppResource("ProductFamily")]
        public string ProductFamily;

        public void CopyTemplateFileList()
        {
            //复制DP配置模板文件列表
            log.Debug("复制DP配置模板文件列表...");
            // The target path is ResourcePath/Sytavik/ProductFamily/DP/Templates.
            var sytavikResourcePath = Path.Combine(ResourcePath, "Sytavik");
            var productFamilyResourcePath = Path.Combine(sytavikResourcePath, ProductFamily);
            var dpResourcePath = Path.Combine(productFamilyResourcePath, "DP");
            var templateResourcePath = Path.Combine(dpResourcePath, "Templates");
            if (!Directory.Exists(templateResourcePath))
            {
                try
                {
                    Directory.CreateDirectory(templateResourcePath);
                }
                catch (Exception ex)
                {
                    // A failure to create the folder is only logged; Directory.GetFiles below then
                    // throws for the missing folder.
                    log.Error(ex, "无法创建目录：" + templateResourcePath);
                }
            }

            //备份旧的DP配置模板文件列表
            log.Debug("备份旧的DP配置模板文件列表");
            // Only top-level files match, since GetFiles is called without a search option.
            var oldFileList = Directory.GetFiles(templateResourcePath, "*.nxd");
            if (oldFileList != null && oldFileList.Length > 0)
            {
                foreach (var oldFile in oldFileList)
                {
                    var oldFileName = Path.GetFileNameWithoutExtension(oldFile);
                    // The timestamp has one-second resolution. Example: Foo.nxd becomes Foo_, then
                    // 14 digits of local time, then .backup, and the .nxd extension is dropped.
                    var time = DateTime.Now;
                    var sb = new StringBuilder(oldFileName);
                    sb.Append("_");
                    sb.Append(time.ToString("yyyyMMddHHmmss"));
                    sb.Append(".backup");
                    var newFileName = sb.ToString();
                    var newFile = Path.Combine(templateResourcePath, newFileName);
                    // If a backup with the same name already exists, the old file is deleted
                    // instead of moved, so File.Move never meets an existing target.
                    if (System.IO.File.Exists(newFile))
                    {
                        try
                        {
                            System.IO.File.Delete(oldFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法删除旧的DP配置模板文件：" + oldFile);
                        }
                    }
                    else
                    {
                        try
                        {
                            System.IO.File.Move(oldFile, newFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法备份旧的DP配置模板文件：" + oldFile);
                        }
                    }
                }
            }

            //复制新的DP配置模板文件列表
            log.Debug("复制新的DP配置模板文件列表");
            // Source files are looked up in ResourcePath itself, not in the Templates folder, so
            // the renamed backups are never copied back.
            var newFileList = Directory.GetFiles(ResourcePath, "*.nxd");
            if (newFileList != null && newFileList.Length > 0)
            {
                foreach(var newFile in newFileList)
                {
                    var newFileName=Path.GetFileName(newFile);
                    var fileName = Path.Combine(templateResourcePath, newFileName);
                    try
                    {
                        // overwrite is true, so a file with the same name that could not be backed
                        // up is replaced.
                        System.IO.File.Copy(newFile, fileName, true);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法复制DP配置模板文件：" + newFile);
                    }
                }
            }
            log.Debug("复制完成");
        }
    }
}
