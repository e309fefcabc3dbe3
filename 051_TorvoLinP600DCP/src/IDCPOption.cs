namespace TorvoLin.P600.DCP
{
    /// <summary>
    /// DCP选项接口: a shared option value that creates a fresh value with its content.
    /// </summary>
    public interface IDCPOption : IDCPValue, ICreateValue
    {
    }
}
