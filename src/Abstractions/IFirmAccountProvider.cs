/*
 * Declares the asynchronous firm account operations: adding, modifying and listing firms, renewing
 * accounts and listing renewal records, all taking and returning generated gRPC message types.
 */
using FirmAccountService.Grpc;

namespace FirmAccount.GrpcClient.Abstractions
{
    /// <summary>
    /// 企业账户服务
    /// </summary>
    public interface IFirmAccountProvider
    {
        Task AccountRenewAsync(AccountRenewRequest request);

        Task<AccountRenewListResponse> GetAccountRenewRecordsAsync(AccountRenewQueryRequest request);

        Task AddAsync(AddFirmRequest request);

        Task<FirmListResponse> GetListAsync(FirmListQueryRequest request);

        Task ModifyAsync(ModifyFirmRequest request);
    }
}
