/*
 * Reads the active project's POUs over COM and turns them into JSON: one entry per POU with its
 * name, its kind and the list of its declared variables. Variables in the external block are
 * skipped, and so is any POU left with no variables. COM objects are handed to Free once their
 * data is copied, which releases each runtime wrapper early instead of at garbage collection.
 * Errors are logged and swallowed, and an empty result comes back as null, so callers must test
 * for null rather than for an empty array.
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
    [AppService(Name = "DataLinkPOUVariableService", Type = typeof(IDataLinkPOUVariableService))]
    public class DataLinkPOUVariableServiceImpl : IDataLinkPOUVariableService
    {


        //日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 服务接口实现类
         */
        [AppResource("TRSMConfiguration")]
        public ITRSMConfiguration Config;

        /// <summary>
        /// Application.ActiveProject on this bridge is the root of the COM walk below.
        /// </summary>
        [AppResource("TRSM.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        /// <summary>
        /// Walks ActiveProject, then Pous, then each Pou, then its Variables. The COM collections
        /// are indexed with i + 1, so the indices passed run from 1 to Count. The result shape is
        /// [{Name, DataSource, VariableList:[{VariableId, VariableName, GroupName, DataType,
        /// Address, OPC, Description, DataSource}]}]. For example, a function block FB_A with a
        /// variable Start and an external Alarm gives one entry named FB_A, with DataSource
        /// FunctionBlock and the single variable Start.
        /// </summary>
        public JArray GetVariableList()
        {

            log.Debug("获取POU变量列表...");

            JArray pouVariableListMap = new JArray();

            //捕获方法执行的所有异常
            try
            {
                //MULTIPROG的工程对象
                SYRITIALib.Project project = MULTIPROG.Application.ActiveProject;

                //如果工程对象存在
                if (project != null)
                {

                    //工程的POU集合
                    SYRITIALib.Pous pous = project.Pous;

                    //如果POU集合存在
                    if (pous != null)
                    {

                        //POU的个数
                        int pouCount = pous.Count;

                        //如果POU个数大于0
                        if (pouCount > 0)
                        {

                            //遍历POU
                            for (int i = 0; i < pouCount; i++)
                            {

                                //单个POU
                                SYRITIALib.Pou pou = pous.Item(i + 1);

                                //POU的名称
                                String pouName = pou.Name;

                                //POU类型
                                String pouType = null;
                                // Turns the COM object type into the label used as DataSource. Any
                                // PouType other than these three leaves pouType null, and that
                                // value serializes as null in the JSON.
                                if (pou.PouType == SYRITIALib.SyritiaObjectType.syritiaOtProgram)
                                {
                                    pouType = "Program";
                                }
                                else if (pou.PouType == SYRITIALib.SyritiaObjectType.syritiaOtFunctionBlock)
                                {
                                    pouType = "FunctionBlock";
                                }
                                else if (pou.PouType == SYRITIALib.SyritiaObjectType.syritiaOtFunction)
                                {
                                    pouType = "Function";
                                }

                                JArray variableList = new JArray();

                                //POU的变量集合
                                SYRITIALib.Variables variableArray = pou.Variables;

                                //如果POU的变量集合存在
                                if (variableArray != null)
                                {

                                    //POU变量的个数
                                    int variamleCount = variableArray.Count;

                                    //如果POU的变量数大于0
                                    if (variamleCount > 0)
                                    {

                                        //遍历POU变量
                                        for (int j = 0; j < variamleCount; j++)
                                        {

                                            //单个POU变量
                                            SYRITIALib.Variable pouVariable = variableArray.Item(j + 1);

                                            // Variables in the external block are declared
                                            // elsewhere and only referenced here, so they are left
                                            // out of the list, but they are still passed to Free
                                            // below.
                                            if(pouVariable.BlockType != SYRITIALib.SyritiaVariableBlockType.syritiaVarBlockVarExternal)
                                            {
                                                //单个POU的变量映射表
                                                JToken variableMap = new JObject();
                                                // GroupName is the owning POU's name, and DataSource
                                                // repeats the POU kind on every variable, so a
                                                // variable entry still says where it came from after
                                                // it is taken out of its group.
                                                variableMap["VariableId"] = pouVariable.Id;
                                                variableMap["VariableName"] = pouVariable.Name;
                                                variableMap["GroupName"] = pouName;
                                                variableMap["DataType"] = pouVariable.DataType;
                                                variableMap["Address"] = pouVariable.IecAddress;
                                                variableMap["OPC"] = pouVariable.OPC;
                                                variableMap["Description"] = pouVariable.Comment;
                                                variableMap["DataSource"] = pouType;

                                                variableList.Add(variableMap);
                                            }

                                           

                                            //释放对象
                                            Free(pouVariable);

                                        }

                                    }

                                    //释放对象
                                    Free(variableArray);

                                }

                               
                                //如果当前POU存在变量
                                if(variableList.Count > 0)
                                {
                                    //单个POU的变量映射表
                                    JToken pouVariableMap = new JObject();
                                    // Only POUs with at least one kept variable reach this point,
                                    // so every entry in the result carries a non-empty
                                    // VariableList.
                                    pouVariableMap["Name"] = pouName;
                                    pouVariableMap["DataSource"] = pouType;                                    
                                    pouVariableMap["VariableList"] = variableList;

                                    pouVariableListMap.Add(pouVariableMap);
                                }
                              


                                //释放对象
                                Free(pou);
                            }

                        }

                        //释放对象
                        Free(pous);
                    }

                    //释放对象
                    Free(project);
                }


            }
            catch (Exception ex)
            {
                // A failure partway through is only logged, and the POUs gathered before it are
                // still returned below.
                log.Error(ex, "读取POU变量列表时发生错误");
            }

            log.Debug("获取完成");

            // An inactive project, a project without POUs and a project with only external
            // variables all come back as the same null.
            if(pouVariableListMap.Count > 0)
            {
                return pouVariableListMap;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Releases only runtime-callable wrappers; plain .NET values pass through untouched.
        /// ReleaseComObject decrements the wrapper's count so the COM object can go as soon as the
        /// walk is done with it. The wrapper must not be touched after that, which is why every
        /// call here comes after the object's last use.
        /// </summary>
        private void Free(object param)
        {
            if (Marshal.IsComObject(param)) Marshal.ReleaseComObject(param);
        }

    }

}
