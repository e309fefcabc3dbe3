/*
 * Service facade that forwards a JSON array of languages unchanged to the injected
 * DataLinkLanguageService, which does all of the validation and storage.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace TorvoLin.Service.Impl {

    [AppService(Name = "DataLinkLanguageBusinessService", Type = typeof(IDataLinkLanguageBusinessService))]
    public class DataLinkLanguageBusinessServiceImpl : IDataLinkLanguageBusinessService {

        /// <summary>
        /// Injected by name through AppResource; it must be set before AddLanguageList is called.
        /// </summary>
        [AppResource("DataLinkLanguageService")]
        public IDataLinkLanguageService LanguageService;

        public void AddLanguageList (JArray languageJArray) {
            this.LanguageService.AddLanguageList(languageJArray);
        }
    }
}
