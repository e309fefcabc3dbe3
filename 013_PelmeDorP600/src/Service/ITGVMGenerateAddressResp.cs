namespace PelmeDor.P600.Service
{
    /// <summary>
    /// 全局变量地址生成结果: the keys of the generated address JToken (read through nameof).
    /// </summary>
    public interface ITGVMGenerateAddressResp
    {
        string AddrOffset { get; }
        string BitOffset { get; }
    }
}
