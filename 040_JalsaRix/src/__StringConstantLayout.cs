namespace JalsaRix
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The layout of the application's string constants; this application declares none.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct __StringConstantLayout
    {
    }
}
