/*
 * Same shape as the A variant: a string goes in and a JArray comes out.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTPUBTopicVariableBuilderB
    {

        JArray GetVariableList(string param);

    }
}
