/*
 * Builds the full description of one GSD sub-module from a stored module token. GetModule copies
 * the input, then adds to the copy from three services keyed by the module's Id. These are module
 * info (hardware and software release, order number), text references (name and info, by category)
 * and data length references (input and output length). The input token itself is not changed;
 * only the copy is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运输GSD子模块服务实现类A
    /// </summary>
    [AppService(Name = "Project.TransportGSDSubModuleAService",
        Type = typeof(ITransportGSDSubModuleAService))]
    public class TransportGSDSubModuleAServiceImpl : ITransportGSDSubModuleAService
    {
        /// <summary>
        /// 全局日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 运输GSD模块信息服务
        /// </summary>
        [AppResource("Project.TransportGSDModuleInfoService")]
        public ITransportGSDModuleInfoService ModuleInfoService;

        /// <summary>
        /// 运输GSD文本B服务
        /// </summary>
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        /// <summary>
        /// 运输GSD数据长度引用B服务
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceBService")]
        public ITransportGSDDataLengthReferenceBService DataLengthReferenceService;

        /// <summary>
        /// 获取项目的GSD子模块
        /// </summary>
        /// <param name="param">获取模块参数</param>
        /// <returns>模块对应JToken(get转换)</returns>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidDataException">数据无效异常</exception>
        /// <exception cref="TimeoutException">访问超时异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public JToken GetModule(JToken param)
        {
            // The deep clone below keeps the caller's token untouched, and every field added
            // afterwards lands only on result.
            log.Debug("获取项目的GSD子模块...");

            // 将参数转换(深拷贝)为返回结果
            JToken result = param.DeepClone();
            // 从参数列表中获取唯一标识
            string id = param.Value<string>("Id");

            #region 按照父节点Id获取信息信息
            // The module's Id serves as ParentId for every lookup. Without module info, the three
            // release fields are left off the result.
            JToken moduleInfoJToken = ModuleInfoService.GetInfoByParentId(id);
            // The info's OrderNumber is stored in the result under SerialNumber, not OrderNumber.
            if (moduleInfoJToken != null)
            {
                #region 获取模块信息服务的参数
                // 从GSD文件模块信息列表中获取硬件版本
                string hardwareRelease = moduleInfoJToken.Value<string>("HardwareRelease");
                // 从GSD文件模块信息列表中获取软件版本
                string softwareRelease = moduleInfoJToken.Value<string>("SoftwareRelease");
                // 从GSD文件模块信息列表中获取订货号
                string orderNumber = moduleInfoJToken.Value<string>("OrderNumber");
                #endregion

                // 添加硬件版本
                result["HardwareRelease"] = hardwareRelease;
                // 添加软件版本
                result["SoftwareRelease"] = softwareRelease;
                // 添加订货号
                result["SerialNumber"] = orderNumber;
            }
            #endregion

            #region 获取模块名称及模块信息
            // Name and Info come from two separate text lookups that differ only in Category.
            JToken nameTextParam = new JObject();
            // 获取父节点Id
            nameTextParam["ParentId"] = id;
            // 设为类型
            nameTextParam["Category"] = "Name";
            string name = TextService.GetTextByReference(nameTextParam);
            // A null or empty name leaves any Name already in the input copy in place rather than
            // clearing it.
            if (!string.IsNullOrEmpty(name))
            {
                // 添加名称
                result["Name"] = name;
            }

            JToken infoTextParam = new JObject();
            // 获取父节点Id
            infoTextParam["ParentId"] = id;
            // 设为类型
            infoTextParam["Category"] = "Info";
            string info = TextService.GetTextByReference(infoTextParam);
            // Info follows the same rule: an empty text keeps whatever Info the input carried.
            if (!string.IsNullOrEmpty(info))
            {
                // 添加GSD文件模块信息
                result["Info"] = info;
            }
            #endregion

            #region 获取输入数据长度
            // 模块输入数据长度
            int inputLength = 0;
            // 创建获取数据长度服务参数
            JToken inputLengthParam = new JObject();
            // 获取父节点Id
            inputLengthParam["ParentId"] = id;
            // 添加输入数据类型
            inputLengthParam["Category"] = "Input";
            // 获取输入数据长度
            inputLength = DataLengthReferenceService.GetLengthByCategory(inputLengthParam);
            // 添加输入数据长度
            result["InputLength"] = inputLength;
            #endregion

            #region 获取输出数据长度
            // 模块输出数据长度
            int outputLength = 0;
            // 创建获取数据长度服务参数
            JToken outputLengthParam = new JObject();
            // 获取父节点Id
            outputLengthParam["ParentId"] = id;
            // 添加输出数据类型
            outputLengthParam["Category"] = "Output";
            // 获取输出数据长度
            outputLength = DataLengthReferenceService.GetLengthByCategory(outputLengthParam);
            // 添加输出数据长度
            result["OutputLength"] = outputLength;
            #endregion

            // Unlike the text fields, InputLength and OutputLength are always written with
            // whatever GetLengthByCategory returned. They replace any length already in the input.
            log.Debug("获取完成");
            return result;
        }
    }
}
