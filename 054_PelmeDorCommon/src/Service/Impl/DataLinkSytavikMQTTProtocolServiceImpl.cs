/*
 * Stores MQTT protocol records for one product family and manages the TLS certificate files they
 * name. Each public method sends a JSON request through ServerClient to a /MQTT/Sytavik/ route.
 * Each method also rebuilds the same certificate folder path under ResourcePath, which depends on
 * ProductFamily and IsSimulation. Adding and updating encrypt the password, copy existing CA,
 * client certificate and key files into that folder under fixed names, and store only those bare
 * names. Reading a record decrypts the password and turns the bare names back into full paths.
 * Deleting removes the records and moves the three fixed files aside as timestamped backups.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Encryption;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Holds no state between calls beyond the injected fields, so each method rebuilds the folder
    /// path and asks the server for what it needs. Request failures reported through Error
    /// callbacks are only logged. AddProtocol and GetProtocolByParentId turn a missing result into
    /// an exception. UpdateProtocol and DeleteProtocolByParentId return normally even when their
    /// request failed.
    /// </summary>
    [AppService(Name = "DataLinkSytavikMQTTProtocolService", Type = typeof(IDataLinkSytavikMQTTProtocolService))]
    public class DataLinkSytavikMQTTProtocolServiceImpl : IDataLinkSytavikMQTTProtocolService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Carries every database call. Each use chains Success, Error and Request, and then reads
        /// a local variable that only the Success callback assigns.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Encrypts passwords in AddProtocol and UpdateProtocol and decrypts them in
        /// GetProtocolByParentId, each time with the label "SytavikMQTT".
        /// </summary>
        [AppResource("Encryptor")]
        public IEncryptor Encryptor;

        /// <summary>
        /// Root of the certificate folder. Path.Combine throws ArgumentNullException if this is
        /// null, so it must be set before any method runs.
        /// </summary>
        [AppResource("ResourcePath")]
        public string ResourcePath;

        /// <summary>
        /// Used twice: as a folder segment of the certificate path, and as the fallback DeviceType
        /// in AddProtocol.
        /// </summary>
        [AppResource("ProductFamily")]
        public string ProductFamily;

        /// <summary>
        /// When true, a "Simulation" segment is inserted before the product family segment, so
        /// simulated certificates live in a separate folder.
        /// </summary>
        [AppResource("IsSimulation")]
        public bool IsSimulation;

        /// <summary>
        /// Builds a new record from protocolJToken, stores it through /MQTT/Sytavik/AddProtocol and
        /// returns a two-element array of DeviceType then DeviceId. addProtocolParam supplies only
        /// ParentId and DeviceType. protocolTemplateJToken, when given, supplies only HistoryTopic.
        /// Certificate files are copied before the record is sent, so a failed request can still
        /// leave new files in the folder.
        /// </summary>
        public JArray AddProtocol(JToken addProtocolParam, JToken protocolJToken, JToken protocolTemplateJToken)
        {
            log.Debug("添加启明MQTT协议...");
            string parentId = addProtocolParam.Value<string>("ParentId");
            string deviceType = addProtocolParam.Value<string>("DeviceType");
            // A null or empty DeviceType falls back to ProductFamily. For example, DeviceType ""
            // with ProductFamily "P1" stores "P1" and also returns it as the first array element.
            if (deviceType == null || deviceType.Length < 1)
            {
                deviceType = ProductFamily;
            }
            string address = protocolJToken.Value<string>("Address");
            bool autoGetAddress = protocolJToken.Value<bool>("AutoGetAddress");
            string port = protocolJToken.Value<string>("Port");
            string deviceId = protocolJToken.Value<string>("DeviceId");
            // Value<T> gives 0 for a missing numeric field, false for a missing flag and null for
            // a missing string. A present but non-numeric value makes the conversion throw before
            // any file or record is written.
            int timeout = protocolJToken.Value<int>("Timeout");
            int keepAlive = protocolJToken.Value<int>("KeepAlive");
            bool session = protocolJToken.Value<bool>("Session");
            bool reconnect = protocolJToken.Value<bool>("Reconnect");
            int inflight = protocolJToken.Value<int>("Inflight");
            string version = protocolJToken.Value<string>("Version");
            bool userEnable = protocolJToken.Value<bool>("UserEnable");
            string userName = protocolJToken.Value<string>("UserName");
            string password = protocolJToken.Value<string>("Password");
            bool cAEnable = protocolJToken.Value<bool>("CAEnable");
            string protocol = protocolJToken.Value<string>("Protocol");
            string cAFile = protocolJToken.Value<string>("CAFile");
            string certFile = protocolJToken.Value<string>("CertFile");
            string keyFile = protocolJToken.Value<string>("KeyFile");
            string historyTopic = protocolJToken.Value<string>("HistoryTopic");
            int singleTabMax = protocolJToken.Value<int>("SingleTabMax");
            string qoS = protocolJToken.Value<string>("QoS");
            bool retain = protocolJToken.Value<bool>("Retain");
            // The same "SytavikMQTT" label is passed to Decrypt in GetProtocolByParentId. The two
            // must match, or stored passwords cannot be read back. Null or empty passwords are
            // stored as they are.
            if (password != null && password.Length > 0)
            {
                password = Encryptor.Encrypt(password, "SytavikMQTT");
            }
            bool mutAuth = false;
            // The raw token is read instead of Value<bool> because Value<bool> returns false both
            // for a missing field and for an explicit false. Only a truly absent MutAuth falls
            // through to the inference below.
            JToken mutAuthJToken = protocolJToken["MutAuth"];
            if (mutAuthJToken != null)
            {
                mutAuth = mutAuthJToken.Value<bool>();
            }
            else
            {
                //忽略mutAuth字段情况下根据是否填写了认证文件判断双向认证
                if (certFile != null && certFile.Length > 0 && keyFile != null && keyFile.Length > 0)
                {
                    mutAuth = true;
                }
            }
            // Fixed target names. The record keeps only these bare names, and
            // GetProtocolByParentId joins them to the folder path again when reading.
            string newCAFileName = "ca.crt";
            string newCertFileName = "client.crt";
            string newKeyFileName = "client.key";
            // The certificate folder is ResourcePath/Sytavik/<ProductFamily>/MQTT/Sytavik, or
            // ResourcePath/Sytavik/Simulation/<ProductFamily>/MQTT/Sytavik when IsSimulation is
            // set. GetProtocolByParentId and DeleteProtocolByParentId build the same path, so all
            // four methods must change together.
            string resourceSytavikPath = Path.Combine(ResourcePath, "Sytavik");
            string resourceProductFamilyPath = Path.Combine(resourceSytavikPath, ProductFamily);
            if (IsSimulation)
            {
                string resourceSimulationPath = Path.Combine(resourceSytavikPath, "Simulation");
                resourceProductFamilyPath = Path.Combine(resourceSimulationPath, ProductFamily);
            }
            string resourceMQTTPath = Path.Combine(resourceProductFamilyPath, "MQTT");
            string resourceSytavikMQTTPath = Path.Combine(resourceMQTTPath, "Sytavik");
            // A failure to create the folder is only logged. The copies below then fail and are
            // logged in turn, and the record is still added with the fixed names.
            if (!Directory.Exists(resourceSytavikMQTTPath))
            {
                try
                {
                    Directory.CreateDirectory(resourceSytavikMQTTPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + resourceSytavikMQTTPath);
                }
            }
            // A null or empty CAFile is stored as it is. The bare name "ca.crt" means the file is
            // already in place, so it is left untouched. Any other value ends up stored as
            // "ca.crt".
            if (cAFile != null && cAFile.Length > 0)
            {
                if (cAFile != newCAFileName)
                {
                    string newCAFile = Path.Combine(resourceSytavikMQTTPath, newCAFileName);
                    // Equality with the full target path is the case where a caller passes back
                    // the path that GetProtocolByParentId produced. Here nothing is copied onto
                    // itself, and the value is only shortened to the bare name.
                    if (cAFile != newCAFile)
                    {
                        // A source path that does not exist copies nothing, yet the stored value
                        // still becomes "ca.crt" below.
                        if (File.Exists(cAFile))
                        {
                            // Before replacing an existing ca.crt, it is moved to a backup named
                            // "ca_crt", then a 14-digit local timestamp down to the second, then
                            // ".backup". If that name was already taken within the same second,
                            // the current file is deleted instead, so at most one backup is kept
                            // per second.
                            if (File.Exists(newCAFile))
                            {
                                DateTime dateTime = DateTime.Now;
                                StringBuilder stringBuilder = new StringBuilder("ca_crt");
                                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                                stringBuilder.Append(".backup");
                                string backupFileName = stringBuilder.ToString();
                                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                                if (File.Exists(backupFile))
                                {
                                    try
                                    {
                                        File.Delete(newCAFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法删除旧的ca.crt文件：" + newCAFile);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        File.Move(newCAFile, backupFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法备份旧的ca.crt文件：" + newCAFile);
                                    }
                                }
                            }
                            try
                            {
                                // Overwrite is true so the copy still replaces ca.crt when the
                                // delete or move above failed and the old file is still there.
                                File.Copy(cAFile, newCAFile, true);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法复制文件：" + cAFile);
                            }
                        }
                    }
                    cAFile = newCAFileName;
                }
            }
            // Same handling as the CA file, with "client.crt" as the target and "client_crt" as
            // the backup prefix. Distinct prefixes keep backups of different file kinds from
            // colliding within the same second.
            if (certFile != null && certFile.Length > 0)
            {
                if (certFile != newCertFileName)
                {
                    string newCertFile = Path.Combine(resourceSytavikMQTTPath, newCertFileName);
                    if (certFile != newCertFile)
                    {
                        if (File.Exists(certFile))
                        {
                            if (File.Exists(newCertFile))
                            {
                                DateTime dateTime = DateTime.Now;
                                StringBuilder stringBuilder = new StringBuilder("client_crt");
                                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                                stringBuilder.Append(".backup");
                                string backupFileName = stringBuilder.ToString();
                                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                                if (File.Exists(backupFile))
                                {
                                    try
                                    {
                                        File.Delete(newCertFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法删除旧的client.crt文件：" + newCertFile);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        File.Move(newCertFile, backupFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法备份旧的client.crt文件：" + newCertFile);
                                    }
                                }
                            }
                            try
                            {
                                File.Copy(certFile, newCertFile, true);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法复制文件：" + certFile);
                            }
                        }
                    }
                    certFile = newCertFileName;
                }
            }
            // Same handling again for the private key, with "client.key" as the target and
            // "client_key" as the backup prefix.
            if (keyFile != null && keyFile.Length > 0)
            {
                if (keyFile != newKeyFileName)
                {
                    string newKeyFile = Path.Combine(resourceSytavikMQTTPath, newKeyFileName);
                    if (keyFile != newKeyFile)
                    {
                        if (File.Exists(keyFile))
                        {
                            if (File.Exists(newKeyFile))
                            {
                                DateTime dateTime = DateTime.Now;
                                StringBuilder stringBuilder = new StringBuilder("client_key");
                                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                                stringBuilder.Append(".backup");
                                string backupFileName = stringBuilder.ToString();
                                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                                if (File.Exists(backupFile))
                                {
                                    try
                                    {
                                        File.Delete(newKeyFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法删除旧的client.key文件：" + newKeyFile);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        File.Move(newKeyFile, backupFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法备份旧的client.key文件：" + newKeyFile);
                                    }
                                }
                            }
                            try
                            {
                                File.Copy(keyFile, newKeyFile, true);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法复制文件：" + keyFile);
                            }
                        }
                    }
                    keyFile = newKeyFileName;
                }
            }
            // A template, when passed, replaces the caller's HistoryTopic, even with null when the
            // template has no such field.
            if (protocolTemplateJToken != null)
            {
                historyTopic = protocolTemplateJToken.Value<string>("HistoryTopic");
            }
            log.Debug("调用数据库模块添加启明MQTT协议");
            string protocolId = null;
            // The record holds the encrypted password and only the bare file names. ParentId is
            // the key that GetProtocolByParentId and DeleteProtocolByParentId later use to find
            // it.
            JToken addJToken = new JObject();
            addJToken["ParentId"] = parentId;
            addJToken["DeviceType"] = deviceType;
            addJToken["Address"] = address;
            addJToken["AutoGetAddress"] = autoGetAddress;
            addJToken["Port"] = port;
            addJToken["DeviceId"] = deviceId;
            addJToken["Timeout"] = timeout;
            addJToken["KeepAlive"] = keepAlive;
            addJToken["Session"] = session;
            addJToken["Reconnect"] = reconnect;
            addJToken["Inflight"] = inflight;
            addJToken["Version"] = version;
            addJToken["UserEnable"] = userEnable;
            addJToken["UserName"] = userName;
            addJToken["Password"] = password;
            addJToken["CAEnable"] = cAEnable;
            addJToken["MutAuth"] = mutAuth;
            addJToken["Protocol"] = protocol;
            addJToken["CAFile"] = cAFile;
            addJToken["CertFile"] = certFile;
            addJToken["KeyFile"] = keyFile;
            addJToken["HistoryTopic"] = historyTopic;
            addJToken["SingleTabMax"] = singleTabMax;
            addJToken["QoS"] = qoS;
            addJToken["Retain"] = retain;
            // protocolId is set only inside the Success callback. The Error callback just logs, so
            // a failed request reaches the check below with protocolId still null.
            ServerClient.CreateRequest("/MQTT/Sytavik/AddProtocol", addJToken).Success((object protocolIdObject) =>
            {
                log.Debug("数据库模块成功添加启明MQTT协议");
                protocolId = protocolIdObject as string;
            }).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加启明MQTT协议");
            }).Request();
            // An empty id also counts as failure. The files copied above stay in the folder when
            // this throws.
            if (protocolId == null || protocolId.Length < 1)
            {
                throw new NullReferenceException("无法添加启明MQTT协议");
            }
            log.Debug("添加完成");
            // Example: DeviceType missing, ProductFamily "P1" and DeviceId "d7" give the array
            // ["P1","d7"].
            List<string> phDeviceList = new List<string>();
            phDeviceList.Add(deviceType);
            phDeviceList.Add(deviceId);
            return JArray.FromObject(phDeviceList);
        }

        /// <summary>
        /// Rewrites an existing record found by its own Id, not by ParentId. The stored record is
        /// fetched first so that fields set by AddProtocol but not taken here carry over: ParentId,
        /// DeviceType, HistoryTopic, SingleTabMax, QoS and Retain. Unlike AddProtocol, MutAuth is
        /// read straight through Value&lt;bool&gt;, so a missing value means false and nothing is
        /// inferred from the files.
        /// </summary>
        public void UpdateProtocol(JToken param)
        {
            log.Debug("修改启明MQTT协议...");
            string id = param.Value<string>("Id");
            string address = param.Value<string>("Address");
            bool autoGetAddress = param.Value<bool>("AutoGetAddress");
            string port = param.Value<string>("Port");
            string deviceId = param.Value<string>("DeviceId");
            int timeout = param.Value<int>("Timeout");
            int keepAlive = param.Value<int>("KeepAlive");
            bool session = param.Value<bool>("Session");
            bool reconnect = param.Value<bool>("Reconnect");
            int inflight = param.Value<int>("Inflight");
            string version = param.Value<string>("Version");
            bool userEnable = param.Value<bool>("UserEnable");
            string userName = param.Value<string>("UserName");
            string password = param.Value<string>("Password");
            bool cAEnable = param.Value<bool>("CAEnable");
            bool mutAuth = param.Value<bool>("MutAuth");
            string protocol = param.Value<string>("Protocol");
            string cAFile = param.Value<string>("CAFile");
            string certFile = param.Value<string>("CertFile");
            string keyFile = param.Value<string>("KeyFile");
            log.Debug("调用数据库模块获取需要修改的启明MQTT协议");
            JToken oldProtocolJToken = null;
            // GetProtocol takes the bare id string as its request body. The result is captured
            // only by the Success callback.
            ServerClient.CreateRequest("/MQTT/Sytavik/GetProtocol", id).Success((object oldProtocolObject) =>
            {
                log.Debug("数据库模块成功获取需要修改的启明MQTT协议");
                oldProtocolJToken = oldProtocolObject as JToken;
            }).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要修改的启明MQTT协议");
            }).Request();
            // This check comes before any file is touched, so an unknown Id throws and leaves the
            // certificate folder unchanged.
            if (oldProtocolJToken == null)
            {
                throw new NullReferenceException("无法获取需要修改的启明MQTT协议");
            }
            // The password is always written into the update. A null or empty value therefore
            // replaces the stored encrypted password as it is, unencrypted.
            if (password != null && password.Length > 0)
            {
                password = Encryptor.Encrypt(password, "SytavikMQTT");
            }
            string newCAFileName = "ca.crt";
            string newCertFileName = "client.crt";
            string newKeyFileName = "client.key";
            string resourceSytavikPath = Path.Combine(ResourcePath, "Sytavik");
            string resourceProductFamilyPath = Path.Combine(resourceSytavikPath, ProductFamily);
            if (IsSimulation)
            {
                string resourceSimulationPath = Path.Combine(resourceSytavikPath, "Simulation");
                resourceProductFamilyPath = Path.Combine(resourceSimulationPath, ProductFamily);
            }
            string resourceMQTTPath = Path.Combine(resourceProductFamilyPath, "MQTT");
            string resourceSytavikMQTTPath = Path.Combine(resourceMQTTPath, "Sytavik");
            if (!Directory.Exists(resourceSytavikMQTTPath))
            {
                try
                {
                    Directory.CreateDirectory(resourceSytavikMQTTPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + resourceSytavikMQTTPath);
                }
            }
            // A non-empty CA value follows the same copy, backup and renaming rules as in
            // AddProtocol.
            if (cAFile != null && cAFile.Length > 0)
            {
                if (cAFile != newCAFileName)
                {
                    string newCAFile = Path.Combine(resourceSytavikMQTTPath, newCAFileName);
                    if (cAFile != newCAFile)
                    {
                        if (File.Exists(cAFile))
                        {
                            if (File.Exists(newCAFile))
                            {
                                DateTime dateTime = DateTime.Now;
                                StringBuilder stringBuilder = new StringBuilder("ca_crt");
                                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                                stringBuilder.Append(".backup");
                                string backupFileName = stringBuilder.ToString();
                                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                                if (File.Exists(backupFile))
                                {
                                    try
                                    {
                                        File.Delete(newCAFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法删除旧的ca.crt文件：" + newCAFile);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        File.Move(newCAFile, backupFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法备份旧的ca.crt文件：" + newCAFile);
                                    }
                                }
                            }
                            try
                            {
                                File.Copy(cAFile, newCAFile, true);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法复制文件：" + cAFile);
                            }
                        }
                    }
                    cAFile = newCAFileName;
                }
            }
            else
            {
                // An empty CA value clears the CA: an existing ca.crt is moved to a timestamped
                // backup, or deleted if that backup name is already taken. The folder path has no
                // per-record part, so this affects every record in this folder that names ca.crt.
                string currentCAFile = Path.Combine(resourceSytavikMQTTPath, newCAFileName);
                if (File.Exists(currentCAFile))
                {
                    DateTime dateTime = DateTime.Now;
                    StringBuilder stringBuilder = new StringBuilder("ca_crt");
                    stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                    stringBuilder.Append(".backup");
                    string backupFileName = stringBuilder.ToString();
                    string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                    if (File.Exists(backupFile))
                    {
                        try
                        {
                            File.Delete(currentCAFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法删除旧的ca_crt文件：" + currentCAFile);
                        }
                    }
                    else
                    {
                        try
                        {
                            File.Move(currentCAFile, backupFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法备份旧的ca.crt文件：" + currentCAFile);
                        }
                    }
                }
            }
            if (certFile != null && certFile.Length > 0)
            {
                if (certFile != newCertFileName)
                {
                    string newCertFile = Path.Combine(resourceSytavikMQTTPath, newCertFileName);
                    if (certFile != newCertFile)
                    {
                        if (File.Exists(certFile))
                        {
                            if (File.Exists(newCertFile))
                            {
                                DateTime dateTime = DateTime.Now;
                                StringBuilder stringBuilder = new StringBuilder("client_crt");
                                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                                stringBuilder.Append(".backup");
                                string backupFileName = stringBuilder.ToString();
                                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                                if (File.Exists(backupFile))
                                {
                                    try
                                    {
                                        File.Delete(newCertFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法删除旧的client.crt文件：" + newCertFile);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        File.Move(newCertFile, backupFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法备份旧的client.crt文件：" + newCertFile);
                                    }
                                }
                            }
                            try
                            {
                                File.Copy(certFile, newCertFile, true);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法复制文件：" + certFile);
                            }
                        }
                    }
                    certFile = newCertFileName;
                }
            }
            else
            {
                // Clearing CertFile works like clearing CAFile, backing up or deleting client.crt
                // with the "client_crt" prefix.
                string currentCertFile = Path.Combine(resourceSytavikMQTTPath, newCertFileName);
                if (File.Exists(currentCertFile))
                {
                    DateTime dateTime = DateTime.Now;
                    StringBuilder stringBuilder = new StringBuilder("client_crt");
                    stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                    stringBuilder.Append(".backup");
                    string backupFileName = stringBuilder.ToString();
                    string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                    if (File.Exists(backupFile))
                    {
                        try
                        {
                            File.Delete(currentCertFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法删除旧的client.crt文件：" + currentCertFile);
                        }
                    }
                    else
                    {
                        try
                        {
                            File.Move(currentCertFile, backupFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法备份旧的client.crt文件：" + currentCertFile);
                        }
                    }
                }
            }
            if (keyFile != null && keyFile.Length > 0)
            {
                if (keyFile != newKeyFileName)
                {
                    string newKeyFile = Path.Combine(resourceSytavikMQTTPath, newKeyFileName);
                    if (keyFile != newKeyFile)
                    {
                        if (File.Exists(keyFile))
                        {
                            if (File.Exists(newKeyFile))
                            {
                                DateTime dateTime = DateTime.Now;
                                StringBuilder stringBuilder = new StringBuilder("client_key");
                                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                                stringBuilder.Append(".backup");
                                string backupFileName = stringBuilder.ToString();
                                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                                if (File.Exists(backupFile))
                                {
                                    try
                                    {
                                        File.Delete(newKeyFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法删除旧的client.key文件：" + newKeyFile);
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        File.Move(newKeyFile, backupFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "无法备份旧的client.key文件：" + newKeyFile);
                                    }
                                }
                            }
                            try
                            {
                                File.Copy(keyFile, newKeyFile, true);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法复制文件：" + keyFile);
                            }
                        }
                    }
                    keyFile = newKeyFileName;
                }
            }
            else
            {
                // Clearing KeyFile works like clearing CAFile, backing up or deleting client.key
                // with the "client_key" prefix.
                string currentKeyFile = Path.Combine(resourceSytavikMQTTPath, newKeyFileName);
                if (File.Exists(currentKeyFile))
                {
                    DateTime dateTime = DateTime.Now;
                    StringBuilder stringBuilder = new StringBuilder("client_key");
                    stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                    stringBuilder.Append(".backup");
                    string backupFileName = stringBuilder.ToString();
                    string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                    if (File.Exists(backupFile))
                    {
                        try
                        {
                            File.Delete(currentKeyFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法删除旧的client.key文件：" + currentKeyFile);
                        }
                    }
                    else
                    {
                        try
                        {
                            File.Move(currentKeyFile, backupFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "无法备份旧的client.key文件：" + currentKeyFile);
                        }
                    }
                }
            }
            log.Debug("调用数据库模块修改启明MQTT协议");
            // DeepClone leaves the fetched token unchanged and carries every field not assigned
            // below into the update.
            JToken editJToken = oldProtocolJToken.DeepClone();
            editJToken["Address"] = address;
            editJToken["AutoGetAddress"] = autoGetAddress;
            editJToken["Port"] = port;
            editJToken["DeviceId"] = deviceId;
            editJToken["Timeout"] = timeout;
            editJToken["KeepAlive"] = keepAlive;
            editJToken["Session"] = session;
            editJToken["Reconnect"] = reconnect;
            editJToken["Inflight"] = inflight;
            editJToken["Version"] = version;
            editJToken["UserEnable"] = userEnable;
            editJToken["UserName"] = userName;
            editJToken["Password"] = password;
            editJToken["CAEnable"] = cAEnable;
            editJToken["MutAuth"] = mutAuth;
            editJToken["Protocol"] = protocol;
            editJToken["CAFile"] = cAFile;
            editJToken["CertFile"] = certFile;
            editJToken["KeyFile"] = keyFile;
            // The Success result is ignored. Errors are only logged and do not undo the file
            // changes made above, so files and record can diverge after a failed update.
            ServerClient.CreateRequest("/MQTT/Sytavik/UpdateProtocol", editJToken).Success((object _) =>
            {
                log.Debug("数据库模块成功修改启明MQTT协议");
            }).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功修改启明MQTT协议");
            }).Request();
            log.Debug("修改完成");
        }

        /// <summary>
        /// Deletes the records of one parent through the server, then moves the three fixed
        /// certificate files aside. The file step runs whether or not the delete request succeeded.
        /// Because the folder path does not include the parent id, it affects the one shared set of
        /// files in this product family folder.
        /// </summary>
        public void DeleteProtocolByParentId(string param)
        {
            log.Debug("删除启明MQTT协议...");
            log.Debug("调用数据库模块删除启明MQTT协议");
            // param is the parent id, sent as the request body as it is. A failure is only logged.
            ServerClient.CreateRequest("/MQTT/Sytavik/DeleteProtocolByParentId", param).Success((object _) =>
            {
                log.Debug("数据库模块成功删除启明MQTT协议");
            }).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除启明MQTT协议");
            }).Request();
            // Only these three fixed names are touched. Other files in the folder, including
            // earlier backups, remain.
            string oldCAFileName = "ca.crt";
            string oldCertFileName = "client.crt";
            string oldKeyFileName = "client.key";
            string resourceSytavikPath = Path.Combine(ResourcePath, "Sytavik");
            string resourceProductFamilyPath = Path.Combine(resourceSytavikPath, ProductFamily);
            if (IsSimulation)
            {
                string resourceSimulationPath = Path.Combine(resourceSytavikPath, "Simulation");
                resourceProductFamilyPath = Path.Combine(resourceSimulationPath, ProductFamily);
            }
            string resourceMQTTPath = Path.Combine(resourceProductFamilyPath, "MQTT");
            string resourceSytavikMQTTPath = Path.Combine(resourceMQTTPath, "Sytavik");
            // The folder is created even here. If it did not exist there is nothing to back up,
            // and each existence check below is false.
            if (!Directory.Exists(resourceSytavikMQTTPath))
            {
                try
                {
                    Directory.CreateDirectory(resourceSytavikMQTTPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法创建目录：" + resourceSytavikMQTTPath);
                }
            }
            string oldCAFile = Path.Combine(resourceSytavikMQTTPath, oldCAFileName);
            string oldCertFile = Path.Combine(resourceSytavikMQTTPath, oldCertFileName);
            string oldKeyFile = Path.Combine(resourceSytavikMQTTPath, oldKeyFileName);
            // Each file is moved to a backup named from its own prefix, a 14-digit timestamp and
            // ".backup". All three can be handled in the same second without clashing because
            // their prefixes differ.
            if (File.Exists(oldCAFile))
            {
                DateTime dateTime = DateTime.Now;
                StringBuilder stringBuilder = new StringBuilder("ca_crt");
                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                stringBuilder.Append(".backup");
                string backupFileName = stringBuilder.ToString();
                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                // A backup name already used in the same second means the file is deleted with no
                // new backup, which matches the rule in AddProtocol and UpdateProtocol.
                if (File.Exists(backupFile))
                {
                    try
                    {
                        File.Delete(oldCAFile);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除旧的ca.crt文件：" + oldCAFile);
                    }
                }
                else
                {
                    try
                    {
                        File.Move(oldCAFile, backupFile);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法备份旧的ca.crt文件：" + oldCAFile);
                    }
                }
            }
            if (File.Exists(oldCertFile))
            {
                DateTime dateTime = DateTime.Now;
                StringBuilder stringBuilder = new StringBuilder("client_crt");
                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                stringBuilder.Append(".backup");
                string backupFileName = stringBuilder.ToString();
                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                if (File.Exists(backupFile))
                {
                    try
                    {
                        File.Delete(oldCertFile);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除旧的client.crt文件：" + oldCertFile);
                    }
                }
                else
                {
                    try
                    {
                        File.Move(oldCertFile, backupFile);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法备份旧的client.crt文件：" + oldCertFile);
                    }
                }
            }
            if (File.Exists(oldKeyFile))
            {
                DateTime dateTime = DateTime.Now;
                StringBuilder stringBuilder = new StringBuilder("client_key");
                stringBuilder.Append(dateTime.ToString("yyyyMMddHHmmss"));
                stringBuilder.Append(".backup");
                string backupFileName = stringBuilder.ToString();
                string backupFile = Path.Combine(resourceSytavikMQTTPath, backupFileName);
                if (File.Exists(backupFile))
                {
                    try
                    {
                        File.Delete(oldKeyFile);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法删除旧的client.key文件：" + oldKeyFile);
                    }
                }
                else
                {
                    try
                    {
                        File.Move(oldKeyFile, backupFile);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "无法备份旧的client.key文件：" + oldKeyFile);
                    }
                }
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// Fetches the record for a parent and returns that same token after editing it in place:
        /// the password is decrypted and each non-empty file name is joined to the certificate
        /// folder. It throws when no token comes back. It does not check that the named files
        /// exist.
        /// </summary>
        public JToken GetProtocolByParentId(string param)
        {
            log.Debug("获取启明MQTT协议...");
            JToken protocolJToken = null;
            log.Debug("调用数据库模块获取启明MQTT协议");
            // param is the parent id. protocolJToken stays null unless the Success callback
            // receives a JToken.
            ServerClient.CreateRequest("/MQTT/Sytavik/GetProtocolByParentId", param).Success((object protocolObject) =>
            {
                log.Debug("数据库模块成功获取启明MQTT协议");
                protocolJToken = protocolObject as JToken;
            }).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取启明MQTT协议");
            }).Request();
            if (protocolJToken == null)
            {
                throw new NullReferenceException("无法获取启明MQTT协议");
            }
            string password = protocolJToken.Value<string>("Password");
            string cAFile = protocolJToken.Value<string>("CAFile");
            string certFile = protocolJToken.Value<string>("CertFile");
            string keyFile = protocolJToken.Value<string>("KeyFile");
            // Decrypt uses the same label that AddProtocol and UpdateProtocol pass to Encrypt.
            // Null or empty passwords are returned as stored.
            if (password != null && password.Length > 0)
            {
                password = Encryptor.Decrypt(password, "SytavikMQTT");
                protocolJToken["Password"] = password;
            }
            string resourceSytavikPath = Path.Combine(ResourcePath, "Sytavik");
            string resourceProductFamilyPath = Path.Combine(resourceSytavikPath, ProductFamily);
            if (IsSimulation)
            {
                string resourceSimulationPath = Path.Combine(resourceSytavikPath, "Simulation");
                resourceProductFamilyPath = Path.Combine(resourceSimulationPath, ProductFamily);
            }
            string resourceMQTTPath = Path.Combine(resourceProductFamilyPath, "MQTT");
            string resourceSytavikMQTTPath = Path.Combine(resourceMQTTPath, "Sytavik");
            // Example: a stored CAFile of "ca.crt" becomes
            // ResourcePath/Sytavik/ProductFamily/MQTT/Sytavik/ca.crt, the copy made when the
            // record was added or updated. A rooted stored value would come back unchanged from
            // Path.Combine.
            if (cAFile != null && cAFile.Length > 0)
            {
                cAFile = Path.Combine(resourceSytavikMQTTPath, cAFile);
                protocolJToken["CAFile"] = cAFile;
            }
            // The client certificate name is expanded to the same folder as the CA file.
            if (certFile != null && certFile.Length > 0)
            {
                certFile = Path.Combine(resourceSytavikMQTTPath, certFile);
                protocolJToken["CertFile"] = certFile;
            }
            // The key file name is expanded the same way, so all three paths share one folder.
            if (keyFile != null && keyFile.Length > 0)
            {
                keyFile = Path.Combine(resourceSytavikMQTTPath, keyFile);
                protocolJToken["KeyFile"] = keyFile;
            }
            log.Debug("获取完成");
            return protocolJToken;
        }
    }
}
