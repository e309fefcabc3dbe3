/*
 * Stores and reads translation rows through the injected LanguageDbContext, converting between
 * JSON tokens and LanguageEntity objects in both directions. GetLanguageByName builds a SQL
 * condition on language and name, and IsEmpty counts all rows.
 */
using System;

using Newtonsoft.Json;
using ValriNia.Entity;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.DataBase;
using ValriNia.Dao;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace ValriNia.Service.Impl
{
    /// <summary>
    /// 語系服務實作
    /// </summary>
    public class LanguageServiceImpl : ILanguageService
    {
        /// <summary>
        /// 語系資料庫分享元件
        /// </summary>
        [AppResource("LanguageDbContext")]
        public LanguageDbContext LanguageDbContext;

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="param"></param>
        public void AddLanguage(JToken param)
        {
            // ToObject maps the JSON properties Id, Language, Name and Value onto the entity's
            // properties of the same names.
            LanguageEntity entity = param.ToObject<LanguageEntity>();
            this.LanguageDbContext.Add(entity);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="param"></param>
        public void UpdateLanguage(JToken param)
        {
            LanguageEntity entity = param.ToObject<LanguageEntity>();
            this.LanguageDbContext.Update(entity);
        }

        /// <summary>
        /// 依名稱取得
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetLanguageByName(JToken param)
        {
            JToken rtn = null;
            String language = param.Value<String>("Language");
            String name = param.Value<String>("Name");

            // Both values pass through EscapeSql before they are placed in quotes. For example,
            // language "en" and name "O'Neil" give language = 'en' AND name = 'O''Neil'.
            LanguageEntity obj = this.LanguageDbContext.SelectOneByWhere(String.Format("language = '{0}' AND name = '{1}'", EscapeSql(language), EscapeSql(name)));
            if (obj != null)
            {
                // The result carries Id, Language, Name and Value. Callers read "Value" from it
                // and can edit it and pass it back to UpdateLanguage.
                rtn = JObject.FromObject(obj);
            }
            
            return rtn;
        }

        /// <summary>
        /// 刪除
        /// </summary>
        public void DeleteAll()
        {            
            this.LanguageDbContext.DeleteAll();
        }

        /// <summary>
        /// 查無資料
        /// </summary>
        /// <returns></returns>
        public Boolean IsEmpty()
        {
            // True only when the table holds no rows at all; LanguageHelperImpl uses this to
            // decide whether to import the XML files.
            return this.LanguageDbContext.CountAll() == 0;
        }

        private static String EscapeSql(String value)
        {
            // Doubling each single quote keeps the value inside its quoted SQL literal. A null
            // value stays null, which String.Format writes as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
