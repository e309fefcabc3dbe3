/*
 * Stores the input and output length counts of a data length preset in
 * profinet_data_length_presets. Each count has its own UPDATE by id, so setting one never changes
 * the other.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetDataLengthPresetMapper", Type = typeof(IProfiNetDataLengthPresetMapper))]
    public class ProfiNetDataLengthPresetMapperImpl : BaseDao, IProfiNetDataLengthPresetMapper
    {
        public int UpdateInputLengthCount(string presetId, int count)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_data_length_presets ");
            _sqlBuilder.Append("SET input_length_count = ");
            // The count is written unquoted as a number. Nothing checks its range, so any int the
            // caller passes goes straight into the statement.
            _sqlBuilder.Append(count.ToString());
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(presetId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }

        /// <summary>
        /// Same shape as UpdateInputLengthCount but targets output_length_count. Keep the two in
        /// step when changing either one.
        /// </summary>
        public int UpdateOutputLengthCount(string presetId, int count)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_data_length_presets ");
            _sqlBuilder.Append("SET output_length_count = ");
            _sqlBuilder.Append(count.ToString());
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(presetId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
