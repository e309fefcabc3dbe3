/*
 * Defines group and variable operations used by the /Memory/Boolean/Action controller; AppendGroup
 * takes a plain string, unlike AppendVariable.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryBooleanActionService
    {
        string AppendGroup(string param);

        /**
         * 在组中添加变量
         */
        string AppendVariable(JToken param);

        /**
         * 删除组中的变量
         */
        void DeleteVariable(string param);
    }
}
