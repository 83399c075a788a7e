namespace FirmAccount.GrpcClient.Abstractions
{
    /// <summary>
    /// 企业账户用户服务
    /// </summary>
    public interface IFirmAccountUserProvider
    {
    }
}
