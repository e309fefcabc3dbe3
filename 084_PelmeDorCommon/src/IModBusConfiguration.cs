/*
 * Exposes the UseStorageArea switch as a property that can be read and written.
 */
namespace PelmeDor.Common
{
    public interface IModBusConfiguration
    {
        /// <summary>
        /// 是否使用存储区域
        /// </summary>
        bool UseStorageArea
        {
            get; set;
        }
    }
}
