/*
 * Declares the service contracts for languages and texts, all passing data as Json.NET tokens.
 * Controllers hold these interfaces as injected fields; LanguageHardwareServiceImpl implements
 * ILanguageHardwareService and LanguageServiceImpl implements ILanguageService.
 */
using Newtonsoft.Json.Linq;

namespace TorvoLin.Service
{
    public interface IDataLinkLanguageBusinessService
    {
        void AddLanguageList(JArray languageJArray);
    }

    public interface IDataLinkLanguageService
    {
        void AddLanguageList(JArray languageJArray);

        void AddLanguage(JToken languageJToken);
    }

    public interface IDataLinkTextService
    {
        void AddTextList(JToken addTextListParam, JArray textJArray);

        void AddText(JToken addTextParam, JToken textJToken);
    }

    public interface ITransportLanguageBusinessService
    {
        string Translate(string param);

        string TranslateByLanguage(JToken param);
    }

    /// <summary>
    /// Same signatures as ITransportLanguageBusinessService, which
    /// TransportLanguageBusinessController injects instead of this one.
    /// </summary>
    public interface ITransportLanguageService
    {
        string Translate(string param);

        string TranslateByLanguage(JToken param);
    }

    public interface ILanguageHardwareService
    {
        JArray GetLanguageList();
    }

    public interface ILanguageService
    {
        void AddText(JToken param);

        void UpdateText(JToken param);

        JToken GetTextByName(JToken param);

        void DeleteAll();

        bool IsEmpty();
    }
}
