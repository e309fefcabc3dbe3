/*
 * Stores and queries language texts: inserts and whole-table reads go through the injected
 * LanguageDbContext, while updates by id go through the injected mapper.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Dao;
using TorvoLin.Entity;

namespace TorvoLin.Service.Impl
{
    [AppService(Name = "LanguageService", Type = typeof(ILanguageService))]
    public class LanguageServiceImpl: ILanguageService
    {
        [AppResource("LanguageDbContext")]
        public LanguageDbContext LanguageDbContext;

        [AppResource("LanguageMapper")]
        public ILanguageMapper LanguageMapper;

        public void AddText(JToken param)
        {
            // Json.NET fills the entity from the token's matching property names.
            LanguageEntity languageEntity = param.ToObject<LanguageEntity>();
            LanguageDbContext.Add(languageEntity);
        }

        public void UpdateText(JToken param)
        {
            // Only the Id and Value properties of the request are used.
            int textId = param.Value<int>("Id");
            string text = param.Value<string>("Value");
            LanguageMapper.UpdateText(textId, text);
        }

        public JToken GetTextByName(JToken param)
        {
            JToken result = null;

            // Both values are quote-escaped before being pasted into the WHERE text; Language "en"
            // and Name "it's" give language = 'en' AND name = 'it''s'.
            string language = EscapeSqlLiteral(param.Value<string>("Language"));
            string name = EscapeSqlLiteral(param.Value<string>("Name"));
            LanguageEntity entity = LanguageDbContext.SelectOneByWhere("language = '" + language + "' AND name = '" + name + "'");
            // No match leaves result null, which the caller receives as is.
            if(entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }

        public void DeleteAll()
        {
            LanguageDbContext.DeleteAll();
        }

        public bool IsEmpty()
        {
            return LanguageDbContext.CountAll() == 0;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Null becomes an empty string and each single quote is doubled.
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}
