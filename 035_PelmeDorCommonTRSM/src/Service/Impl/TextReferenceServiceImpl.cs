/*
 * Stores and finds text references in the database. AddReference maps the JSON onto a
 * TextReferenceEntity, stamps a new GUID id and adds the entity through ReferenceDbContext, while
 * UpdateReference hands ReferenceId and Name to ReferenceMapper. Deletion and both lookups build
 * raw WHERE text on parent_id and pass every value through EscapeSqlValue first. The lookups turn
 * a found entity into a JObject or return null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;
using PelmeDor.Common.TRSM.Dao;
using PelmeDor.Common.TRSM.Entity;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    /// <summary>
    /// 文本应用服务实现
    /// </summary>
    [AppService(Name = "TextReferenceService", Type = typeof(ITextReferenceService))]
    public class TextReferenceServiceImpl : ITextReferenceService
    {
        /// <summary>
        /// 文本引用DAO上下文
        /// </summary>
        [AppResource("TextReferenceDbContext")]
        public TextReferenceDbContext ReferenceDbContext;

        /// <summary>
        /// 文本引用Mapper
        /// </summary>
        [AppResource("TextReferenceMapper")]
        public ITextReferenceMapper ReferenceMapper;

        /// <summary>
        /// 添加文本引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本引用Id</returns>
        public string AddReference(JToken param)
        {
            string referenceId = null;
            // A null param throws NullReferenceException here. JSON properties with no matching
            // entity member are ignored by ToObject under default settings.
            TextReferenceEntity textReference = param.ToObject<TextReferenceEntity>();
            // Any Id already present in the JSON is overwritten, so the returned GUID is always
            // the id set on the entity.
            referenceId = Guid.NewGuid().ToString();
            textReference.Id = referenceId;
            ReferenceDbContext.Add(textReference);
            return referenceId;
        }

        /// <summary>
        /// 更新文本引用
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateReference(JToken param)
        {
            // A missing ReferenceId or Name arrives as null. The row count the mapper returns is
            // discarded.
            string referenceId = param.Value<string>("ReferenceId");
            string name = param.Value<string>("Name");
            ReferenceMapper.UpdateReference(referenceId, name);
        }

        /// <summary>
        /// 删除文本引用列表
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteReferenceList(string param)
        {
            // Removes every row with that parent_id. A value a'b becomes parent_id = 'a''b'. A
            // null param becomes parent_id = '' because concatenating a null string yields an
            // empty string.
            ReferenceDbContext.DeleteByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        }

        /// <summary>
        /// 根据父项获取文本引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本引用</returns>
        public JToken GetReferenceByParentId(string param)
        {
            JToken reference = null;
            // When no row matches, textReference is null and the method returns null instead of an
            // empty object.
            TextReferenceEntity textReference = ReferenceDbContext.SelectOneByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
            if (textReference != null)
            {
                reference = JObject.FromObject(textReference);
            }
            return reference;
        }

        /// <summary>
        /// 根据键获取文本引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本引用</returns>
        public JToken GetReferenceByKey(JToken param)
        {
            JToken reference = null;
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");
            StringBuilder whereBuilder = new StringBuilder("parent_id = '");
            whereBuilder.Append(EscapeSqlValue(parentId));
            whereBuilder.Append("' AND ");
            // An empty or missing Category matches rows whose category is either empty or NULL.
            // {"ParentId":"p1"} gives parent_id = 'p1' AND (category = '' OR category IS NULL),
            // while Category "x" gives parent_id = 'p1' AND category = 'x'.
            if (string.IsNullOrEmpty(category))
            {
                whereBuilder.Append("(category = '' OR category IS NULL)");
            }
            else
            {
                whereBuilder.Append("category = '");
                whereBuilder.Append(EscapeSqlValue(category));
                whereBuilder.Append("'");
            }
            TextReferenceEntity textReference = ReferenceDbContext.SelectOneByWhere(whereBuilder.ToString());
            if (textReference != null)
            {
                reference = JObject.FromObject(textReference);
            }
            return reference;
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubling each single quote keeps the value inside its quoted SQL literal. A null
            // value passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
