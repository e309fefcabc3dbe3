using System;

using NLog;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD虚拟子模块项XML读取器实现
    /// </summary>
    [AppService(Name = "GSDVirtualSubmoduleItemXmlReader", Type = typeof(IGSDVirtualSubmoduleItemXmlReader))]
    public class GSDVirtualSubmoduleItemXmlReaderImpl: GSDSubmoduleItemXmlReaderImpl, IGSDVirtualSubmoduleItemXmlReader
    {
    }
}
