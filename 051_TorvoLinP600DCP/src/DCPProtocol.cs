using System.Net.NetworkInformation;

namespace TorvoLin.P600.DCP
{
    /// <summary>
    /// Factory for a value with default content.
    /// </summary>
    public interface ICreateValue
    {
        /// <summary>
        /// 创建默认泛型数据值对象
        /// </summary>
        /// <returns></returns>
        IDCPValue CreateValue();
    }
    
    /// <summary>
    /// Factory that builds a value from a T, such as a text or PhysicalAddress address.
    /// </summary>
    public interface ICreateValue<T>
    {
        /// <summary>
        /// 创建默认泛型数据值对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        IDCPValue CreateValue(T param);
    }

    /// <summary>
    /// 设置值接口
    /// </summary>
    public interface ISetValue<T>
    {
        /// <summary>
        /// 赋值方法
        /// </summary>
        /// <param name="param"></param>
        void SetValue(T param);
    }


    /// <summary>
    /// 获取值接口
    /// </summary>
    public interface IGetValue<T>
    {
        /// <summary>
        /// 获值方法
        /// </summary>
        /// <param name="param"></param>
        void GetValue(out T param);
    }
}
