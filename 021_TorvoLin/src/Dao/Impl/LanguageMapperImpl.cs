/*
 * Writes a new value into one row of the languages table by building an UPDATE statement as text
 * and passing it to the inherited SqlRunner.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace TorvoLin.Dao.Impl {

    [AppRepository(Name = "LanguageMapper", Type = typeof(ILanguageMapper))]

    public class LanguageMapperImpl : BaseDao, ILanguageMapper {

        public int UpdateText(int textId, string text) {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE languages SET value = '");
            // Single quotes are doubled so the text stays inside the quoted literal. For example,
            // text it's with id 5 gives value = 'it''s' WHERE id = 5. A null text appends nothing,
            // so the stored value becomes ''.
            sqlBuilder.Append(text == null ? null : text.Replace("'", "''"));
            sqlBuilder.Append("' WHERE id = ");
            sqlBuilder.Append(textId.ToString());
            return this.SqlRunner.Update(sqlBuilder.ToString());
        }
    }
}
