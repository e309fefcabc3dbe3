/*
 * UI contract combining IAppUI, IAppUIRender and IAppUICloser. AddTDD, GetTDDList, ApplyFilter and
 * Clear each take a JToken, and GetTDDList returns a JArray.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;

namespace ValriNia
{
    public interface ITDDLV : IAppUI, IAppUIRender, IAppUICloser
    {
        void AddTDD(JToken param);

        JArray GetTDDList(JToken param);

        void ApplyFilter(JToken param);

        void Clear(JToken param);
    }
}
