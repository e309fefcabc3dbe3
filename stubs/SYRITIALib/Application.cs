// Stands in for the host's type library interfaces (SYRITIALib): the host program can't be had.
// Only the members that the parts call are declared; a stand-in host implements them.
namespace SYRITIALib
{
    /// <summary>The host application: 053's _Application plus what only 068 calls.</summary>
    public interface Application : _Application
    {
        Properties Properties { get; }
    }

    public interface Properties
    {
        Property Item(object Index);
    }

    public interface Property
    {
        object Value { get; }
    }

    public interface OutputWindows
    {
        OutputWindow Item(object Index);
    }

    public interface OutputWindow
    {
        void AddEntry(string Text);
    }
}
