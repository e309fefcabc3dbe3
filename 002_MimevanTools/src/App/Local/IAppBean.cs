namespace Mimevan.Tools.App.Local
{
    /// <inheritdoc cref="IAppObject" />
    /// <summary>
    ///     定义一种应用对象，它向外表征一个数据值，届时引用该变量就相当于直接使用数据本身
    /// </summary>
    public interface IAppBean : IAppObject
    {
        /// <summary>
        ///     获取<see cref="IAppBean" />所表征的数据
        /// </summary>
        /// <returns>
        ///     用<see cref="T:System.Object" />封装数据
        /// </returns>
        object GetValue();

        /// <inheritdoc cref="GetValue" />
        /// <summary>
        ///     获取<see cref="IAppBean" />所表征的数据
        /// </summary>
        T GetValue<T>();
    }
}
