using System.Windows.Forms;

namespace PelmeDor
{
    /// <summary>
    /// One controller resource as a plug-in's factory builds it: its explorer and its device.
    /// </summary>
    public interface ITRInstance
    {
        string Category { get; }

        Control GetExplorer();

        ITCD GetDevice();

        void Open();

        void Close();
    }
}
