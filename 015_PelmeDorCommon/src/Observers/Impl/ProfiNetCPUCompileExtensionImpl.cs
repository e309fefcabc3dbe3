/*
 * Runs the PROFINET part of a project compile. It takes the controller JToken from the builder,
 * writes two XML input files into a fresh folder and runs the external PNConfigLibRunner tool on
 * them. It then either reports the tool's consistency log or copies the generated driver file to
 * pnboot.xml under ResourcePath. Progress goes to the MULTIPROG output window between translated
 * compiling and compiled lines. Only logged consistency entries of severity Error set the
 * compiler's Errors flag. The injected fields must be filled before OnCompile is called, and
 * Dispose clears the object references.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using PelmeDor.Common.Builder;
using PelmeDor.Common.XML;
using TorvoLin;

namespace PelmeDor.Common.Observers.Impl
{
    /// <summary>
    /// PROFINET编译回调接口实现
    /// </summary>
    [AppConfig(Name = "ProfiNetCPUCompileExtension", Type = typeof(IProfiNetCPUCompileExtension))]
    public class ProfiNetCPUCompileExtensionImpl : IProfiNetCPUCompileExtension
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端资源
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient = null;

        /// <summary>
        /// PROFINET CPU集线器构建资源
        /// </summary>
        [AppResource("ProfiNetCPUBuilder")]
        public IProfiNetCPUBuilder CPUBuilder = null;

        /// <summary>
        /// PROFINET CPU集线器B类视图XML编写器资源
        /// </summary>
        [AppResource("ProfiNetCPUBXmlWriter")]
        public IProfiNetCPUBXmlWriter CPUBXmlWriter = null;

        /// <summary>
        /// PROFINET CPU集线器C类视图XML编写器资源
        /// </summary>
        [AppResource("ProfiNetCPUCXmlWriter")]
        public IProfiNetCPUCXmlWriter CPUCXmlWriter = null;

        /// <summary>
        /// MULTIPROG输出窗口日志记录器
        /// </summary>
        [AppResource("MULTIPROGLogger")]
        public IMULTIPROGLogger MULTIPROGLogger;

        /// <summary>
        /// XML文件路径
        /// </summary>
        [AppResource("ResourcePath")]
        public string ResourcePath = null;

        /// <summary>
        /// 产品族
        /// </summary>
        [AppResource("ProductFamily")]
        public string ProductFamily = null;

        /// <summary>
        /// 是否是仿真
        /// </summary>
        [AppResource("IsSimulation")]
        public bool IsSimulation = false;

        /// <summary>
        /// 语言帮助类资源
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        /// <summary>
        /// PROFINET编译
        /// </summary>
        /// <param name="Object">PROFINET设备类型的编译对象</param>
        /// <param name="CompileType">编译类型</param>
        /// <param name="Errors">由调用该回调的编译器传入的出现编译错误标识，可以设置该标识指示编译过程后续是否应当继续</param>
        public void OnCompile(object Object, SyritiaCompileType CompileType, ref bool Errors)
        {
            String compilingMsg = LanguageHelper.Translate("${ProfiNet.Observer.CPU.Compiling}");
            String compiledMsg = LanguageHelper.Translate("${ProfiNet.Observer.CPU.Compiled}");
            MULTIPROGLogger.Build(compilingMsg);
            // pnboot.xml is deleted first so a file from an earlier compile does not outlive this
            // one, unless the delete fails, which is only logged. It stays absent on every early
            // return below and is recreated only by the final copy step.
            String pnbootFile = Path.Combine(ResourcePath, "pnboot.xml");
            if (File.Exists(pnbootFile))
            {
                try
                {
                    File.Delete(pnbootFile);
                }
                catch (Exception e)
                {
                    log.Error(e, "文件删除失败");
                }
            }
            JToken cpuJToken = CPUBuilder.GetCPU();
            // With no controller, or a controller without slave devices, nothing is generated and
            // only the closing message is written; Errors is left untouched.
            if (cpuJToken == null)
            {
                MULTIPROGLogger.Build(compiledMsg);
                return;
            }
            JArray slaveDeviceArray = cpuJToken["SlaveDeviceList"] as JArray;
            if (slaveDeviceArray == null || slaveDeviceArray.Count < 1)
            {
                MULTIPROGLogger.Build(compiledMsg);
                return;
            }
            //PROFINET ID
            String PROFINET_ID = cpuJToken.Value<String>("PNId");
            String resourcePath = Path.Combine(ResourcePath, "Sytavik");
            String simPath = resourcePath;
            // With IsSimulation false and ProductFamily empty, the folder becomes
            // ResourcePath\Sytavik\ProfiNet\<guid>. The Simulation and family segments are
            // inserted only when they are set.
            if (IsSimulation)
            {
                simPath = Path.Combine(resourcePath, "Simulation");
            }
            String productFamilyPath = simPath;
            if (!String.IsNullOrEmpty(ProductFamily))
            {
                productFamilyPath = Path.Combine(simPath, ProductFamily);
            }
            String familyPath = Path.Combine(productFamilyPath, "ProfiNet");
            // A fresh GUID folder per compile keeps runs from overwriting each other's files; the
            // folders are not removed here. Example layout:
            // ResourcePath\Sytavik\Simulation\<family>\ProfiNet\<guid>.
            String randomCode = Guid.NewGuid().ToString();
            String compilePath = Path.Combine(familyPath, randomCode);
            // A failed directory creation is only logged; the method goes on and still tries to
            // save the XML files into that path.
            try
            {
                //创建生成目录
                Directory.CreateDirectory(compilePath);
            }
            catch (Exception e)
            {
                log.Error(e, "无法创建PROFINET编译目录");
            }
            String responseNodeConfigFilePath = Path.Combine(compilePath, "ListOfNodes.xml");
            // ListOfNodes.xml comes from the C-view writer and Configuration.xml from the B-view
            // writer. Each is a standalone UTF-8 document whose root is the node that writer
            // returns for the whole controller JToken, and the runner below reads both by these
            // file names.
            XmlDocument responseDoc = new XmlDocument();
            XmlDeclaration responseDec = responseDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            responseDoc.AppendChild(responseDec);
            XmlNode responseNode = CPUCXmlWriter.ToNode(responseDoc, null, cpuJToken);
            responseDoc.AppendChild(responseNode);
            responseDoc.Save(responseNodeConfigFilePath);
            String requestNodeConfigFilePath = Path.Combine(compilePath, "Configuration.xml");
            XmlDocument requestDoc = new XmlDocument();
            XmlDeclaration requestDec = requestDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            requestDoc.AppendChild(requestDec);
            XmlNode requestNode = CPUBXmlWriter.ToNode(requestDoc, null, cpuJToken);
            requestDoc.AppendChild(requestNode);
            requestDoc.Save(requestNodeConfigFilePath);

            //调用PNConfigLibRunner.exe
            PNConfigLibRunner(compilePath);
            // The runner has already exited by this point. The presence of ConsistencyLog.xml in
            // the output folder selects the log-reporting branch, which returns without producing
            // pnboot.xml.
            String consistencyLogPath = Path.Combine(compilePath, "ConsistencyLog.xml");
            if (File.Exists(consistencyLogPath))
            {
                XmlDocument logDoc = new XmlDocument();
                try
                {
                    logDoc.Load(consistencyLogPath);
                }
                catch (Exception e)
                {
                    // An unreadable log is only written to the file log; the compile then ends
                    // without setting Errors.
                    log.Error(e, "错误日志文件加载失败");
                    MULTIPROGLogger.Build(compiledMsg);
                    return;
                }
                // Only ConsistencyLog elements directly under the root are read, each with
                // optional Severity and Message attributes; if none are found, the compile ends
                // quietly.
                XmlNodeList logList = logDoc.DocumentElement.SelectNodes("ConsistencyLog");
                if (logList == null || logList.Count < 1)
                {
                    MULTIPROGLogger.Build(compiledMsg);
                    return;
                }
                foreach (XmlNode logNode in logList)
                {
                    String severity = null, message = null;
                    XmlAttribute severityAttr = logNode.Attributes["Severity"];
                    if (null != severityAttr)
                    {
                        severity = severityAttr.Value;
                    }
                    XmlAttribute messageAttr = logNode.Attributes["Message"];
                    if (null != messageAttr)
                    {
                        message = messageAttr.Value;
                    }
                    // Entries without message text are skipped, even when their severity is Error.
                    // Every other message is echoed to the build output, and those whose Severity
                    // is exactly "Error" (case-sensitive) are also reported as errors and set
                    // Errors.
                    if (!String.IsNullOrEmpty(message))
                    {
                        MULTIPROGLogger.Build(message);
                        if (severity == "Error")
                        {
                            Errors = true;
                            MULTIPROGLogger.Error(message);
                        }
                    }
                }

                MULTIPROGLogger.Build(compiledMsg);
                return;
            }

            #region 获取GSDML文件
            // Without a consistency log, the driver file is looked for as "PROFINET
            // Driver_<PNId>.xml" in the compile folder; for example, PNId 3 gives "PROFINET
            // Driver_3.xml", and a null PNId gives "PROFINET Driver_.xml". The file is copied over
            // pnboot.xml, and if it is missing, no pnboot.xml exists after this compile.
            StringBuilder gsdmlPathBuilder = new StringBuilder("PROFINET Driver_");
            gsdmlPathBuilder.Append(PROFINET_ID);
            gsdmlPathBuilder.Append(".xml");
            String gsdmlFileName = gsdmlPathBuilder.ToString();
            String gsdmlPath = Path.Combine(compilePath, gsdmlFileName);
            if (File.Exists(gsdmlPath))
            {
                try
                {
                    File.Copy(gsdmlPath, pnbootFile, true);
                }
                catch (Exception e)
                {
                    log.Error(e, "文件拷贝失败");
                }
            }

            #endregion

            MULTIPROGLogger.Build(compiledMsg);
        }


        /// <summary>
        /// Clears the injected object references; the string and flag settings are kept.
        /// </summary>
        public void Dispose()
        {
            CPUBuilder = null;
            CPUBXmlWriter = null;
            CPUCXmlWriter = null;
            LanguageHelper = null;
            MULTIPROGLogger = null;
            ServerClient = null;
        }

        /// <summary>
        /// Runs the generator synchronously and blocks the compile until it exits; the exit code
        /// is not read and stdout is drained and discarded.
        /// </summary>
        private void PNConfigLibRunner(String param)
        {
            //进程
            String abs = AppDomain.CurrentDomain.BaseDirectory;
            // The tool is looked up under the application's base directory, not under
            // ResourcePath, and runs with its own folder as the working directory.
            String sytavikFolder = Path.Combine(abs, "Sytavik");
            String PNConfigLibRunnerFolder = Path.Combine(sytavikFolder, "PNConfigLibRunner");
            String PNConfigLibRunnerPath = Path.Combine(PNConfigLibRunnerFolder, "PNConfigLibRunner.exe");
            String responseNodeConfigFilePath = Path.Combine(param, "Configuration.xml");
            String requestNodeConfigFilePath = Path.Combine(param, "ListOfNodes.xml");
            String outputPath = param;
            // Configuration.xml goes after -c and ListOfNodes.xml after -l, matching the files
            // OnCompile wrote. For folder D the arguments read -c "D\Configuration.xml" -l
            // "D\ListOfNodes.xml" -o "D", so the tool writes its output back into D, where
            // OnCompile looks for it.
            StringBuilder processArgsBuilder = new StringBuilder("-c \"");
            processArgsBuilder.Append(responseNodeConfigFilePath);
            processArgsBuilder.Append("\" -l \"");
            processArgsBuilder.Append(requestNodeConfigFilePath);
            processArgsBuilder.Append("\" -o \"");
            processArgsBuilder.Append(outputPath);
            processArgsBuilder.Append("\"");
            String processArgs = processArgsBuilder.ToString();
            Process process = new Process();
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true; //将shell窗体输出重定向到自己的流
            process.StartInfo.WorkingDirectory = PNConfigLibRunnerFolder; //目标程序路径放到启动路径中
            process.StartInfo.FileName = PNConfigLibRunnerPath;
            process.StartInfo.Arguments = processArgs;
            // If the executable cannot be started, Start throws, and nothing here catches it, so
            // the exception leaves OnCompile.
            process.Start();
            // Reading stdout to the end before WaitForExit keeps the tool from stalling on a full
            // output pipe while this side waits for it to exit.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Close();
        }
    }
}
