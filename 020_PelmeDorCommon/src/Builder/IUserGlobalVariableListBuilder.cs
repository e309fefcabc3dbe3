/*
 * Contract for fetching the user's global variable groups as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IUserGlobalVariableListBuilder
    {
        JArray GetVariableList();
    }
}
