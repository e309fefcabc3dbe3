/*
 * Builds the program instance variable list from POU declarations rather than from instance
 * objects. The POU list from the data-link POU service is indexed by POU name, and the project's
 * data type names are read once. Each program instance in the configured resource is then matched
 * to its POU through its Type, and each declared variable is copied under the instance name.
 * ProgramVariableHelper expands variables whose type names a POU, depth first, and stops a type
 * from being expanded inside itself along one chain. Missing names and empty results end as null,
 * and failures inside the hardware walk are logged and swallowed.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PelmeDor.Common.TRSM.Service.Impl
{

    
    /// <summary>
    /// Holds the two lookups that the expansion needs. Both fields must be set before
    /// GetVariableList is called, and since the helper keeps no other state, the service shares one
    /// instance across all program instances of a call.
    /// </summary>
    class ProgramVariableHelper
    {
        /// <summary>
        /// POU entries keyed by POU name. A variable whose DataType equals a key is expanded into
        /// that POU's VariableList.
        /// </summary>
        public Dictionary<string, JToken> PouDic;

        /// <summary>
        /// Names from the project's DataTypes collection. A DataType found in this list is never
        /// expanded, whatever the POU dictionary holds.
        /// </summary>
        public List<string> DataTypeList;

        /// <summary>
        /// Entry point for one variable. It starts a fresh cycle list holding the variable's own
        /// type and returns the members depth first, each followed directly by its own expansion.
        /// Example: fb1 of type FB_A, whose members are x of a listed type and inner of type FB_B,
        /// with FB_B holding y, gives fb1.x, fb1.inner and fb1.inner.y. It returns null when the
        /// type is not a POU key or that POU lists no variables.
        /// </summary>
        public List<JToken> GetVariableList(JToken param)
        {

            List<JToken> variableList = null;

            //变量名称
            String variableName = param.Value<String>("VariableName");

            //数据类型
            String dataType = param.Value<String>("DataType");

            // Unlike in the recursive overload, this list is local and the starting type is never
            // removed, so that type stays guarded for the whole expansion.
            List<string> loopCheckList = new List<string>();

            loopCheckList.Add(dataType);

            JToken variableToken = null;

            PouDic.TryGetValue(dataType,out variableToken);

            //如果存在
            if (variableToken != null)
            {

                //变量数组
                JArray variableJArray = variableToken["VariableList"] as JArray;

                //如果变量数组存在
                if (variableJArray != null)
                {

                    //返回变量列表
                    variableList = new List<JToken>();

                    //变量列表
                    foreach (JToken variable in variableJArray)
                    {

                        //复制一份
                        JToken variableClone = variable.DeepClone();

                        //变量名称
                        String variableName2 = variableClone.Value<String>("VariableName");

                        //修改名称
                        variableClone["Name"] = variableName + "." + variableName2;

                        //数据类型
                        String dataType2 = variableClone.Value<String>("DataType");

                        // DeepClone keeps the Name edits off the entries in PouDic, which are
                        // reused for every instance and every branch. The member itself is always
                        // listed, even when it is expanded below, so a block variable appears both
                        // as its own entry and through its members.
                        variableList.Add(variableClone);

                        //如果不是基本数据类型
                        if (!DataTypeList.Contains(dataType2))
                        {

                            //如果没有被引用过
                            if (!loopCheckList.Contains(dataType2))
                            {

                                //递归数据类型
                                List<JToken> subVariableList = GetVariableList(variableClone, ref loopCheckList);

                                // Names returned by the recursion start at the member (inner.y).
                                // Prefixing them with this variable's name turns them into
                                // fb1.inner.y.
                                if (subVariableList != null && subVariableList.Count > 0)
                                {
                                    foreach (JToken subVariable in subVariableList)
                                    {

                                        //变量名称
                                        String subVariableName = subVariable.Value<String>("Name");

                                        //修改名称
                                        subVariable["Name"] = variableName + "." + subVariableName;

                                        variableList.Add(subVariable);

                                    }
                                }

                            }

                        }

                    }

                }

            }



            if (variableList != null && variableList.Count > 0)
            {
                return variableList;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Recursive step sharing the cycle-check list by reference; it holds its own type in that
        /// list while its members are expanded, so every type along the chain is guarded.
        /// </summary>
        private List<JToken> GetVariableList(JToken param, ref List<string> loopCheckList)
        {

            List<JToken> variableList = null;

            //变量名称
            String variableName = param.Value<String>("VariableName");

            //数据类型
            String dataType = param.Value<String>("DataType");

            // The type is added on entry and removed just before returning, so the list holds only
            // the chain of types from the root down to here. FB_B can therefore be expanded in two
            // sibling branches, but an FB_B member inside FB_B is listed once and not expanded
            // again.
            loopCheckList.Add(dataType);

            JToken variableToken = null;

            // Callers recurse only for types outside DataTypeList and not already on the chain. A
            // type that is not a POU key just yields null.
            PouDic.TryGetValue(dataType, out variableToken);

            //如果存在
            if (variableToken != null)
            {

                //变量数组
                JArray variableJArray = variableToken["VariableList"] as JArray;

                //如果变量数组存在
                if (variableJArray != null)
                {

                    //返回变量列表
                    variableList = new List<JToken>();

                    //变量列表
                    foreach (JToken variable in variableJArray)
                    {

                        //复制一份
                        JToken variableClone = variable.DeepClone();

                        //变量名称
                        String variableName2 = variableClone.Value<String>("VariableName");

                        //修改名称
                        variableClone["Name"] = variableName + "." + variableName2;

                        //数据类型
                        String dataType2 = variableClone.Value<String>("DataType");

                        variableList.Add(variableClone);

                        //如果不是基本数据类型
                        if (!DataTypeList.Contains(dataType2))
                        {

                            //如果没有被引用过
                            if (!loopCheckList.Contains(dataType2))
                            {

                                //递归数据类型
                                List<JToken> subVariableList = GetVariableList(variableClone, ref loopCheckList);

                                // The same prefixing as in the entry point, applied at each level,
                                // so a name gains one segment per level on the way back up.
                                if (subVariableList != null && subVariableList.Count > 0)
                                {
                                    foreach (JToken subVariable in subVariableList)
                                    {

                                        //变量名称
                                        String subVariableName = subVariable.Value<String>("Name");

                                        //修改名称
                                        subVariable["Name"] = variableName + "." + subVariableName;

                                        variableList.Add(subVariable);

                                    }
                                }

                            }

                        }

                    }

                }

            }

          

            // Remove takes the first occurrence. A type is recursed into only when it is absent
            // from the list, so it appears here once, and removing it restores the list the caller
            // had.
            loopCheckList.Remove(dataType);

            if (variableList != null && variableList.Count > 0)
            {
                return variableList;
            }
            else
            {
                return null;
            }

        }

    }

    [AppService(Name = "TransportProgramVariableService", Type = typeof(ITransportProgramVariableService))]
    public class TransportProgramVariableServiceImpl : ITransportProgramVariableService
    {

        //日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 服务接口实现类
         */
        [AppResource("TRSMConfiguration")]
        public ITRSMConfiguration Config;

        /// <summary>
        /// The bridge is read twice per call: once for the data type names and once for the
        /// hardware walk.
        /// </summary>
        [AppResource("TRSM.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        /**
         * 程序实例IO组服务接口实现类
         */
        [AppResource("DataLinkPOUVariableService")]
        public IDataLinkPOUVariableService POUVariableService;

        /// <summary>
        /// Returns [{Name: instance name, DataSource: ProgramInstance, VariableList}]. Each
        /// variable keeps the GroupName, DataSource, Address, OPC and Description of its POU
        /// declaration, and only Name is set per instance. Example: instance Main of program
        /// PRG_Main declaring fb1 of type FB_A gives Main.fb1, then Main.fb1.x and so on. The POU
        /// list and the data type list are built before the try, so an exception there is not
        /// caught here.
        /// </summary>
        public JArray GetVariableList()
        {

            log.Debug("获取程序实例的变量列表...");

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

                    // Called only when both names are set. It may return null, which leaves the
                    // dictionary empty so that every instance is skipped.
                    JArray pouJArray = POUVariableService.GetVariableList();

                    Dictionary<string, JToken> pouDic = new Dictionary<string, JToken>();

                    if(pouJArray != null && pouJArray.Count > 0)
                    {
                        foreach(JToken pouToken in pouJArray)
                        {
                            //POU名称
                            String pouName = pouToken.Value<String>("Name");

                            // Dictionary.Add throws on a repeated POU name, and this runs outside
                            // the try, so that exception reaches the caller.
                            pouDic.Add(pouName, pouToken);
                        }
                    }

                    // Built before the hardware walk, so the whole call uses one set of type
                    // names.
                    List<string> dataTypeList = GetDataTypeList();


            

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

                                                        // Created only when the resource has tasks. One
                                                        // helper serves every instance, since it only reads
                                                        // the shared dictionary and list.
                                                        ProgramVariableHelper programVariableHelper = new ProgramVariableHelper();

                                                        programVariableHelper.PouDic = pouDic;

                                                        programVariableHelper.DataTypeList = dataTypeList;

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
                                                                    for(int i = 0; i < programCount; i++)
                                                                    {

                                                                        //当前程序实例
                                                                        SYRITIALib.ProgramInstance programInstance = programInstances.Item(i + 1);

                                                                        //程序实例组名
                                                                        String programInstanceGroupName = programInstance.Name;

                                                                        //程序实例类型
                                                                        String programInstanceType = programInstance.Type;

                                                                        JToken programToken = null;

                                                                        // Program instances are matched to their declaration
                                                                        // by Type name. An instance whose POU is absent from
                                                                        // the POU list, for example one whose variables were
                                                                        // all external, produces no group.
                                                                        pouDic.TryGetValue(programInstanceType, out programToken);

                                                                        //如果存在
                                                                        if (programToken != null)
                                                                        {



                                                                            //程序实例组
                                                                            JArray variableGroupJArray = new JArray();

                                                                            //POU变量数组
                                                                            JArray programVariableJArray = programToken["VariableList"] as JArray;

                                                                            //遍历POU变量数组
                                                                            foreach (JToken programVariable in programVariableJArray)
                                                                            {

                                                                                //复制一份
                                                                                JToken programVariableClone = programVariable.DeepClone();

                                                                                //POU变量名称
                                                                                String programVariableName = programVariableClone.Value<String>("VariableName");
                                                                        
                                                                                //修改名称
                                                                                programVariableClone["Name"] = programInstanceGroupName + "." + programVariableName;

                                                                                //将组变量添加到组的数组
                                                                                variableGroupJArray.Add(programVariableClone);

                                                                                //数据类型
                                                                                String dataType = programVariableClone.Value<String>("DataType");

                                                                                //如果不是基本数据类型
                                                                                if (!dataTypeList.Contains(dataType))
                                                                                {

                                                                                    //递归数据类型
                                                                                    List<JToken> subVariableList = programVariableHelper.GetVariableList(programVariableClone);

                                                                                    // Helper names start at the program variable
                                                                                    // (fb1.x), so the instance prefix turns them into
                                                                                    // Main.fb1.x. The helper's own cycle list starts
                                                                                    // with this variable's type.
                                                                                    if (subVariableList != null && subVariableList.Count > 0)
                                                                                    {
                                                                                        foreach (JToken subVariable in subVariableList)
                                                                                        {

                                                                                            //变量名称
                                                                                            String subVariableName = subVariable.Value<String>("Name");

                                                                                            //修改名称
                                                                                            subVariable["Name"] = programInstanceGroupName + "." + subVariableName;

                                                                                            variableGroupJArray.Add(subVariable);

                                                                                        }
                                                                                    }

                                                                                }
                                                                            }

                                                                            //如果组变量集合存在
                                                                            if (variableGroupJArray.Count > 0)
                                                                            {

                                                                                //程序实例映射表
                                                                                JToken variableGroupMap = new JObject();
                                                                                // The group's DataSource is always ProgramInstance,
                                                                                // while the variables inside keep the POU kind they
                                                                                // were declared with.
                                                                                variableGroupMap["Name"] = programInstanceGroupName;
                                                                                variableGroupMap["DataSource"] = "ProgramInstance";
                                                                                variableGroupMap["VariableList"] = variableGroupJArray;

                                                                                //将数据链表组添加到变量列表中
                                                                                variableJArray.Add(variableGroupMap);

                                                                            }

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
                        // The failure is only logged, and groups built before it are still
                        // returned.
                        log.Error(ex, "读取程序实例变量列表时发生错误");
                    }

                }

            }

            log.Debug("获取完成");

            // An empty result becomes null, as in the other variable services.
            if (variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Releases runtime-callable wrappers only and leaves other values alone.
        /// </summary>
        private void Free(object param)
        {
            if (Marshal.IsComObject(param)) Marshal.ReleaseComObject(param);
        }

        /// <summary>
        /// Reads the name of every entry in the project's DataTypes collection, indexed 1 to Count.
        /// It returns an empty list when there is no active project, in which case no type counts
        /// as listed and every type is looked up in the POU dictionary.
        /// </summary>
        private List<string> GetDataTypeList()
        {

            List<string> dataTypeList = new List<string>();

            /**
             * MULTIPROG Project
             */
            SYRITIALib.Project project = MULTIPROG.Application.ActiveProject;

            if (project != null)
            {

                /**
                 * MULTIPROG DataType集合
                 */
                SYRITIALib.DataTypes dataTypes = project.DataTypes;

                if (dataTypes != null)
                {
                    int count = dataTypes.Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {

                            SYRITIALib.DataType dataType = dataTypes.Item(i + 1);

                            dataTypeList.Add(dataType.Name);

                            Free(dataType);
                        }
                    }

                    Free(dataTypes);
                }

                Free(project);
            }

            return dataTypeList;

        }

    }


}
