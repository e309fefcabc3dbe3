/*
 * Turns a string parameter into a JSON array of arguments.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET参数构造器
    /// </summary>
    public interface IProfiNetArgumentBuilder
    {
        JArray GetArgumentList(string param);
    }
}
