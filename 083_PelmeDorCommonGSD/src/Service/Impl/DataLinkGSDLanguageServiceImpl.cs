/*
 * Passes language-list requests on to two injected services: adding a list goes to
 * LanguageAService with its arguments unchanged, and deleting a list goes to LanguageBService. The
 * class adds no checks or logging of its own.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data.SQLite;
using TorvoLin;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDLanguageService", Type = typeof(IDataLinkGSDLanguageService))]
    public class DataLinkGSDLanguageServiceImpl : IDataLinkGSDLanguageService
    {
        /// <summary>
        /// These fields are filled by name through AppResource injection. Both methods use them
        /// without a null check, so they must be set before either method is called.
        /// </summary>
        [AppResource("DataLinkGSDLanguageAService")]
        public IDataLinkGSDLanguageAService LanguageAService;

        [AppResource("DataLinkGSDLanguageBService")]
        public IDataLinkGSDLanguageBService LanguageBService;


        public void AddLanguageList(JToken addLanguageListParam, JArray languageJArray)
        {
            LanguageAService.AddLanguageList(addLanguageListParam, languageJArray);
        }

        public void DeleteLanguageList(string param)
        {
            LanguageBService.DeleteLanguageList(param);
        }
    }
}
