/*
 * Backs up the .nxd template files that sit directly in the resource folder, then replaces them
 * with the .nxd files kept in the product family's template folder under ResourcePath. Both folder
 * fields are injected by the application framework. CopyDPTemplateFileList runs the steps in
 * order: it makes sure the template folder exists, moves each current .nxd file into it under a
 * timestamped .backup name, and then copies every .nxd template back into the resource folder. An
 * error on any single file is logged, and the loop goes on with the next file.
 */
using System;
using System.IO;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Builder.DP.Impl
{
    [AppService(
        Name = "DPTemplateConfigBuilder",
        Type = typeof(IDPTemplateConfigBuilder)
    )]
    public class DPTemplateConfigBuilderImpl : IDPTemplateConfigBuilder
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// DP配置模板资源路径
        /// </summary>
        [AppResource("ResourcePath")]
        public String ResourcePath;

        /// <summary>
        /// 产品型号
        /// </summary>
        [AppResource("ProductFamily")]
        public String ProductFamily;

        /// <summary>
        /// 复制DP配置模板文件列表
        /// </summary>
        public void CopyDPTemplateFileList()
        {
            log.Debug("复制DP配置模板文件列表...");
            // With ResourcePath C:\res and family X, the result is C:\res\Sytavik\X\DP\Templates.
            String sytavikPath = Path.Combine(this.ResourcePath, "Sytavik");
            String familyPath = Path.Combine(sytavikPath, this.ProductFamily);
            String dpPath = Path.Combine(familyPath, "DP");
            String templatesPath = Path.Combine(dpPath, "Templates");
            // 确保新目录已存在，不存在则自动创建
            if (!Directory.Exists(templatesPath))
            {
                // A failure to create the folder is only logged, and the method carries on to the
                // backup step.
                try
                {
                    Directory.CreateDirectory(templatesPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + templatesPath);
                }
            }
            // 备份旧的DP配置模板文件列表
            log.Debug("备份旧的DP配置模板文件列表");
            // Only the top level of ResourcePath is searched, so .nxd files in subfolders,
            // including the template folder itself, are not backed up.
            String[] oldFilesArray = Directory.GetFiles(this.ResourcePath, "*.nxd");
            if (oldFilesArray != null && oldFilesArray.Length > 0)
            {
                foreach (String file in oldFilesArray)
                {
                    String fileMame = Path.GetFileNameWithoutExtension(file);
                    DateTime buildDate = DateTime.Now;
                    StringBuilder sb = new StringBuilder(fileMame);
                    sb.Append("_");
                    // Each backup name gets the current local time to the second: A.nxd becomes A_
                    // plus a 14-digit yyyyMMddHHmmss stamp plus .backup. Dropping the .nxd
                    // extension keeps backups out of the later *.nxd search.
                    sb.Append(buildDate.ToString("yyyyMMddHHmmss"));
                    sb.Append(".backup");
                    String backupFileName = sb.ToString();
                    String backupFile = Path.Combine(templatesPath, backupFileName);
                    // 若备份文件已存在则直接删除旧文件
                    if (File.Exists(backupFile))
                    {
                        // A backup with this name exists only if a run earlier in the same second
                        // already saved this file. In that case the current file is deleted
                        // instead of moved, because File.Move throws when the target already
                        // exists.
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法删除旧的DP配置模板文件：" + file);
                        }
                    }
                    else
                    {
                        try
                        {
                            File.Move(file, backupFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法备份旧的DP配置模板文件：" + file);
                        }
                    }
                }
            }
            // 复制新的DP配置模板文件列表
            log.Debug("复制新的DP配置模板文件列表");
            // This runs after the backups, so the templates are copied into a folder already
            // cleared of the old .nxd files.
            String[] newFilesArray = Directory.GetFiles(templatesPath, "*.nxd");
            if (newFilesArray != null && newFilesArray.Length > 0)
            {
                foreach (String file in newFilesArray)
                {
                    String fileMame = Path.GetFileName(file);
                    String targetFile = Path.Combine(this.ResourcePath, fileMame);
                    try
                    {
                        // The true flag overwrites any target file that is still there, for
                        // example one whose move or delete failed above.
                        File.Copy(file, targetFile, true);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法复制DP配置模板文件：" + file);
                    }
                }
            }
            log.Debug("复制完成");
        }
    }
}
