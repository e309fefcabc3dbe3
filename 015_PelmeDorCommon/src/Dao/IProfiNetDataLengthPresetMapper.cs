/*
 * Sets the input and output length counts separately for the preset given by presetId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET数据长度预设映射器
    /// </summary>
    public interface IProfiNetDataLengthPresetMapper
    {
        int UpdateInputLengthCount(string presetId, int count);
        int UpdateOutputLengthCount(string presetId, int count);
    }
}
