/*
 * Writes a new string value for the argument identified by argId.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET参数映射器
    /// </summary>
    public interface IProfiNetArgumentMapper
    {
        int UpdateValue(string argId, string value);
    }
}
