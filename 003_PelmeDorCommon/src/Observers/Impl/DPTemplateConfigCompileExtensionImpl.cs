/*
 * Clears old .nxd templates out of ResourcePath: DeleteTemplateFileList makes sure the backup
 * folder exists, then moves each top-level .nxd file into it under a timestamped name.
 * CopyTemplateFileList only forwards to DPTemplateConfigBuilder, which decides what is copied.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;
using PelmeDor.Common.Builder;

namespace PelmeDor.Common.Observers.Impl{
	/// <summary>
	/// Moves the old .nxd template files into a backup folder under
	/// ResourcePath\Sytavik\&lt;ProductFamily&gt;\DP\Templates.
	/// </summary>
	[AppConfig(Name = "DPTemplateConfigCompileExtension", Type = typeof(IDPTemplateConfigCompileExtension))]
	public class DPTemplateConfigCompileExtensionImpl : IDPTemplateConfigCompileExtension {
		private static Logger log = LogManager.GetCurrentClassLogger();
		[AppResource("ResourcePath")]
		public string ResourcePath;
		[AppResource("ProductFamily")]
		public String ProductFamily;
		[AppResource("DPTemplateConfigBuilder")]
		public IDPTemplateConfigBuilder DPTemplateConfigBuilder;
		
		public void DeleteTemplateFileList(){
			log.Debug("删除旧的DP配置模板文件列表...");
			////创建备份目录
			String sytavikPath = Path.Combine(ResourcePath,"Sytavik");
			String family_path = Path.Combine(sytavikPath,ProductFamily);
			String dp_path = Path.Combine(family_path,"DP");
			String backupPath = Path.Combine(dp_path,"Templates");
			// A failure to create the folder is only logged; the moves below then fail and are
			// logged for each file.
			if(!Directory.Exists(backupPath)){
				try{
					Directory.CreateDirectory(backupPath);
				}catch(Exception ex){
					log.Error(ex,"无法创建目录："+backupPath);
				}
				
			}
			////备份旧的配置模板
			log.Debug("备份旧的DP配置模板文件列表");
			// Only the top level of ResourcePath is searched, and this call is not guarded, so an
			// error listing it propagates to the caller.
			String[] oldFiles = Directory.GetFiles(ResourcePath,"*.nxd");
			if(oldFiles != null && oldFiles.Length > 0){
				foreach (var oldFile in oldFiles) {
					String oldFileName = Path.GetFileNameWithoutExtension(oldFile);
					DateTime dt = DateTime.Now;
					StringBuilder sb = new StringBuilder(oldFileName);
					sb.Append("_");
					sb.Append(dt.ToString("yyyyMMddHHmmss"));
					sb.Append(".backup");
					// The name is the file name without extension, an underscore, a 14-digit local
					// time to the second, then .backup.
					String backupFileName = sb.ToString();
					String backupFile = Path.Combine(backupPath,backupFileName);
					// A backup with this name already exists, for example, when the same template
					// was backed up within the same second; the file is then deleted instead of
					// moved.
					if(File.Exists(backupFile)){
						try{
							File.Delete(oldFile);
						}catch(Exception ex){
							log.Error(ex,"无法删除旧的DP配置模板文件："+oldFile);
						}
					}else{
						try{
							File.Move(oldFile,backupFile);
						}catch(Exception ex){
							log.Error(ex,"无法备份旧的DP配置模板文件："+oldFile);
						}
					}
				}
			}
			log.Debug("删除完成");
		}

		public void CopyTemplateFileList(){
			DPTemplateConfigBuilder.CopyDPTemplateFileList();
		}
	}
}
