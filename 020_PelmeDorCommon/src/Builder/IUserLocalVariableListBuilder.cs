/*
 * Contract for fetching the user's local variable groups as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IUserLocalVariableListBuilder
    {
        JArray GetVariableList();
    }
}
