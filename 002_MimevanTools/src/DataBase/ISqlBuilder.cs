/*
 * Base builder contract whose Build returns the built SQL as a string.
 */
namespace Mimevan.Tools.DataBase
{
    public interface ISqlBuilder
    {
        string Build();
    }
}
