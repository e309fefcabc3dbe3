/*
 * Declares WriteView; the caller owns the CPU JSON token and must create it before the call, since
 * nothing is returned.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface ICPUXmlReader
    {
        // 注意：此处与ICOMPortXmlReader不同
        //  因为DataAcquisitonDevice下可能存在多个COM端口
        //  而cpu只存在缺省的一个节点
        // 因此让方法倒一倒,告知节点和视图对象做app init
        //  而非返回从指定节点反射出来的视图对象
        void WriteView(JToken cpuJToken, XmlNode cpuNode);
    }
}
