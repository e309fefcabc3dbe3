/*
 * Reads channel group hardware definitions from XML files under Hardware/P600/V1 below the
 * application base directory. The two list readers enumerate the *.xml files in the IO or DX
 * folder and return their names without extension as a JSON array, or null when nothing is found.
 * The DX name reader maps one such name back to DX/<name>.xml and checks that the resolved path
 * stays inside DX. It then loads the file and hands its root element to the injected
 * ChannelGroupAXmlReader for conversion. A name returned by the DX list can therefore be passed
 * straight back to GetGroupByName.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ValriNia.P600.XML;

namespace ValriNia.P600.Service.Impl
{
    [AppService(Type = typeof(IChannelGroupABHardwareReader), Name = "ChannelGroupABHardwareReader")]
    public class ChannelGroupABHardwareReaderImpl : IChannelGroupABHardwareReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null, not an empty array, when the folder is missing, the listing throws, or no
        /// file yields a non-empty name.
        /// </summary>
        public JArray GetGroupList()
        {
            log.Debug("获取通道分组列表...");

            JArray groupListJArray = null;

            // Paths are anchored on the application base directory rather than the current working
            // directory, so the folder found does not depend on where the process was started.
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string hardwareDirectory = Path.Combine(baseDirectory, "Hardware");
            string p600Directory = Path.Combine(hardwareDirectory, "P600");
            string p600V1Directory = Path.Combine(p600Directory, "V1");
            string p600v1IoDirectory = Path.Combine(p600V1Directory, "IO");

            if (Directory.Exists(p600v1IoDirectory))
            {
                string[] filePathArray = null;

                try
                {
                    // Only files directly inside IO are listed, because GetFiles with a search
                    // pattern searches the top directory only by default.
                    filePathArray = Directory.GetFiles(p600v1IoDirectory, "*.xml");
                }
                catch (Exception ex)
                {
                    // Listing errors are logged and swallowed; filePathArray stays null, which
                    // leads to a null result.
                    log.Error(ex, "无法获取通道分组硬件配置文件列表: DirectoryPath: {0}", p600v1IoDirectory);
                }

                if (filePathArray != null)
                {
                    if (filePathArray.Length > 0)
                    {
                        List<string> groupNameList = new List<string>();
                        foreach (string filePath in filePathArray)
                        {
                            // Example: .../IO/GroupA.xml becomes GroupA, while a file named just
                            // .xml gives an empty name and is skipped.
                            string groupName = Path.GetFileNameWithoutExtension(filePath);

                            if (!string.IsNullOrEmpty(groupName))
                            {
                                groupNameList.Add(groupName);
                            }
                        }

                        if (groupNameList.Count > 0)
                        {
                            // Names keep the order GetFiles returned them in, and that order is
                            // not guaranteed to be sorted.
                            groupListJArray = JArray.FromObject(groupNameList);
                        }
                    }
                }
            }

            log.Debug("获取完成");

            if (groupListJArray != null)
            {
                if (groupListJArray.Count > 0)
                {
                    return groupListJArray;
                }
            }
            return null;
        }
    }

    [AppService(Type = typeof(IDXChannelGroupAAHardwareReader), Name = "DXChannelGroupAAHardwareReader")]
    public class DXChannelGroupAAHardwareReaderImpl : IDXChannelGroupAAHardwareReader
    {
        /// <summary>
        /// Converts the loaded root element into the token this reader returns.
        /// </summary>
        [AppResource("ChannelGroupAXmlReader")]
        public IChannelGroupAXmlReader GroupXmlReader;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null or empty param skips all file access and returns null.
        /// </summary>
        public JToken GetGroupByName(string param)
        {
            log.Debug("获取DX通道分组...");

            JToken groupJToken = null;

            if (string.IsNullOrEmpty(param)) { }
            else
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string hardwareDirectory = Path.Combine(baseDirectory, "Hardware");
                string p600Directory = Path.Combine(hardwareDirectory, "P600");
                string p600V1Directory = Path.Combine(p600Directory, "V1");
                string p600v1DxDirectory = Path.Combine(p600V1Directory, "DX");

                // The name maps directly to a file: Group1 becomes DX/Group1.xml.
                string xmlFileName = param + ".xml";
                string filePath = Path.Combine(p600v1DxDirectory, xmlFileName);

                // The containment check runs first, so a name that resolves outside DX is logged
                // as missing and File.Exists is never called.
                if (IsInDirectory(p600v1DxDirectory, filePath) && File.Exists(filePath))
                {
                    // 硬件配置文档
                    XmlDocument dom = new XmlDocument();
                    dom.Load(filePath);
                    // Only the root element is passed on; the XML reader works from it.
                    XmlNode gNode = dom.DocumentElement;

                    groupJToken = GroupXmlReader.ToView(gNode);
                }
                else
                {
                    log.Error("无法获取通道分组硬件配置文件，文件不存在: FilePath: {0}", filePath);
                }
            }

            log.Debug("获取完成");

            return groupJToken;
        }

        /// <summary>
        /// Example: with DX at C:\app\Hardware\P600\V1\DX, the name A1 resolves to ...\DX\A1.xml
        /// and passes, while ..\IO\A1 resolves to ...\V1\IO\A1.xml and fails.
        /// </summary>
        private static bool IsInDirectory(string directory, string filePath)
        {
            try
            {
                // A single trailing separator is forced onto the root so that a sibling folder
                // such as DX2 does not match the prefix DX.
                string root = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // The comparison ignores case, so differently cased spellings of the same folder
                // still match.
                return Path.GetFullPath(filePath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // If GetFullPath throws, the path counts as outside and the caller reports the
                // file as missing.
                return false;
            }
        }
    }

    /// <summary>
    /// Lists group names the same way as the IO reader; these names are the ones
    /// DXChannelGroupAAHardwareReaderImpl accepts.
    /// </summary>
    [AppService(Type = typeof(IDXChannelGroupABHardwareReader), Name = "DXChannelGroupABHardwareReader")]
    public class DXChannelGroupABHardwareReaderImpl : IDXChannelGroupABHardwareReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray GetGroupList()
        {
            log.Debug("获取DX通道分组列表...");

            JArray groupListJArray = null;

            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string hardwareDirectory = Path.Combine(baseDirectory, "Hardware");
            string p600Directory = Path.Combine(hardwareDirectory, "P600");
            string p600V1Directory = Path.Combine(p600Directory, "V1");
            // The path ends in DX, so only DX group files are listed here.
            string p600v1IoDirectory = Path.Combine(p600V1Directory, "DX");

            if (Directory.Exists(p600v1IoDirectory))
            {
                string[] filePathArray = null;

                try
                {
                    filePathArray = Directory.GetFiles(p600v1IoDirectory, "*.xml");
                }
                catch (Exception ex)
                {
                    // As in the IO reader, the error is swallowed and the method goes on to return
                    // null.
                    log.Error(ex, "无法获取DX通道分组硬件配置文件列表: DirectoryPath: {0}", p600v1IoDirectory);
                }

                if (filePathArray != null)
                {
                    if (filePathArray.Length > 0)
                    {
                        List<string> groupNameList = new List<string>();
                        foreach (string filePath in filePathArray)
                        {
                            string groupName = Path.GetFileNameWithoutExtension(filePath);

                            if (!string.IsNullOrEmpty(groupName))
                            {
                                groupNameList.Add(groupName);
                            }
                        }

                        if (groupNameList.Count > 0)
                        {
                            // Example: DX holding A.xml and B.xml yields ["A","B"] in the order
                            // GetFiles returned them.
                            groupListJArray = JArray.FromObject(groupNameList);
                        }
                    }
                }
            }

            log.Debug("获取完成");

            if (groupListJArray != null)
            {
                if (groupListJArray.Count > 0)
                {
                    return groupListJArray;
                }
            }
            return null;
        }
    }
}
