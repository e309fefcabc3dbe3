/*
 * Base for GSD objects: each virtual hook does nothing and returns true, so subclasses override
 * Fill to load from a hashtable and the Serialize methods to write XML.
 */
using System.Xml;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// Represents a GSD object
    /// </summary>
    public abstract class GsdObject
    {
        internal virtual bool Fill(System.Collections.Hashtable hash)
        {
            return true;
        }
        internal virtual bool Serialize(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            return true;
        }
        internal virtual bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            return true;
        }
    }
}
