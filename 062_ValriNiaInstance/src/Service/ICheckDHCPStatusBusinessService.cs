namespace ValriNia.Instance.Service
{
    /// <summary>
    /// DHCPの状態を確認する
    /// </summary>
    public interface ICheckDHCPStatusBusinessService
    {
        /// <summary>
        /// ステータスチェック
        /// </summary>
        bool CheckStatus(string param);
    }
}
