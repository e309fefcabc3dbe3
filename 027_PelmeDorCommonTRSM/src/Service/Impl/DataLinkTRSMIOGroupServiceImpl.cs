/*
 * Creates, updates, deletes and reads the I/O memory groups of one resource in the active
 * MULTIPROG project through SYRITIALib COM objects. Every method first takes the configuration and
 * resource names from the TRSMConfiguration resource. It then walks project, hardware,
 * configuration collection, the named configuration, its resources, the named resource and finally
 * its I/O group collection, stopping without a message at any null link. Groups come in pairs
 * named by a base name with IN and OUT appended. Failures inside the walk are logged rather than
 * thrown, so only a null from GetGroup tells a caller that nothing was found.
 */
using SYRITIALib;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    [AppService(Name = "DataLinkTRSMIOGroupService", Type = typeof(IDataLinkTRSMIOGroupService))]
    public partial class DataLinkTRSMIOGroupServiceImpl : IDataLinkTRSMIOGroupService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Source of the configuration and resource names that choose which resource's groups are
        /// edited; read at the start of every call.
        /// </summary>
        [AppResource("TRSMConfiguration")]
        public ITRSMConfiguration Config;

        /// <summary>
        /// Bridge whose ActiveProject starts every walk below. A project object is fetched on each
        /// call and released at the end of that call.
        /// </summary>
        [AppResource("TRSM.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        /// <summary>
        /// Makes sure the input and output groups for the requested name exist with the requested
        /// start, length and driver. For each side it tries three things in order. First, the group
        /// already named with the base plus IN or OUT, which is updated in place. Failing that, a
        /// group named just in or out, which is renamed and given the fixed device comment. Only
        /// then is a new group created. Example: Name Pump, Length 16, no StartIndex or DriverName
        /// gives PumpIN and PumpOUT at start 0 with length 16 and driver SytavikIO.
        /// </summary>
        public void AddGroup(JToken param)
        {
            log.Debug("添加内存配置...");
            // The configuration and resource names are checked before anything is read from param.
            // A missing one ends the call with an error log and no change to the project.
            String configuration = Config.Configuration;
            if (String.IsNullOrEmpty(configuration))
            {
                log.Error("无法获取配置的名称");
                log.Debug("添加完成");
                return;
            }
            String resourceName = Config.Resource;
            if (String.IsNullOrEmpty(resourceName))
            {
                log.Error("无法获取资源的名称");
                log.Debug("添加完成");
                return;
            }
            // A missing Length key converts to 0 and is rejected along with any other value below
            // 1. This check runs before the COM walk, so a bad length never opens the project.
            Int32 length = param.Value<Int32>("Length");
            if (length < 1)
            {
                log.Error("内存配置的长度[{0}]不能小于1", length);
                log.Debug("添加完成");
                return;
            }
            // Start stays 0 when StartIndex is absent or is an object or array, since the as cast
            // then gives null; a negative number ends the call.
            Int32 start = 0;
            JValue jvalue_start = param["StartIndex"] as JValue;
            if (jvalue_start != null)
            {
                start = jvalue_start.Value<Int32>();
                if (start < 0)
                {
                    log.Error("内存配置的起始地址[{0}]不能小于0", start);
                    log.Debug("添加完成");
                    return;
                }
            }
            // An empty or missing Name falls back to a fixed default, so a param holding only
            // Length still yields a fully named pair.
            String name = param.Value<String>("Name");
            if (String.IsNullOrEmpty(name))
            {
                name = "Sytavik";
            }
            // DriverName likewise falls back to a fixed default when empty or missing.
            String drivername = param.Value<String>("DriverName");
            if (String.IsNullOrEmpty(drivername))
            {
                drivername = "SytavikIO";
            }
            // One try covers the whole walk. An exception from any COM property or call ends it
            // and is logged at error level below instead of reaching the caller, and the steps
            // after the failing one do not run.
            try
            {
                // A null active project makes the call do nothing beyond the log lines.
                Project project = MULTIPROG.ActiveProject;
                if (project != null)
                {
                    Hardware hardware = project.Hardware;
                    if (hardware != null)
                    {
                        // Configurations are reached through the project's Hardware. A null link
                        // anywhere on the path skips the rest and releases only what was already
                        // fetched.
                        Configurations configurations = hardware.Configurations;
                        if (configurations != null)
                        {
                            // The configuration and then the resource are selected by name, using
                            // the values checked at the top of the method.
                            Configuration configuration_object = configurations.Item(configuration);
                            if (configuration_object != null)
                            {
                                Resources rescources = configuration_object.Resources;
                                if (rescources != null)
                                {
                                    // The resource comes from this configuration's own resources,
                                    // so a resource with the same name under another configuration
                                    // is never touched.
                                    Resource rescource = rescources.Item(resourceName);
                                    if (rescource != null)
                                    {
                                        IoGroups inputAndOutput = rescource.IoGroups;
                                        if (inputAndOutput != null)
                                        {
                                            // Pair names are the base name with fixed suffixes,
                                            // for example SytavikIN and SytavikOUT with the
                                            // default name. DeleteGroup and GetGroup build the
                                            // same names from their argument.
                                            String group_in_name = name + "IN";
                                            String group_out_name = name + "OUT";
                                            IoGroup group_in = null;
                                            // Each lookup has its own try, so a lookup that throws
                                            // is logged as a warning and treated as a missing
                                            // group. The fallback below then runs instead of the
                                            // whole call being aborted.
                                            try
                                            {
                                                group_in = inputAndOutput.Item(group_in_name);
                                            }
                                            catch (Exception e)
                                            {
                                                log.Warn(e, "添加内存配置时发生错误");
                                            }
                                            // A group found under its full name keeps its name and
                                            // comment; only its start address, length and driver
                                            // are overwritten.
                                            if (group_in != null)
                                            {
                                                group_in.StartAddress = start;
                                                group_in.Length = length;
                                                group_in.DriverName = drivername;
                                                Free(group_in);
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // Fallback to a group named exactly in. When found,
                                                    // it is renamed to the full input name and given the
                                                    // input comment, so later calls find it on the first
                                                    // lookup.
                                                    group_in = inputAndOutput.Item("in");
                                                }
                                                catch (Exception e)
                                                {
                                                    log.Warn(e, "添加内存配置时发生错误");
                                                }
                                                if (group_in != null)
                                                {
                                                    group_in.Name = group_in_name;
                                                    group_in.StartAddress = start;
                                                    group_in.Length = length;
                                                    group_in.DriverName = drivername;
                                                    group_in.Comment = "SYTAVIK DEVICE INPUT MEMORY";
                                                    Free(group_in);
                                                }
                                                else
                                                {
                                                    // Reached only when neither lookup found a group.
                                                    // The new group gets input access, the checked
                                                    // length, driver and start, and the same comment a
                                                    // reused group receives.
                                                    group_in = inputAndOutput.Create(group_in_name,
                                                        SyritiaIoGroupAccessType.syritiaIgatInput,
                                                        length,
                                                        drivername,
                                                        null, null,
                                                        start,
                                                        "SYTAVIK DEVICE INPUT MEMORY");
                                                    // Releasing the wrapper does not remove the group;
                                                    // it remains in the resource's collection.
                                                    Free(group_in);
                                                }
                                            }
                                            // The output side makes the same three-way choice on
                                            // its own, so one side can be reused while the other
                                            // is created.
                                            IoGroup group_out = null;
                                            try
                                            {
                                                group_out = inputAndOutput.Item(group_out_name);
                                            }
                                            catch (Exception e)
                                            {
                                                log.Warn(e, "添加内存配置时发生错误");
                                            }
                                            if (group_out != null)
                                            {
                                                // Unlike the input branch, a found output group has
                                                // its name written again, the same name it was just
                                                // found under.
                                                group_out.Name = group_out_name;
                                                group_out.StartAddress = start;
                                                group_out.Length = length;
                                                group_out.DriverName = drivername;
                                                Free(group_out);
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // Fallback to a group named exactly out, renamed and
                                                    // commented the same way as in the input case.
                                                    group_out = inputAndOutput.Item("out");
                                                }
                                                catch (Exception e)
                                                {
                                                    log.Warn(e, "添加内存配置时发生错误");
                                                }
                                                if (group_out != null)
                                                {
                                                    group_out.Name = group_out_name;
                                                    group_out.StartAddress = start;
                                                    group_out.Length = length;
                                                    group_out.DriverName = drivername;
                                                    group_out.Comment = "SYTAVIK DEVICE OUTPUT MEMORY";
                                                    Free(group_out);
                                                }
                                                else
                                                {
                                                    // Same creation as on the input side, but with
                                                    // output access and the output comment.
                                                    group_out = inputAndOutput.Create(group_out_name,
                                                        SyritiaIoGroupAccessType.syritiaIgatOutput,
                                                        length,
                                                        drivername,
                                                        null, null,
                                                        start,
                                                        "SYTAVIK DEVICE OUTPUT MEMORY");
                                                    Free(group_out);
                                                }
                                            }
                                            // Each COM object is released innermost first, and
                                            // only inside the branch where it was obtained, so
                                            // nothing is released that was never fetched.
                                            Free(inputAndOutput);
                                        }
                                        Free(rescource);
                                    }
                                    Free(rescources);
                                }
                                Free(configuration_object);
                            }
                            Free(configurations);
                        }
                        Free(hardware);
                    }
                    Free(project);
                }
            }
            catch (Exception e)
            {
                // The caller is not told of the failure; this log entry is the only record of it.
                log.Error(e, "添加内存配置时发生错误");
            }
            // Written on every path that reaches here, whether or not the project changed.
            log.Debug("添加完成");
        }

        /// <summary>
        /// Runs the same validation, defaults and three-way choice as AddGroup. It therefore also
        /// renames an in or out group, or creates groups, when the named pair does not exist yet,
        /// so callers need no earlier AddGroup. The one difference is that a found output group is
        /// not renamed.
        /// </summary>
        public void UpdateGroup(JToken param)
        {
            log.Debug("修改内存配置...");
            String configuration = Config.Configuration;
            if (String.IsNullOrEmpty(configuration))
            {
                log.Error("无法获取配置的名称");
                log.Debug("修改完成");
                return;
            }
            String resourceName = Config.Resource;
            if (String.IsNullOrEmpty(resourceName))
            {
                log.Error("无法获取资源的名称");
                log.Debug("修改完成");
                return;
            }
            // Length is required on every update. A missing Length reads as 0 and is rejected, so
            // only the start or driver cannot be changed without sending Length again.
            Int32 length = param.Value<Int32>("Length");
            if (length < 1)
            {
                log.Error("内存配置的长度[{0}]不能小于1", length);
                log.Debug("修改完成");
                return;
            }
            Int32 start = 0;
            // A missing StartIndex sets the start back to 0 rather than keeping the group's
            // current address.
            JValue jvalue_start = param["StartIndex"] as JValue;
            if (jvalue_start != null)
            {
                start = jvalue_start.Value<Int32>();
                if (start < 0)
                {
                    log.Error("内存配置的起始地址[{0}]不能小于0", start);
                    log.Debug("修改完成");
                    return;
                }
            }
            String name = param.Value<String>("Name");
            if (String.IsNullOrEmpty(name))
            {
                name = "Sytavik";
            }
            // A missing DriverName likewise resets the driver to the default instead of keeping
            // the current one.
            String drivername = param.Value<String>("DriverName");
            if (String.IsNullOrEmpty(drivername))
            {
                drivername = "SytavikIO";
            }
            try
            {
                Project project = MULTIPROG.ActiveProject;
                if (project != null)
                {
                    Hardware hardware = project.Hardware;
                    if (hardware != null)
                    {
                        Configurations configurations = hardware.Configurations;
                        if (configurations != null)
                        {
                            Configuration configuration_object = configurations.Item(configuration);
                            if (configuration_object != null)
                            {
                                Resources rescources = configuration_object.Resources;
                                if (rescources != null)
                                {
                                    Resource rescource = rescources.Item(resourceName);
                                    if (rescource != null)
                                    {
                                        IoGroups inputAndOutput = rescource.IoGroups;
                                        if (inputAndOutput != null)
                                        {
                                            String group_in_name = name + "IN";
                                            String group_out_name = name + "OUT";
                                            IoGroup group_in = null;
                                            try
                                            {
                                                group_in = inputAndOutput.Item(group_in_name);
                                            }
                                            catch (Exception e)
                                            {
                                                log.Warn(e, "修改内存配置时发生错误");
                                            }
                                            if (group_in != null)
                                            {
                                                group_in.StartAddress = start;
                                                group_in.Length = length;
                                                group_in.DriverName = drivername;
                                                Free(group_in);
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    group_in = inputAndOutput.Item("in");
                                                }
                                                catch (Exception e)
                                                {
                                                    log.Warn(e, "修改内存配置时发生错误");
                                                }
                                                if (group_in != null)
                                                {
                                                    group_in.Name = group_in_name;
                                                    group_in.StartAddress = start;
                                                    group_in.Length = length;
                                                    group_in.DriverName = drivername;
                                                    group_in.Comment = "SYTAVIK DEVICE INPUT MEMORY";
                                                    Free(group_in);
                                                }
                                                else
                                                {
                                                    group_in = inputAndOutput.Create(group_in_name,
                                                        SyritiaIoGroupAccessType.syritiaIgatInput,
                                                        length,
                                                        drivername,
                                                        null, null,
                                                        start,
                                                        "SYTAVIK DEVICE INPUT MEMORY");
                                                    Free(group_in);
                                                }
                                            }
                                            IoGroup group_out = null;
                                            try
                                            {
                                                group_out = inputAndOutput.Item(group_out_name);
                                            }
                                            catch (Exception e)
                                            {
                                                log.Warn(e, "修改内存配置时发生错误");
                                            }
                                            // A found output group keeps its name here, as on the
                                            // input side.
                                            if (group_out != null)
                                            {
                                                group_out.StartAddress = start;
                                                group_out.Length = length;
                                                group_out.DriverName = drivername;
                                                Free(group_out);
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    group_out = inputAndOutput.Item("out");
                                                }
                                                catch (Exception e)
                                                {
                                                    log.Warn(e, "修改内存配置时发生错误");
                                                }
                                                if (group_out != null)
                                                {
                                                    group_out.Name = group_out_name;
                                                    group_out.StartAddress = start;
                                                    group_out.Length = length;
                                                    group_out.DriverName = drivername;
                                                    group_out.Comment = "SYTAVIK DEVICE OUTPUT MEMORY";
                                                    Free(group_out);
                                                }
                                                else
                                                {
                                                    group_out = inputAndOutput.Create(group_out_name,
                                                        SyritiaIoGroupAccessType.syritiaIgatOutput,
                                                        length,
                                                        drivername,
                                                        null, null,
                                                        start,
                                                        "SYTAVIK DEVICE OUTPUT MEMORY");
                                                    Free(group_out);
                                                }
                                            }
                                            Free(inputAndOutput);
                                        }
                                        Free(rescource);
                                    }
                                    Free(rescources);
                                }
                                Free(configuration_object);
                            }
                            Free(configurations);
                        }
                        Free(hardware);
                    }
                    Free(project);
                }
            }
            catch (Exception e)
            {
                log.Error(e, "修改内存配置时发生错误");
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// Deletes the input and output groups named by param with IN and OUT appended, each on its
        /// own. A side whose lookup throws or returns null is skipped after a warning, and the
        /// other side is still handled. Groups named just in or out are never touched here.
        /// Example: param Pump removes PumpIN and PumpOUT and leaves every other group in place.
        /// </summary>
        public void DeleteGroup(String param)
        {
            log.Debug("删除内存配置...");
            String configuration = Config.Configuration;
            if (String.IsNullOrEmpty(configuration))
            {
                log.Error("无法获取配置的名称");
                log.Debug("删除完成");
                return;
            }
            String resourceName = Config.Resource;
            if (String.IsNullOrEmpty(resourceName))
            {
                log.Error("无法获取资源的名称");
                log.Debug("删除完成");
                return;
            }
            // A null or empty name is refused before the project is opened, so the method never
            // targets groups named just IN and OUT.
            if (String.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要删除的内存配置的名称");
                log.Debug("删除完成");
                return;
            }
            try
            {
                Project project = MULTIPROG.ActiveProject;
                if (project != null)
                {
                    Hardware hardware = project.Hardware;
                    if (hardware != null)
                    {
                        Configurations configurations = hardware.Configurations;
                        if (configurations != null)
                        {
                            Configuration configuration_object = configurations.Item(configuration);
                            if (configuration_object != null)
                            {
                                Resources rescources = configuration_object.Resources;
                                if (rescources != null)
                                {
                                    Resource rescource = rescources.Item(resourceName);
                                    if (rescource != null)
                                    {
                                        IoGroups inputAndOutput = rescource.IoGroups;
                                        if (inputAndOutput != null)
                                        {
                                            String group_in_name = param + "IN";
                                            String group_out_name = param + "OUT";
                                            IoGroup group_in = null;
                                            try
                                            {
                                                // A throw here is logged as a warning, and the
                                                // output side is still looked up and deleted.
                                                group_in = inputAndOutput.Item(group_in_name);
                                            }
                                            catch (Exception e)
                                            {
                                                log.Warn(e, "删除内存配置时发生错误");
                                            }
                                            if (group_in != null)
                                            {
                                                // Free runs after Delete, so the wrapper is still
                                                // held while Delete is called.
                                                group_in.Delete();
                                                Free(group_in);
                                            }
                                            IoGroup group_out = null;
                                            try
                                            {
                                                group_out = inputAndOutput.Item(group_out_name);
                                            }
                                            catch (Exception e)
                                            {
                                                log.Warn(e, "删除内存配置时发生错误");
                                            }
                                            if (group_out != null)
                                            {
                                                group_out.Delete();
                                                Free(group_out);
                                            }
                                            Free(inputAndOutput);
                                        }
                                        Free(rescource);
                                    }
                                    Free(rescources);
                                }
                                Free(configuration_object);
                            }
                            Free(configurations);
                        }
                        Free(hardware);
                    }
                    Free(project);
                }
            }
            catch (Exception e)
            {
                log.Error(e, "删除内存配置时发生错误");
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// Deletes every I/O group of the configured resource, whatever its name, including ones
        /// not made by this service. With a count of zero nothing is fetched or deleted, and the
        /// collection and its parents are still released.
        /// </summary>
        public void DeleteGroupList()
        {
            log.Debug("删除内存配置列表...");
            String configuration = Config.Configuration;
            if (String.IsNullOrEmpty(configuration))
            {
                log.Error("无法获取配置的名称");
                log.Debug("删除完成");
                return;
            }
            String resourceName = Config.Resource;
            if (String.IsNullOrEmpty(resourceName))
            {
                log.Error("无法获取资源的名称");
                log.Debug("删除完成");
                return;
            }
            try
            {
                // The same project walk as in the other methods, but no base name is needed
                // because every group is targeted.
                Project project = MULTIPROG.ActiveProject;
                if (project != null)
                {
                    Hardware hardware = project.Hardware;
                    if (hardware != null)
                    {
                        Configurations configurations = hardware.Configurations;
                        if (configurations != null)
                        {
                            Configuration configuration_object = configurations.Item(configuration);
                            if (configuration_object != null)
                            {
                                Resources rescources = configuration_object.Resources;
                                if (rescources != null)
                                {
                                    Resource rescource = rescources.Item(resourceName);
                                    if (rescource != null)
                                    {
                                        IoGroups inputAndOutput = rescource.IoGroups;
                                        if (inputAndOutput != null)
                                        {
                                            Int32 inputAndOutputCount = inputAndOutput.Count;
                                            if (inputAndOutputCount > 0)
                                            {
                                                // Groups are gathered into a list before any Delete,
                                                // so the index loop walks the collection as it stood
                                                // at the start. Deleting inside that loop could
                                                // change which group a later index points to.
                                                List<IoGroup> groupList = new List<IoGroup>();
                                                for (Int32 inputAndOutputIndex = 0; inputAndOutputIndex < inputAndOutputCount; inputAndOutputIndex++)
                                                {
                                                    // Item is 1-based here too: for a count of 3 the
                                                    // loop asks for Item(1), Item(2) and Item(3).
                                                    IoGroup temp_inputAndOutElement = inputAndOutput.Item(inputAndOutputIndex + 1);
                                                    groupList.Add(temp_inputAndOutElement);
                                                }
                                                // Each group is deleted and then released in
                                                // gathering order. If one Delete throws, the outer
                                                // catch logs it and the groups after it stay in the
                                                // project.
                                                foreach (IoGroup element in groupList)
                                                {
                                                    element.Delete();
                                                    Free(element);
                                                }
                                            }
                                            Free(inputAndOutput);
                                        }
                                        Free(rescource);
                                    }
                                    Free(rescources);
                                }
                                Free(configuration_object);
                            }
                            Free(configurations);
                        }
                        Free(hardware);
                    }
                    Free(project);
                }
            }
            catch (Exception e)
            {
                log.Error(e, "删除内存配置列表时发生错误");
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// Reports Name, StartIndex, Length and DriverName for the pair called param, reading only
        /// the output group; the input group is not consulted. The keys are the ones AddGroup and
        /// UpdateGroup read, so the result can be handed back to UpdateGroup. Returns null when a
        /// configured name is missing, the output group is not found, or an error occurs.
        /// </summary>
        public JToken GetGroup(String param)
        {
            log.Debug("获取内存配置...");
            JToken groupJToken = null;
            String configuration = Config.Configuration;
            if (String.IsNullOrEmpty(configuration))
            {
                log.Error("无法获取配置的名称");
                log.Debug("获取完成");
                return groupJToken;
            }
            String resourceName = Config.Resource;
            if (String.IsNullOrEmpty(resourceName))
            {
                log.Error("无法获取资源的名称");
                log.Debug("获取完成");
                return groupJToken;
            }
            // param is not checked; a null or empty value makes the lookup target a group named
            // just OUT.
            String group_out_name = param + "OUT";
            try
            {
                Project project = MULTIPROG.ActiveProject;
                if (project != null)
                {
                    Hardware hardware = project.Hardware;
                    if (hardware != null)
                    {
                        Configurations configurations = hardware.Configurations;
                        if (configurations != null)
                        {
                            Configuration configuration_object = configurations.Item(configuration);
                            if (configuration_object != null)
                            {
                                Resources rescources = configuration_object.Resources;
                                if (rescources != null)
                                {
                                    Resource rescource = rescources.Item(resourceName);
                                    if (rescource != null)
                                    {
                                        IoGroups inputAndOutput = rescource.IoGroups;
                                        if (inputAndOutput != null)
                                        {
                                            IoGroup group_out = null;
                                            try
                                            {
                                                // A throw from this lookup is logged as a warning
                                                // and leaves the result null.
                                                group_out = inputAndOutput.Item(group_out_name);
                                            }
                                            catch (Exception e)
                                            {
                                                log.Warn(e, "获取内存配置时发生错误");
                                            }
                                            if (group_out != null)
                                            {
                                                // Name holds the argument, not the group's own name,
                                                // so for Pump the result says Pump while the group
                                                // is PumpOUT.
                                                groupJToken = new JObject();
                                                groupJToken["Name"] = param;
                                                groupJToken["StartIndex"] = group_out.StartAddress;
                                                groupJToken["Length"] = group_out.Length;
                                                // The values are read from the COM group's
                                                // properties at the moment of the call.
                                                groupJToken["DriverName"] = group_out.DriverName;
                                                Free(group_out);
                                            }
                                            Free(inputAndOutput);
                                        }
                                        Free(rescource);
                                    }
                                    Free(rescources);
                                }
                                Free(configuration_object);
                            }
                            Free(configurations);
                        }
                        Free(hardware);
                    }
                    Free(project);
                }
            }
            catch (Exception e)
            {
                log.Error(e, "获取内存配置时发生错误");
            }
            log.Debug("获取完成");
            return groupJToken;
        }
        /// <summary>
        /// Releases the wrapper only when the argument is a COM object; each object fetched in the
        /// walks above passes through here once.
        /// </summary>
        private void Free(Object param)
        {
            if (System.Runtime.InteropServices.Marshal.IsComObject(param)) System.Runtime.InteropServices.Marshal.ReleaseComObject(param);
        }
    }
}
