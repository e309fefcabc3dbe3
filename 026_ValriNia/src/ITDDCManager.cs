/*
 * Mirrors ITDDC without IDisposable, except that here Clear also takes a JToken.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Config;

namespace ValriNia
{
    public interface ITDDCManager
    {
        String AddTDD(JToken param);

        void Clear(JToken param);
    }
}
