using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// TTK对象根接口；
    /// </summary>
    public interface ITTObject : IDisposable
    {
        /// <summary>
        /// 对象名称；<br/>
        /// 对象名称应当是独一无二的；
        /// </summary>
        string Name { get; }
    }
}
