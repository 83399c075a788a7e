/*
 * Adapts the firm account gRPC client to IFirmAccountProvider: each method forwards its request to
 * the matching generated client call and awaits it. Results come back unchanged, and the void
 * methods discard the reply. Any exception from the call reaches the caller unhandled.
 */
using FirmAccount.GrpcClient.Abstractions;
using FirmAccountService.Grpc;

namespace FirmAccount.GrpcClient.Providers
{
    /// <inheritdoc cref="IFirmAccountProvider" />
    internal class FirmAccountProvider : IFirmAccountProvider
    {
        /// <summary>
        /// Generated client created by the gRPC client factory; every method on this class goes
        /// through this one instance.
        /// </summary>
        private readonly FirmAccountGrpcProvider.FirmAccountGrpcProviderClient _firmAccountProvider;

        public FirmAccountProvider(FirmAccountGrpcProvider.FirmAccountGrpcProviderClient firmAccountProvider)
        {
            _firmAccountProvider = firmAccountProvider;
        }


        public async Task AccountRenewAsync(AccountRenewRequest request)
        {
            // The reply from the service is awaited but dropped, so callers learn only of
            // completion or a thrown exception.
            await _firmAccountProvider.AccountRenewAsync(request);
        }

        /// <summary>
        /// 获取续期记录
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<AccountRenewListResponse> GetAccountRenewRecordsAsync(AccountRenewQueryRequest request)
        {
            // The public name differs from the client call: GetAccountRenewRecordsAsync maps to
            // AccountRenewRecordsAsync.
            return await _firmAccountProvider.AccountRenewRecordsAsync(request);

        }

        public async Task AddAsync(AddFirmRequest request)
        {
            await _firmAccountProvider.AddAsync(request);
        }

        public async Task<FirmListResponse> GetListAsync(FirmListQueryRequest request)
        { 
            return await _firmAccountProvider.GetListAsync(request);
        }

        public async Task ModifyAsync(ModifyFirmRequest request)
        {
            await _firmAccountProvider.ModifyAsync(request);
        }
    }
}
