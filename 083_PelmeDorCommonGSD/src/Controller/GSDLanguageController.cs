/*
 * Handles language records under /GSD through the GSDLanguageService resource. Adding from a
 * JToken returns a string, the list is fetched with a string parameter, one record is looked up by
 * a category JToken, and deletion takes a string. Every method is one pass-through call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>语言的控制器</summary>
    [AppController("/GSD")]
    public class GSDLanguageController
    {
        [AppResource("GSDLanguageService")]
        public Service.IGSDLanguageService LanguageService;

        [AppUri("AddLanguage")]
        public String AddLanguage([AppParameter] JToken param)
        {
            return LanguageService.AddLanguage(param);
        }

        [AppUri("GetLanguageList")]
        public JArray GetLanguageList([AppParameter] String param)
        {
            return LanguageService.GetLanguageList(param);
        }

        [AppUri("GetLanguageByCategory")]
        public JToken GetLanguageByCategory([AppParameter] JToken param)
        {
            return LanguageService.GetLanguageByCategory(param);
        }

        [AppUri("DeleteLanguage")]
        public void DeleteLanguage([AppParameter] String param)
        {
            LanguageService.DeleteLanguage(param);
        }
    }
}
