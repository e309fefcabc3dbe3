/*
 * Works out where custom CPU, LOC and CI hardware definitions and their XML templates live, and at
 * start-up gathers custom files left in older folders into the current ones. Initialization first
 * builds the three template file paths under P500DataPath, then the three custom folders under
 * P500CommonDataPath, creating each folder if needed. Only after that does it run nine move steps,
 * three per hardware kind, each moving the top-level XML files of one older folder into the
 * matching custom folder. Failures to create a folder or move a file are logged and skipped, so
 * Initialization itself does not stop on them.
 */
using System;
using System.IO;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;

namespace PelmeDor.P500.Impl
{
    /// <summary>
    /// Every path property has a public setter, but Initialization overwrites all six, so any value
    /// set before it runs is replaced.
    /// </summary>
    [AppConfig(Name = "CustomHardwareConfiguration", Type = typeof(ICustomHardwareConfiguration))]
    public class CustomHardwareConfigurationImpl : ICustomHardwareConfiguration, IAppInitializable
    {
        /// <summary>
        /// Receives the errors from EnsureDirectory and from every failed move.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();



        #region -------------------- 属性 --------------------

        #region - CustomCPUPath -
        /// <summary>
        /// The move steps read this backing field directly, while SetCustomCPUPath writes through
        /// the property; the setter stores the value unchanged, so both see the same path.
        /// </summary>
        private String __CustomCPUPath;

        [AppConfig(Name = "CustomCPUPath")]
        public String CustomCPUPath
        {
            get { return __CustomCPUPath; }
            set { __CustomCPUPath = value; }
        }
        #endregion

        #region - CustomLOCPath -
        private String __CustomLOCPath;

        [AppConfig(Name = "CustomLOCPath")]
        public String CustomLOCPath
        {
            get { return __CustomLOCPath; }
            set { __CustomLOCPath = value; }
        }
        #endregion

        #region - CustomCIPath -
        private String __CustomCIPath;

        [AppConfig(Name = "CustomCIPath")]
        public String CustomCIPath
        {
            get { return __CustomCIPath; }
            set { __CustomCIPath = value; }
        }
        #endregion

        #region - CPUTemplatePath -
        /// <summary>
        /// Holds a file path, not a folder; nothing here checks that the template file exists or
        /// creates its folder.
        /// </summary>
        private String __CPUTemplatePath;

        [AppConfig(Name = "CPUTemplatePath")]
        public String CPUTemplatePath
        {
            get { return __CPUTemplatePath; }
            set { __CPUTemplatePath = value; }
        }
        #endregion

        #region - LOCTemplatePath -
        private String __LOCTemplatePath;

        [AppConfig(Name = "LOCTemplatePath")]
        public String LOCTemplatePath
        {
            get { return __LOCTemplatePath; }
            set { __LOCTemplatePath = value; }
        }
        #endregion

        #region - CITemplatePath -
        private String __CITemplatePath;

        [AppConfig(Name = "CITemplatePath")]
        public String CITemplatePath
        {
            get { return __CITemplatePath; }
            set { __CITemplatePath = value; }
        }
        #endregion

        #endregion



        #region -------------------- 源 ---------------------

        #region - DataPath -
        /// <summary>
        /// Root for the template paths; it must be non-null when Initialization runs, because
        /// Path.Combine throws ArgumentNullException on a null argument.
        /// </summary>
        [AppResource("P500DataPath")]
        public String P500DataPath;
        #endregion

        #region - CommonDataPath -
        /// <summary>
        /// Root for the custom folders, which are created under it; the same non-null rule applies.
        /// </summary>
        [AppResource("P500CommonDataPath")]
        public String P500CommonDataPath;
        #endregion

        #endregion


        #region -------------------- 初始化 ---------------------

        /// <summary>
        /// The order matters: the custom folders must be set before any move step, because each
        /// step builds its destination from __CustomCPUPath, __CustomLOCPath or __CustomCIPath,
        /// which are null until then and would make Path.Combine throw.
        /// </summary>
        public void Initialization()
        {
            // 模板路径
            SetCPUTemplatePath();
            SetLOCTemplatePath();
            SetCITemplatePath();

            // 设置自定义目录路径
            SetCustomCPUPath();
            SetCustomLOCPath();
            SetCustomCIPath();

            // 旧的CPU文件转移
            CutOldCPUFiles1();
            // Each kind's sources run in a fixed order: base-directory Custom, base-directory
            // P500, then Personal. If a later source holds a file whose name an earlier step
            // already moved, File.Move finds the destination taken and throws IOException, so that
            // copy stays where it was and an error is logged; the first file moved wins.
            CutOldCPUFiles2();
            CutOldCPUFiles3();

            // 旧的LOC文件转移
            CutOldLOCFiles1();
            CutOldLOCFiles2();
            CutOldLOCFiles3();

            // 旧的CI文件转移
            CutOldCIFiles1();
            CutOldCIFiles2();
            CutOldCIFiles3();
        }

        /// <summary>
        /// Worked example: with P500DataPath set to C:\P500 the result is
        /// C:\P500\Hardware\CPU\Custom\CustomCPUTemplate.xml.
        /// </summary>
        private void SetCPUTemplatePath()
        {
            // Each step is one Path.Combine, which puts the directory separator between the parts.
            String hardwareFilePath = Path.Combine(P500DataPath, "Hardware");
            String cpuFilePath = Path.Combine(hardwareFilePath, "CPU");
            String customFilePath = Path.Combine(cpuFilePath, "Custom");
            // Written to the backing field; the path is only computed, never checked against the
            // disk.
            __CPUTemplatePath = Path.Combine(customFilePath, "CustomCPUTemplate.xml");
        }

        /// <summary>
        /// Same layout as the CPU template, under the LOC folder, giving
        /// {data}\Hardware\LOC\Custom\CustomLOCTemplate.xml.
        /// </summary>
        private void SetLOCTemplatePath()
        {
            String hardwareFilePath = Path.Combine(P500DataPath, "Hardware");
            String locFilePath = Path.Combine(hardwareFilePath, "LOC");
            String customFilePath = Path.Combine(locFilePath, "Custom");
            __LOCTemplatePath = Path.Combine(customFilePath, "CustomLOCTemplate.xml");
        }

        /// <summary>
        /// Same layout again under the CI folder, ending in CustomCITemplate.xml.
        /// </summary>
        private void SetCITemplatePath()
        {
            String hardwareFilePath = Path.Combine(P500DataPath, "Hardware");
            String ciFilePath = Path.Combine(hardwareFilePath, "CI");
            String customFilePath = Path.Combine(ciFilePath, "Custom");
            __CITemplatePath = Path.Combine(customFilePath, "CustomCITemplate.xml");
        }

        /// <summary>
        /// Worked example: with P500CommonDataPath set to D:\Common the custom CPU folder is
        /// D:\Common\Hardware\CPU\Custom, and EnsureDirectory then creates it along with any
        /// missing parent folders.
        /// </summary>
        private void SetCustomCPUPath()
        {
            String hardwareFilePath = Path.Combine(P500CommonDataPath, "Hardware");
            String cpuFilePath = Path.Combine(hardwareFilePath, "CPU");
            CustomCPUPath = Path.Combine(cpuFilePath, "Custom");
            // Created before the move steps run, so they normally have a destination folder.
            EnsureDirectory(CustomCPUPath);
        }

        /// <summary>
        /// LOC counterpart of SetCustomCPUPath, giving {common}\Hardware\LOC\Custom.
        /// </summary>
        private void SetCustomLOCPath()
        {
            String hardwareFilePath = Path.Combine(P500CommonDataPath, "Hardware");
            String locFilePath = Path.Combine(hardwareFilePath, "LOC");
            CustomLOCPath = Path.Combine(locFilePath, "Custom");
            EnsureDirectory(CustomLOCPath);
        }

        /// <summary>
        /// CI counterpart, giving {common}\Hardware\CI\Custom.
        /// </summary>
        private void SetCustomCIPath()
        {
            String hardwareFilePath = Path.Combine(P500CommonDataPath, "Hardware");
            String ciFilePath = Path.Combine(hardwareFilePath, "CI");
            CustomCIPath = Path.Combine(ciFilePath, "Custom");
            EnsureDirectory(CustomCIPath);
        }

        /// <summary>
        /// Directory.CreateDirectory creates every missing level and does nothing if the folder
        /// already exists. Errors are logged instead of thrown, so Initialization goes on. Moves
        /// into a folder that could not be created then fail one by one with
        /// DirectoryNotFoundException, and each failure is logged by its own catch.
        /// </summary>
        private void EnsureDirectory(String path)
        {
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception e)
            {
                log.Error(e, "无法创建目录: {0}", path);
            }
        }

        /// <summary>
        /// Moves only the top-level *.xml files: GetFiles without a SearchOption does not look into
        /// subfolders, and files with other extensions stay behind. The source folder itself is
        /// left in place even when it ends up empty.
        /// </summary>
        private void CutOldCPUFiles1()
        {
            // 在旧地址中，原来的Custom文件中的CPU配置
            // {deploy}/Hardware/CPU/Custom
            // 如果这个路径下有数据，就移动过来
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareFilePath = Path.Combine(baseDirectory, "Hardware");
            String cpuFilePath = Path.Combine(hardwareFilePath, "CPU");
            String oldCustomFilePath = Path.Combine(cpuFilePath, "Custom");
            // A missing source folder means there is nothing to move, so the step ends without
            // logging.
            if (Directory.Exists(oldCustomFilePath))
            {
                var cpuFiles = Directory.GetFiles(oldCustomFilePath, "*.xml");
                if (cpuFiles != null && cpuFiles.Length > 0)
                {
                    foreach (var cpuFile in cpuFiles)
                    {
                        String cpuFileName = Path.GetFileName(cpuFile);
                        // The file keeps its name; only its folder changes.
                        String destFile = Path.Combine(__CustomCPUPath, cpuFileName);
                        try
                        {
                            // File.Move does not overwrite, so an existing file with this name at
                            // the destination makes it throw and leaves the source untouched.
                            File.Move(cpuFile, destFile);
                        }
                        catch (Exception e)
                        {
                            // Catching per file lets one locked or duplicate file fail without
                            // stopping the rest of the loop; the log shows the bare source file
                            // name and the full destination.
                            log.Error(e, "无法移动文件: Source {0} To {1}", cpuFileName, destFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same move as CutOldCPUFiles1, but from the P500 subfolder of the application base
        /// directory. It runs second, so a name already brought over by the first step is refused
        /// here.
        /// </summary>
        private void CutOldCPUFiles2()
        {
            // 在旧地址中，原来的Hardware文件中的自定义CPU配置
            // {deploy}/Hardware/P500/CPU/Custom
            // 如果这个路径下有数据，就移动过来
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareFilePath = Path.Combine(baseDirectory, "Hardware");
            String p500FilePath = Path.Combine(hardwareFilePath, "P500");
            String cpuFilePath = Path.Combine(p500FilePath, "CPU");
            String customFilePath = Path.Combine(cpuFilePath, "Custom");
            if (Directory.Exists(customFilePath))
            {
                var cpuFiles = Directory.GetFiles(customFilePath, "*.xml");
                if (cpuFiles != null && cpuFiles.Length > 0)
                {
                    foreach (var cpuFile in cpuFiles)
                    {
                        String cpuFileName = Path.GetFileName(cpuFile);
                        String destFile = Path.Combine(__CustomCPUPath, cpuFileName);
                        try
                        {
                            File.Move(cpuFile, destFile);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法移动文件: Source {0} To {1}", cpuFileName, destFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same move, from Hardware\P500\CPU\Custom under the user's Personal special folder, which
        /// is the Documents folder on Windows. It runs last of the three CPU steps.
        /// </summary>
        private void CutOldCPUFiles3()
        {
            // 在旧地址中，我的文档下的自定义CPU配置
            // {Personal}/Hardware/P500/CPU/Custom
            // 如果这个路径下有数据，就移动过来
            String personalDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            String hardwareFilePath = Path.Combine(personalDirectory, "Hardware");
            String p500FilePath = Path.Combine(hardwareFilePath, "P500");
            String cpuFilePath = Path.Combine(p500FilePath, "CPU");
            String customFilePath = Path.Combine(cpuFilePath, "Custom");
            if (Directory.Exists(customFilePath))
            {
                var cpuFiles = Directory.GetFiles(customFilePath, "*.xml");
                if (cpuFiles != null && cpuFiles.Length > 0)
                {
                    foreach (var cpuFile in cpuFiles)
                    {
                        String cpuFileName = Path.GetFileName(cpuFile);
                        String destFile = Path.Combine(__CustomCPUPath, cpuFileName);
                        try
                        {
                            File.Move(cpuFile, destFile);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法移动文件: Source {0} To {1}", cpuFileName, destFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// LOC version of CutOldCPUFiles1: top-level XML files from the base directory's
        /// Hardware\LOC\Custom move into __CustomLOCPath, with errors logged per file.
        /// </summary>
        private void CutOldLOCFiles1()
        {
            // 在旧地址中，原来的Custom文件中的LOC配置
            // {deploy}/Hardware/LOC/Custom
            // 如果这个路径下有数据，就移动过来
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareFilePath = Path.Combine(baseDirectory, "Hardware");
            String locFilePath = Path.Combine(hardwareFilePath, "LOC");
            String oldCustomFilePath = Path.Combine(locFilePath, "Custom");
            if (Directory.Exists(oldCustomFilePath))
            {
                var locFiles = Directory.GetFiles(oldCustomFilePath, "*.xml");
                if (locFiles != null && locFiles.Length > 0)
                {
                    foreach (var locFile in locFiles)
                    {
                        String locFileName = Path.GetFileName(locFile);
                        String destFile = Path.Combine(__CustomLOCPath, locFileName);
                        try
                        {
                            // Refused if __CustomLOCPath already holds a file of this name.
                            File.Move(locFile, destFile);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法移动文件: Source {0} To {1}", locFileName, destFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// LOC version of CutOldCPUFiles2, reading the base directory's Hardware\P500\LOC\Custom.
        /// It runs after CutOldLOCFiles1, so its file names compete with the files that step moved.
        /// </summary>
        private void CutOldLOCFiles2()
        {
            // 在旧地址中，原来的Hardware文件中的自定义LOC配置
            // {deploy}/Hardware/P500/LOC/Custom
            // 如果这个路径下有数据，就移动过来
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareFilePath = Path.Combine(baseDirectory, "Hardware");
            String p500FilePath = Path.Combine(hardwareFilePath, "P500");
            String locFilePath = Path.Combine(p500FilePath, "LOC");
            String customFilePath = Path.Combine(locFilePath, "Custom");
            if (Directory.Exists(customFilePath))
            {
                var locFiles = Directory.GetFiles(customFilePath, "*.xml");
                if (locFiles != null && locFiles.Length > 0)
                {
                    foreach (var locFile in locFiles)
                    {
                        String locFileName = Path.GetFileName(locFile);
                        String destFile = Path.Combine(__CustomLOCPath, locFileName);
                        try
                        {
                            File.Move(locFile, destFile);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法移动文件: Source {0} To {1}", locFileName, destFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// LOC version of CutOldCPUFiles3, reading the Personal folder's Hardware\P500\LOC\Custom;
        /// it runs last of the LOC steps.
        /// </summary>
        private void CutOldLOCFiles3()
        {
            // 在旧地址中，我的文档下的自定义LOC配置
            // {Personal}/Hardware/P500/LOC/Custom
            // 如果这个路径下有数据，就移动过来
            String personalDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            String hardwareFilePath = Path.Combine(personalDirectory, "Hardware");
            String p500FilePath = Path.Combine(hardwareFilePath, "P500");
            String locFilePath = Path.Combine(p500FilePath, "LOC");
            String customFilePath = Path.Combine(locFilePath, "Custom");
            if (Directory.Exists(customFilePath))
            {
                var locFiles = Directory.GetFiles(customFilePath, "*.xml");
                if (locFiles != null && locFiles.Length > 0)
                {
                    foreach (var locFile in locFiles)
                    {
                        String locFileName = Path.GetFileName(locFile);
                        String destFile = Path.Combine(__CustomLOCPath, locFileName);
                        try
                        {
                            File.Move(locFile, destFile);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法移动文件: Source {0} To {1}", locFileName, destFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CI version of CutOldCPUFiles1, moving top-level XML files from the base directory's
        /// Hardware\CI\Custom into __CustomCIPath.
        /// </summary>
        private void CutOldCIFiles1()
        {
            // 在旧地址中，原来的Custom文件中的CI配置
            // {deploy}/Hardware/CI/Custom
            // 如果这个路径下有数据，就移动过来
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareFilePath = Path.Combine(baseDirectory, "Hardware");
            String ciFilePath = Path.Combine(hardwareFilePath, "CI");
            String oldCustomFilePath = Path.Combine(ciFilePath, "Custom");
            if (Directory.Exists(oldCustomFilePath))
            {
                var ciFiles = Directory.GetFiles(oldCustomFilePath, "*.xml");
                if (ciFiles != null && ciFiles.Length > 0)
                {
                    foreach (var ciFile in ciFiles)
                    {
                        String ciFileName = Path.GetFileName(ciFile);
                        String destFile = Path.Combine(__CustomCIPath, ciFileName);
                        try
                        {
                            File.Move(ciFile, destFile);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法移动文件: Source {0} To {1}", ciFileName, destFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CI version of CutOldCPUFiles2, reading the base directory's Hardware\P500\CI\Custom
        /// after CutOldCIFiles1 has run.
        /// </summary>
        private void CutOldCIFiles2()
        {
            // 在旧地址中，原来的Hardware文件中的自定义CI配置
            // {deploy}/Hardware/P500/CI/Custom
            // 如果这个路径下有数据，就移动过来
            String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            String hardwareFilePath = Path.Combine(baseDirectory, "Hardware");
            String p500FilePath = Path.Combine(hardwareFilePath, "P500");
            String ciFilePath = Path.Combine(p500FilePath, "CI");
            String customFilePath = Path.Combine(ciFilePath, "Custom");
            if (Directory.Exists(customFilePath))
            {
                var ciFiles = Directory.GetFiles(customFilePath, "*.xml");
                if (ciFiles != null && ciFiles.Length > 0)
                {
                    foreach (var ciFile in ciFiles)
                    {
                        String ciFileName = Path.GetFileName(ciFile);
                        String destFile = Path.Combine(__CustomCIPath, ciFileName);
                        try
                        {
                            File.Move(ciFile, destFile);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法移动文件: Source {0} To {1}", ciFileName, destFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CI version of CutOldCPUFiles3 and the final step of Initialization, reading the Personal
        /// folder's Hardware\P500\CI\Custom.
        /// </summary>
        private void CutOldCIFiles3()
        {
            // 在旧地址中，我的文档下的自定义CI配置
            // {Personal}/Hardware/P500/CI/Custom
            // 如果这个路径下有数据，就移动过来
            String personalDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            String hardwareFilePath = Path.Combine(personalDirectory, "Hardware");
            String p500FilePath = Path.Combine(hardwareFilePath, "P500");
            String ciFilePath = Path.Combine(p500FilePath, "CI");
            String customFilePath = Path.Combine(ciFilePath, "Custom");
            if (Directory.Exists(customFilePath))
            {
                var ciFiles = Directory.GetFiles(customFilePath, "*.xml");
                if (ciFiles != null && ciFiles.Length > 0)
                {
                    foreach (var ciFile in ciFiles)
                    {
                        String ciFileName = Path.GetFileName(ciFile);
                        String destFile = Path.Combine(__CustomCIPath, ciFileName);
                        try
                        {
                            File.Move(ciFile, destFile);
                        }
                        catch (Exception e)
                        {
                            // As in the other steps, the failure is logged and the loop continues
                            // with the next CI file.
                            log.Error(e, "无法移动文件: Source {0} To {1}", ciFileName, destFile);
                        }

                    }
                }
            }
        }
        #endregion

    }

}
