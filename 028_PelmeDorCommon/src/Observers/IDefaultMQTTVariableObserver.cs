/*
 * Before-change hook for variables: it gets the old token and may rewrite the new Variable or set
 * Cancel by ref.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface IDefaultMQTTVariableObserver
    {
        //更新之前
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
