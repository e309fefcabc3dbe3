/*
 * Contract for getting the user's combined global and local variable list as one JToken.
 */
namespace PelmeDor.Common.Builder
{
    public interface IUserVariableListBuilder
    {
        Newtonsoft.Json.Linq.JToken GetVariableList();
    }
}
