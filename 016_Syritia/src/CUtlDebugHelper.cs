/// <summary>
/// Implements IDebugHelper by holding a file path and a resource name, both set once by the
/// constructor.
/// </summary>
public class CUtlDebugHelper : Syritia.Online.Services.IDebugHelper
{
    private const bool m_bSupportDebugInFunctions = true;
    private string m_sPathOfFile;
    private string m_sResourceName;

    public CUtlDebugHelper(string sPathOfFile, string sResourceName)
    {
        m_sPathOfFile = sPathOfFile;
        m_sResourceName = sResourceName;
    }
}
