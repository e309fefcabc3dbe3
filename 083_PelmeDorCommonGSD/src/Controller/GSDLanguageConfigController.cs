/*
 * Provides one read-only lookup under /Config/GSD, returning the JToken the
 * GSDLanguageConfigService resource gives for a string value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    [AppController("/Config/GSD")]
    public class GSDLanguageConfigController
    {
        [AppResource("GSDLanguageConfigService")]
        public Service.IGSDLanguageConfigService LanguageService;

        [AppUri("GetLanguageByValue")]
        public JToken GetLanguageByValue([AppParameter] String param)
        {
            return LanguageService.GetLanguageByValue(param);
        }
    }
}
