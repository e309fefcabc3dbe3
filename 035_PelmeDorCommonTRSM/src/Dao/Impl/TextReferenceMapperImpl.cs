/*
 * Renames a text_references row by building one UPDATE statement as text and running it with
 * SqlRunner.Update, whose integer result it returns.
 */
using Mimevan.Tools.Db.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.TRSM.Dao.Impl {

    [AppRepository(Name = "TextReferenceMapper", Type = typeof(ITextReferenceMapper))]
    public class TextReferenceMapperImpl : BaseDao, ITextReferenceMapper {
        public int UpdateReference(string referenceId, string name) {
            var stringBuilder = new StringBuilder("UPDATE text_references SET name = '");
            // Quotes are doubled so they stay inside the literal: name O'Neil with id r1 gives SET
            // name = 'O''Neil' WHERE id = 'r1'. A null value appends nothing, leaving ''.
            stringBuilder.Append(name?.Replace("'", "''"));
            stringBuilder.Append("' WHERE id = '");
            stringBuilder.Append(referenceId?.Replace("'", "''"));
            stringBuilder.Append("'");
            return SqlRunner.Update(stringBuilder.ToString());
        }
    }

}
