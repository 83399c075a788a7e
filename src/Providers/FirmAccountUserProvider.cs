/*
 * Implements IFirmAccountUserProvider around a generated FirmAccountUserGrpcProvider client, which
 * is passed in through the constructor and kept in a read-only field.
 */
using FirmAccount.GrpcClient.Abstractions;
using FirmAccountUserService.Grpc;

namespace FirmAccount.GrpcClient.Providers
{
    /// <inheritdoc cref="IFirmAccountUserProvider" />
    internal class FirmAccountUserProvider : IFirmAccountUserProvider
    {
        private readonly FirmAccountUserGrpcProvider.FirmAccountUserGrpcProviderClient _firmAccountUserProvider;

        public FirmAccountUserProvider(FirmAccountUserGrpcProvider.FirmAccountUserGrpcProviderClient firmAccountUserProvider)
        {
            _firmAccountUserProvider = firmAccountUserProvider;
        }
    }
}
