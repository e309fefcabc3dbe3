/*
 * Declares one method that takes a string and returns a Newtonsoft JArray.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTPUBTopicVariableBuilderA
    {

        JArray GetVariableList(string param);

    }
}
