/*
 * Rebuilds the MQTT runtime files in ResourcePath around a compile, as a pair of calls.
 * BeforeCompile moves trumqtt.xml, ca.crt, client.crt and client.key out of ResourcePath into
 * timestamped backups, or deletes them when that backup name is already taken. OnCompile then
 * writes a fresh trumqtt.xml from the builder's JSON through the XML writer. It also copies
 * certificates back in from the product's MQTT\Sytavik folder, depending on the CAEnable and
 * MutAuth flags. When BeforeCompile runs first, OnCompile finds ResourcePath cleared and adds only
 * what the current settings need. Every file operation logs and swallows its own exception, so one
 * failure does not stop the steps after it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Text;
using System.Xml;
using PelmeDor.Common.Builder;
using PelmeDor.Common.XML;

namespace PelmeDor.Common.Observers.Impl
{
    /// <summary>
    /// Registered under this name so the host can inject it wherever ISytavikMQTTCompileExtension
    /// is requested.
    /// </summary>
    [AppService(Name = "SytavikMQTTCompileExtension", Type = typeof(ISytavikMQTTCompileExtension))]
    public class SytavikMQTTCompileExtensionImpl : ISytavikMQTTCompileExtension
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected by the host. It names the folder under ResourcePath\Sytavik, or under
        /// ResourcePath\Sytavik\Simulation, that holds this product's MQTT certificates.
        /// Path.Combine throws if it is null, before any file is touched.
        /// </summary>
        [AppResource("ProductFamily")]
        public string ProductFamily;

        /// <summary>
        /// Selects the Simulation subtree for certificate sources and backups. Both methods read it
        /// separately, so changing it between the two calls makes them use different folders.
        /// </summary>
        [AppResource("IsSimulation")]
        public bool IsSimulation;

        /// <summary>
        /// Root for everything this class touches: trumqtt.xml and the three certificate files sit
        /// directly in it, and the Sytavik tree below it holds the sources and backups.
        /// </summary>
        [AppResource("ResourcePath")]
        public string ResourcePath;

        /// <summary>
        /// Source of the MQTT settings as JSON; OnCompile does nothing when its GetMQTT returns
        /// null.
        /// </summary>
        [AppResource("SytavikMQTTBuidlerB")]
        public ISytavikMQTTBuidlerB SytavikMQTTBuilder;

        /// <summary>
        /// Turns the JSON from GetMQTT into the XML node that becomes the content of trumqtt.xml.
        /// </summary>
        [AppResource("SytavikMQTTXmlWriterB")]
        public ISytavikMQTTXmlWriterB SytavikMQTTXmlWriter;

        /// <summary>
        /// Clears the four runtime files out of ResourcePath, handling each the same way. If a file
        /// exists, it is moved to a backup named with a prefix, the local time as yyyyMMddHHmmss
        /// and .backup, for example ca_crt followed by fourteen digits and .backup. If a file of
        /// that exact name is already there, the live file is deleted instead. Either way the file
        /// is gone from ResourcePath, unless the operation throws; then the error is logged and the
        /// file stays.
        /// </summary>
        public void BeforeCompile()
        {
            String sytavikPath = Path.Combine(ResourcePath, "Sytavik");
            String productFamilyPath = Path.Combine(sytavikPath, ProductFamily);
            String productionEnv;
            String mqttPath;
            String sytavikMqttPath;
            String truMqttPath;
            String commonCAFilePath;
            String commonCrtFilePath;
            String commonKeyFilePath;

            // Simulation builds read from ResourcePath\Sytavik\Simulation\<ProductFamily>, and
            // real builds from ResourcePath\Sytavik\<ProductFamily>. OnCompile repeats this
            // choice, so both methods must resolve the same folder.
            if (IsSimulation)
            {
                String simulationPath = Path.Combine(sytavikPath, "Simulation");
                productionEnv = Path.Combine(simulationPath, ProductFamily);
            }
            else
            {
                productionEnv = productFamilyPath;
            }

            // Certificate sources and their backups sit in the MQTT\Sytavik folder under
            // productionEnv. Nothing here creates that folder, so if it is missing, File.Move
            // throws DirectoryNotFoundException, the error is logged and the certificate stays in
            // ResourcePath.
            mqttPath = Path.Combine(productionEnv, "MQTT");
            sytavikMqttPath = Path.Combine(mqttPath, "Sytavik");
            // trumqtt.xml is the file OnCompile writes, so backing it up here keeps the previous
            // output.
            truMqttPath = Path.Combine(ResourcePath, "trumqtt.xml");

            if(File.Exists(truMqttPath))
            {
                //检查是否存在备份文件
                DateTime currentTime = DateTime.Now;
                StringBuilder builder = new StringBuilder("trumqtt");
                // The timestamp has one-second resolution, so two runs within the same second
                // produce the same backup name. The existence check below catches that case.
                builder.Append(currentTime.ToString("yyyyMMddHHmmss"));
                builder.Append(".backup");
                String fileName = builder.ToString();
                // The trumqtt backup goes to ResourcePath\Sytavik, while the certificate backups
                // below go to the MQTT\Sytavik folder.
                String backupPath = Path.Combine(sytavikPath, fileName);
                // A file already has this backup name, so the live file is deleted rather than
                // moved. File.Move throws when its target exists, so moving would fail here.
                if(File.Exists(backupPath))
                {
                    //如果存在备份文件则删除旧文件
                    try
                    {
                        File.Delete(truMqttPath);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "无法删除旧的TRUMQTT文件");
                    }
                }
                else
                {
                    //如果不存在备份文件则备份
                    try
                    {
                        // Moving rather than copying leaves ResourcePath without the file until
                        // OnCompile writes a new one.
                        File.Move(truMqttPath, backupPath);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "无法备份旧的TRUMQTT文件");
                    }
                }
            }

            // The certificates follow the same pattern, but their backups go to the MQTT\Sytavik
            // folder, next to the copies OnCompile reads from.
            commonCAFilePath = Path.Combine(ResourcePath, "ca.crt");
            if(File.Exists(commonCAFilePath))
            {
                //检查是否存在备份文件
                DateTime currentTime = DateTime.Now;
                StringBuilder builder = new StringBuilder("ca_crt");
                builder.Append(currentTime.ToString("yyyyMMddHHmmss"));
                builder.Append(".backup");
                String fileName = builder.ToString();
                String backupPath = Path.Combine(sytavikMqttPath, fileName);
                if(File.Exists(backupPath))
                {
                    //如果存在备份文件则删除旧文件
                    try
                    {
                        File.Delete(commonCAFilePath);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "无法删除旧的ca.crt文件");
                    }
                }
                else
                {
                    //如果不存在备份文件则备份
                    try
                    {
                        File.Move(commonCAFilePath, backupPath);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "无法备份旧的ca.crt文件");
                    }
                }
            }

            // client.crt is backed up the same way, under the prefix client_crt.
            commonCrtFilePath = Path.Combine(ResourcePath, "client.crt");
            if(File.Exists(commonCrtFilePath))
            {
                //检查是否存在备份文件
                DateTime currentTime = DateTime.Now;
                StringBuilder builder = new StringBuilder("client_crt");
                builder.Append(currentTime.ToString("yyyyMMddHHmmss"));
                builder.Append(".backup");
                String fileName = builder.ToString();
                String backupPath = Path.Combine(sytavikMqttPath, fileName);
                if(File.Exists(backupPath))
                {
                    //如果存在备份文件则删除旧文件
                    try
                    {
                        File.Delete(commonCrtFilePath);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "无法删除旧的client.crt文件");
                    }
                }
                else
                {
                    //如果不存在备份文件则备份
                    try
                    {
                        File.Move(commonCrtFilePath, backupPath);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "无法备份旧的client.crt文件");
                    }
                }
            }

            // client.key is handled likewise, under the prefix client_key. BeforeCompile reads no
            // settings, so all three certificate files are cleared whatever CAEnable and MutAuth
            // say.
            commonKeyFilePath = Path.Combine(ResourcePath, "client.key");
            if(File.Exists(commonKeyFilePath))
            {
                //检查是否存在备份文件
                DateTime currentTime = DateTime.Now;
                StringBuilder builder = new StringBuilder("client_key");
                builder.Append(currentTime.ToString("yyyyMMddHHmmss"));
                builder.Append(".backup");
                String fileName = builder.ToString();
                String backupPath = Path.Combine(sytavikMqttPath, fileName);
                if(File.Exists(backupPath))
                {
                    //如果存在备份文件则删除旧文件
                    try
                    {
                        File.Delete(commonKeyFilePath);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "无法删除旧的client.key文件");
                    }
                }
                else
                {
                    //如果不存在备份文件则备份
                    try
                    {
                        File.Move(commonKeyFilePath, backupPath);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "无法备份旧的client.key文件");
                    }
                }
            }
        }

        /// <summary>
        /// Writes trumqtt.xml from the current MQTT settings. It then copies certificates from the
        /// MQTT\Sytavik folder into ResourcePath: ca.crt only when CAEnable is set, and client.crt
        /// and client.key only when both CAEnable and MutAuth are set.
        /// </summary>
        public void OnCompile()
        {
            // A null result means there are no MQTT settings: nothing is written or copied. If
            // BeforeCompile ran first, ResourcePath is then left with no trumqtt.xml.
            JToken sytavikMQTT = SytavikMQTTBuilder.GetMQTT();
            if(sytavikMQTT != null)
            {
                // Both flags stay false when the JSON has no Protocol part, and then no
                // certificate is copied.
                bool enableCA = false;
                bool enableClientAuth = false;
                JToken sytavikMQTTProtocol = sytavikMQTT["Protocol"];
                if(sytavikMQTTProtocol != null)
                {
                    enableCA = sytavikMQTTProtocol.Value<bool>("CAEnable");
                    enableClientAuth = sytavikMQTTProtocol.Value<bool>("MutAuth");
                }

                // The output document is built fresh every time, and Save overwrites any
                // trumqtt.xml still in ResourcePath.
                String truMqttPath = Path.Combine(ResourcePath, "trumqtt.xml");
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                XmlNode rootNode = xmldoc.CreateElement("Root_Node");
                // The writer gets both the document and the root. Its returned node is appended
                // only when it is non-null, so a null result still yields a file holding an empty
                // Root_Node element.
                XmlNode sytavikMQTTXmlNode = SytavikMQTTXmlWriter.ToNode(xmldoc, rootNode, sytavikMQTT);
                if(sytavikMQTTXmlNode != null)
                {
                    rootNode.AppendChild(sytavikMQTTXmlNode);
                }
                xmldoc.AppendChild(rootNode);
                // The file is saved before any certificate is copied, so a copy failure below
                // still leaves the new trumqtt.xml in place. Exceptions from Save are not caught
                // here and propagate to the caller.
                xmldoc.Save(truMqttPath);

                // Example: CAEnable true with MutAuth false copies only ca.crt. CAEnable false
                // skips all three files, even when MutAuth is true, because the client checks are
                // nested inside this block.
                if(enableCA)
                {
                    // This resolves the folder the same way BeforeCompile does. The two must stay
                    // in step, or the copies come from a different place than the backups went to.
                    String sytavikPath = Path.Combine(ResourcePath, "Sytavik");
                    String productFamilyPath = Path.Combine(sytavikPath, ProductFamily);
                    String productionEnv;
                    String mqttPath;
                    String sytavikMqttPath;
                    String commonCAFilePath;
                    String commonCrtFilePath;
                    String commonKeyFilePath;
                    if(IsSimulation)
                    {
                        String simulationPath = Path.Combine(sytavikPath, "Simulation");
                        productionEnv = Path.Combine(simulationPath, ProductFamily);
                    }
                    else
                    {
                        productionEnv = productFamilyPath;
                    }
                    mqttPath = Path.Combine(productionEnv, "MQTT");
                    sytavikMqttPath = Path.Combine(mqttPath, "Sytavik");
                    commonCAFilePath = Path.Combine(sytavikMqttPath, "ca.crt");

                    // Nothing happens when the source certificate is missing: no backup, no copy
                    // and no log entry. ResourcePath then keeps whatever ca.crt it had, which is
                    // none after BeforeCompile.
                    if(File.Exists(commonCAFilePath))
                    {
                        String sourceFilePath = Path.Combine(ResourcePath, "ca.crt");
                        // This is normally false once BeforeCompile has run. If an old ca.crt is
                        // still here, it is backed up or deleted first, with the same naming rule.
                        if(File.Exists(sourceFilePath))
                        {
                            //检查是否存在备份文件
                            DateTime currentTime = DateTime.Now;
                            StringBuilder builder = new StringBuilder("ca_crt");
                            builder.Append(currentTime.ToString("yyyyMMddHHmmss"));
                            builder.Append(".backup");
                            String fileName = builder.ToString();
                            String backupPath = Path.Combine(sytavikMqttPath, fileName);
                            if(File.Exists(backupPath))
                            {
                                //如果存在备份文件则删除旧文件
                                try
                                {
                                    File.Delete(sourceFilePath);
                                }
                                catch(Exception e)
                                {
                                    log.Error(e, "无法删除旧的ca.crt文件");
                                }
                            }
                            else
                            {
                                //如果不存在备份文件则备份
                                try
                                {
                                    File.Move(sourceFilePath, backupPath);
                                }
                                catch(Exception e)
                                {
                                    log.Error(e, "无法备份旧的ca.crt文件");
                                }
                            }
                        }

                        try
                        {
                            // overwrite is true, so the copy still succeeds when the move or
                            // delete above failed and the old file remained.
                            File.Copy(commonCAFilePath, sourceFilePath, true);
                        }
                        catch(Exception e)
                        {
                            log.Error(e, "无法复制文件：" + commonCAFilePath);
                        }
                    }

                    //检查客户端认证
                    if(enableClientAuth)
                    {
                        // The client certificate and key are checked independently, so either can
                        // be copied without the other, depending on which one exists in the source
                        // folder.
                        commonCrtFilePath = Path.Combine(sytavikMqttPath, "client.crt");
                        if(File.Exists(commonCrtFilePath))
                        {
                            String sourceFilePath = Path.Combine(ResourcePath, "client.crt");
                            if(File.Exists(sourceFilePath))
                            {
                                //检查是否存在备份文件
                                DateTime currentTime = DateTime.Now;
                                StringBuilder builder = new StringBuilder("client_crt");
                                builder.Append(currentTime.ToString("yyyyMMddHHmmss"));
                                builder.Append(".backup");
                                String fileName = builder.ToString();
                                String backupPath = Path.Combine(sytavikMqttPath, fileName);
                                if(File.Exists(backupPath))
                                {
                                    //如果存在备份文件则删除旧文件
                                    try
                                    {
                                        File.Delete(sourceFilePath);
                                    }
                                    catch(Exception e)
                                    {
                                        log.Error(e, "无法删除旧的client.crt文件");
                                    }
                                }
                                else
                                {
                                    //如果不存在备份文件则备份
                                    try
                                    {
                                        File.Move(sourceFilePath, backupPath);
                                    }
                                    catch(Exception e)
                                    {
                                        log.Error(e, "无法备份旧的client.crt文件");
                                    }
                                }
                            }

                            try
                            {
                                File.Copy(commonCrtFilePath, sourceFilePath, true);
                            }
                            catch(Exception e)
                            {
                                log.Error(e, "无法复制文件：" + commonCrtFilePath);
                            }
                        }

                        // client.key goes through the same backup-then-copy steps as client.crt,
                        // with the prefix client_key.
                        commonKeyFilePath = Path.Combine(sytavikMqttPath, "client.key");
                        if(File.Exists(commonKeyFilePath))
                        {
                            String sourceFilePath = Path.Combine(ResourcePath, "client.key");
                            if(File.Exists(sourceFilePath))
                            {
                                //检查是否存在备份文件
                                DateTime currentTime = DateTime.Now;
                                StringBuilder builder = new StringBuilder("client_key");
                                builder.Append(currentTime.ToString("yyyyMMddHHmmss"));
                                builder.Append(".backup");
                                String fileName = builder.ToString();
                                String backupPath = Path.Combine(sytavikMqttPath, fileName);
                                if(File.Exists(backupPath))
                                {
                                    //如果存在备份文件则删除旧文件
                                    try
                                    {
                                        File.Delete(sourceFilePath);
                                    }
                                    catch(Exception e)
                                    {
                                        log.Error(e, "无法删除旧的client.key文件");
                                    }
                                }
                                else
                                {
                                    //如果不存在备份文件则备份
                                    try
                                    {
                                        File.Move(sourceFilePath, backupPath);
                                    }
                                    catch(Exception e)
                                    {
                                        log.Error(e, "无法备份旧的client.key文件");
                                    }
                                }
                            }

                            try
                            {
                                // As above, a failed copy is only logged, and the method still
                                // returns normally.
                                File.Copy(commonKeyFilePath, sourceFilePath, true);
                            }
                            catch(Exception e)
                            {
                                log.Error(e, "无法复制文件：" + commonKeyFilePath);
                            }
                        }
                    }
                }
            }
        }
    }
}
