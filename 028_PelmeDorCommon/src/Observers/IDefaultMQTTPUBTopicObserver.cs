/*
 * Before-change hook for publish topics: it gets the old token and may rewrite the new
 * VariableGroup or set Cancel by ref.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface IDefaultMQTTPUBTopicObserver
    {
        //更新之前
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
