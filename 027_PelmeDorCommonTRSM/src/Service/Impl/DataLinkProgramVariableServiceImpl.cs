/*
 * Lists the variables of the program instances in one resource of the active project's hardware
 * tree, chosen by the Configuration and Resource names in Config. It walks the configuration, the
 * resource, its tasks and their program instances. It then reads each instance's own variables and
 * those of its function block instances, and flattens them into one group per program instance
 * with dotted names. COM objects are passed to Free after use, errors during the walk are logged
 * and swallowed, and an empty result comes back as null.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.InteropServices;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    /// <summary>
    /// Reads variables from the program instance objects themselves, rather than expanding POU
    /// declarations by type name as the transport service does.
    /// </summary>
    [AppService(Name = "DataLinkProgramVariableService", Type = typeof(IDataLinkProgramVariableService))]
    public class DataLinkProgramVariableServiceImpl : IDataLinkProgramVariableService
    {

        //日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 服务接口实现类
         */
        [AppResource("TRSMConfiguration")]
        public ITRSMConfiguration Config;

        /// <summary>
        /// Application.ActiveProject on this bridge is where the hardware walk starts.
        /// </summary>
        [AppResource("TRSM.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        /// <summary>
        /// The result shape is [{Name: instance name, DataSource: ProgramInstance,
        /// VariableList:[...]}]. Both names from Config must be non-empty before anything is read;
        /// if either is missing, the COM tree is never touched and null is returned. The
        /// configuration and the resource are looked up by name, while tasks, program instances,
        /// variables and block instances are indexed from 1 to Count.
        /// </summary>
        public JArray GetVariableList()
        {

            log.Debug("获取程序实例的变量列表...");

            // Collects one group object per program instance. It stays empty when any level of the
            // walk is missing, which the end of the method turns into null.
            JArray variableJArray = new JArray();

            //目标配置名字
            String configurationName = Config.Configuration;

            //目标资源名字
            String resourceName = Config.Resource;


            //如果配置名存在
            if(!string.IsNullOrEmpty(configurationName))
            {

                //如果资源名存在
                if(!string.IsNullOrEmpty(resourceName))
                {

                    //捕获方法执行的所有异常
                    try
                    {
                        //MULTIPROG的工程对象
                        SYRITIALib.Project project = MULTIPROG.Application.ActiveProject;

                        //如果工程对象存在
                        if (project != null)
                        {

                            //硬件配置对象
                            SYRITIALib.Hardware hardware = project.Hardware;

                            //如果硬件配置对象存在
                            if (hardware != null)
                            {

                                //硬件配置集合对象
                                SYRITIALib.Configurations configurations = hardware.Configurations;

                                //如果硬件配置结合对象存在
                                if (configurations != null)
                                {

                                    //目标配置对象
                                    SYRITIALib.Configuration configuration = configurations.Item(configurationName);

                                    //配置存在
                                    if (configuration != null)
                                    {

                                        //资源集合
                                        SYRITIALib.Resources resources = configuration.Resources;

                                        //如果资源集合存在
                                        if (resources != null)
                                        {

                                            //目标资源
                                            SYRITIALib.Resource resource = resources.Item(resourceName);

                                            //如果目标资源存在
                                            if (resource != null)
                                            {

                                                //任务集合
                                                SYRITIALib.Tasks tasks = resource.Tasks;

                                                //如果任务集合存在
                                                if (tasks != null)
                                                {

                                                    //任务个数
                                                    int taskCount = tasks.Count;

                                                    //如果任务个数大于0
                                                    if (taskCount > 0)
                                                    {

                                                        //遍历任务
                                                        for (int k = 0; k < taskCount; k++)
                                                        {

                                                            //当前任务
                                                            SYRITIALib.Task task = tasks.Item(k + 1);

                                                            //程序实例集合
                                                            SYRITIALib.ProgramInstances programInstances = task.ProgramInstances;

                                                            //如果程序实例集合存在
                                                            if (programInstances != null)
                                                            {

                                                                //程序实例的个数
                                                                int programCount = programInstances.Count;

                                                                //如果程序示例个数大于0
                                                                if (programCount > 0)
                                                                {

                                                                    //遍历程序实例
                                                                    for(int i=0;i<programCount;i++)
                                                                    {

                                                                        //当前程序实例
                                                                        SYRITIALib.ProgramInstance programInstance = programInstances.Item(i + 1);

                                                                        //程序实例组名
                                                                        String programInstanceGroupName = programInstance.Name;

                                                                        //程序的数据源为程序
                                                                        string dataSource = "ProgramInstance";
                                                           
                                                                        //程序实例组
                                                                        JArray variableGroupJArray = new JArray();

                                                                        //程序实例的变量集合
                                                                        SYRITIALib.Variables variables = programInstance.Variables;

                                                                        //如果程序实例的变量集合存在
                                                                        if (variables != null)
                                                                        {

                                                                            //组变量个数
                                                                            int variableCount = variables.Count;

                                                                            //如果组变量个数大于0
                                                                            if (variableCount > 0)
                                                                            {

                                                                                //遍历组变量
                                                                                for (int j = 0; j < variableCount; j++)
                                                                                {

                                                                                    //单个组变量
                                                                                    SYRITIALib.Variable variable = variables.Item(j + 1);

                                                                                    //不是外部引用变量
                                                                                    if (variable.BlockType != SYRITIALib.SyritiaVariableBlockType.syritiaVarBlockVarExternal)
                                                                                    {

                                                                                        //组变量Map
                                                                                        JToken variableMap = new JObject();
                                                                                        // Instance-level variable: Name joins the instance
                                                                                        // name and the variable name with a dot, so instance
                                                                                        // Main with variable Speed gives Main.Speed, while
                                                                                        // VariableName keeps the bare Speed. VariableId is
                                                                                        // whatever Id the COM variable reports, and nothing
                                                                                        // checks it for uniqueness within the group.
                                                                                        variableMap["VariableId"] = variable.Id;
                                                                                        variableMap["VariableName"] = variable.Name;
                                                                                        variableMap["Name"] = programInstanceGroupName + "." + variable.Name;
                                                                                        // GroupName is the program instance name both here
                                                                                        // and for the block variables below, so all of an
                                                                                        // instance's variables, including those reached
                                                                                        // through its blocks, share one group rather than
                                                                                        // one group per block.
                                                                                        variableMap["GroupName"] = programInstanceGroupName;
                                                                                        variableMap["DataType"] = variable.DataType;
                                                                                        // Address, OPC and Description are copied exactly as
                                                                                        // the COM variable reports them, with no conversion
                                                                                        // or checking.
                                                                                        variableMap["Address"] = variable.IecAddress;
                                                                                        variableMap["OPC"] = variable.OPC;
                                                                                        variableMap["Description"] = variable.Comment;
                                                                                        // Every variable read straight from the instance
                                                                                        // gets ProgramInstance here, while variables reached
                                                                                        // through a function block instance get FbInstance,
                                                                                        // so the two kinds can be told apart within one
                                                                                        // group.
                                                                                        variableMap["DataSource"] = dataSource;

                                                                                        //将组变量添加到组的数组
                                                                                        variableGroupJArray.Add(variableMap);

                                                                                    }

                                                                                    //释放对象
                                                                                    Free(variable);

                                                                                }

                                                                            }

                                                                            //释放对象
                                                                            Free(variables);

                                                                        }

                                                                        //程序实例的组变量集合
                                                                        SYRITIALib.FbInstances fbInstances = programInstance.FbInstances;

                                                                        //如果程序实例的组变量集合存在
                                                                        if (fbInstances != null)
                                                                        {

                                                                            //组变量个数
                                                                            int fbInstanceCount = fbInstances.Count;

                                                                            //如果组变量个数大于0
                                                                            if (fbInstanceCount > 0)
                                                                            {

                                                                                //遍历组变量
                                                                                for (int j = 0; j < fbInstanceCount; j++)
                                                                                {

                                                                                    //单个组变量
                                                                                    SYRITIALib.FbInstance fbInstance = fbInstances.Item(j + 1);

                                                                                    //组变量名称
                                                                                    String fbInstanceName = fbInstance.Name;

                                                                                    //组变量集合
                                                                                    SYRITIALib.Variables fbInstanceVariables = fbInstance.Variables;

                                                                                    //如果组变量集合存在
                                                                                    if (fbInstanceVariables != null)
                                                                                    {

                                                                                        //组变量个数
                                                                                        int fbInstanceVariableCount = fbInstanceVariables.Count;

                                                                                        //如果组变量个数大于0
                                                                                        if (fbInstanceVariableCount > 0)
                                                                                        {

                                                                                            //遍历组的变量
                                                                                            for (int m = 0; m < fbInstanceVariableCount; m++)
                                                                                            {

                                                                                                //单个组的变量
                                                                                                SYRITIALib.Variable fbInstanceVariable = fbInstanceVariables.Item(m + 1);

                                                                                                //不是外部引用变量
                                                                                                if (fbInstanceVariable.BlockType != SYRITIALib.SyritiaVariableBlockType.syritiaVarBlockVarExternal)
                                                                                                {

                                                                                                    //组变量映射表
                                                                                                    JToken fbInstanceVariableMap = new JObject();
                                                                                                    // Only the block instance's own variables are read.
                                                                                                    // Block instances nested inside it are not walked,
                                                                                                    // so these names never have more than three dotted
                                                                                                    // parts.
                                                                                                    fbInstanceVariableMap["VariableId"] = fbInstanceVariable.Id;
                                                                                                    // VariableName keeps the bare name even for block
                                                                                                    // variables. For example, blocks Fb1 and Fb2 in
                                                                                                    // instance Main can each contribute a Run whose Name
                                                                                                    // values differ (Main.Fb1.Run, Main.Fb2.Run) while
                                                                                                    // their VariableName values are both Run.
                                                                                                    fbInstanceVariableMap["VariableName"] = fbInstanceVariable.Name;
                                                                                                    // A dot separates the block instance name and the
                                                                                                    // variable name, so instance Main, block Fb1 and
                                                                                                    // variable Run give Main.Fb1.Run.
                                                                                                    fbInstanceVariableMap["Name"] = programInstanceGroupName + "." + fbInstanceName + "." + fbInstanceVariable.Name;
                                                                                                    // GroupName stays the program instance name, so the
                                                                                                    // block's name is kept only inside Name.
                                                                                                    fbInstanceVariableMap["GroupName"] = programInstanceGroupName;
                                                                                                    fbInstanceVariableMap["DataType"] = fbInstanceVariable.DataType;
                                                                                                    fbInstanceVariableMap["Address"] = fbInstanceVariable.IecAddress;
                                                                                                    fbInstanceVariableMap["OPC"] = fbInstanceVariable.OPC;
                                                                                                    fbInstanceVariableMap["Description"] = fbInstanceVariable.Comment;
                                                                                                    fbInstanceVariableMap["DataSource"] = "FbInstance";

                                                                                                    //将组添加到组变量集合
                                                                                                    variableGroupJArray.Add(fbInstanceVariableMap);

                                                                                                }

                                                                                            }

                                                                                        }

                                                                                        //释放对象
                                                                                        Free(fbInstanceVariables);

                                                                                    }

                                                                                    //释放对象
                                                                                    Free(fbInstance);

                                                                                }

                                                                            }

                                                                            //释放对象
                                                                            Free(fbInstances);

                                                                        }

                                                                        //如果组变量集合存在
                                                                        if (variableGroupJArray.Count > 0)
                                                                        {

                                                                            //程序实例映射表
                                                                            JToken variableGroupMap = new JObject();
                                                                            // A program instance that has no kept variables,
                                                                            // either directly or through its blocks, is left out
                                                                            // instead of producing an empty group. Groups are
                                                                            // appended task by task, in the order the COM
                                                                            // collections return them, with no merging or
                                                                            // de-duplication by name.
                                                                            variableGroupMap["Name"] = programInstanceGroupName;
                                                                            variableGroupMap["DataSource"] = dataSource;
                                                                            variableGroupMap["VariableList"] = variableGroupJArray;

                                                                            //将数据链表组添加到变量列表中
                                                                            variableJArray.Add(variableGroupMap);

                                                                        }



                                                                        //释放对象
                                                                        Free(programInstance);

                                                                    }


                                                                }

                                                                //释放对象
                                                                Free(programInstances);

                                                            }

                                                            //释放对象
                                                            Free(task);

                                                        }

                                                    }

                                                    //释放对象
                                                    Free(tasks);

                                                }

                                                //释放对象
                                                Free(resource);

                                            }

                                            //释放对象
                                            Free(resources);

                                        }

                                        //释放对象
                                        Free(configuration);

                                    }

                                    //释放对象
                                    Free(configurations);

                                }

                                //释放对象
                                Free(hardware);

                            }

                            //释放对象
                            Free(project);

                        }

                    }
                    catch (Exception ex)
                    {
                        // The failure is only logged. Groups added before it are still returned
                        // below, through the same path that an empty walk takes.
                        log.Error(ex, "读取程序实例变量列表时发生错误");
                    }

                }

            }

            log.Debug("获取完成");

            //如果存在变量
            if(variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                // Null rather than an empty array when nothing was found, whether the names were
                // missing, a level of the walk was null, or only external variables exist.
                return null;
            }

        }

        /// <summary>
        /// Releases the runtime-callable wrapper of a COM object and leaves other values alone. It
        /// is called at each level only after that level's children have been read, so inner
        /// objects are released before the collections and parents that produced them.
        /// </summary>
        private void Free(object param)
        {
            if (Marshal.IsComObject(param)) Marshal.ReleaseComObject(param);
        }

    }


}
