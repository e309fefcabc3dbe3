/*
 * Builds the three names for one channel group from a JSON parameter holding ParentName,
 * ParentDescription, ModuleTypeName and OrderNumber, and returns them as a JObject with GroupName,
 * ChannelNamePrefix and Description. The incoming OrderNumber is zero-based and is shifted to a
 * one-based number that appears in all three strings.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelGroupNameGenerator", Type = typeof(IChannelGroupNameGenerator))]
    public class ChannelGroupNameGeneratorImpl : IChannelGroupNameGenerator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        //参数：parentName，父级名称
        //	 moduleTypeName，模块类型名
        //	 orderNumber，序号
        public JToken Generate(JToken param)
        {
            log.Debug("生成通道分组名称...");
            //统一编号
            JToken result = null;
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string moduleTypeName = param.Value<string>("ModuleTypeName");
            int orderNumber = param.Value<int>("OrderNumber");

            // For example OrderNumber 0 with ParentName "LOC1", ParentDescription "D" and
            // ModuleTypeName "DI" gives number 1, GroupName "LOC1_DI_1", Description "D IO DI(1)"
            // and ChannelNamePrefix "LOC1_1_DI".
            int number = orderNumber + 1;
            //组名
            StringBuilder groupNameSB = new StringBuilder(parentName);
            groupNameSB.Append("_");
            groupNameSB.Append(moduleTypeName);
            groupNameSB.Append("_");
            groupNameSB.Append(number.ToString());
            string groupName = groupNameSB.ToString();
            //描述
            StringBuilder descriptionSB = new StringBuilder(parentDescription);
            // A null ParentDescription gives an empty StringBuilder, so the description then
            // begins with " IO ".
            descriptionSB.Append(" IO ");
            descriptionSB.Append(moduleTypeName);
            descriptionSB.Append("(");
            descriptionSB.Append(number.ToString());
            descriptionSB.Append(")");
            string description = descriptionSB.ToString();
            //通道名称前缀
            StringBuilder prefixSB = new StringBuilder(parentName);
            // The prefix puts the number before the module type name, the reverse of the group
            // name order, so the two strings differ even for the same inputs.
            prefixSB.Append("_");
            prefixSB.Append(number.ToString());
            prefixSB.Append("_");
            prefixSB.Append(moduleTypeName);
            string channelNamePrefix = prefixSB.ToString();

            result = new JObject();
            result["GroupName"] = groupName;
            result["ChannelNamePrefix"] = channelNamePrefix;
            result["Description"] = description;
            log.Debug("生成完成");
            return result;
        }
    }
}
