/*
 * Cloneable INI entry contract with a settable key, value and description.
 */
namespace Mimevan.Tools.IO.INI
{
    public interface IININode : System.ICloneable
    {
        string Key { get; set; }

        string Value { get; set; }

        string Description { get; set; }
    }
}
