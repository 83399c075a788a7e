/*
 * Integration tests that start a WebApplicationFactory server on Kestrel, build a separate service
 * provider with AddFirmAccountGrpcClient aimed at that server, and call it through
 * IFirmAccountProvider. An HttpContext holding a bearer token is set on the accessor, so the
 * interceptor has a header to forward. xUnit creates a new class instance for every test, so each
 * test gets its own factory and server, which Dispose tears down afterwards.
 */
using FirmAccount.GrpcClient.Abstractions;
using FirmAccountService.Grpc;
using Grpc.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace FirmAccount.GrpcClient.Tests
{
    public class FirmAccountProviderTests : IDisposable
    {
        private readonly WebApplicationFactory<Program> _server = new();
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IFirmAccountProvider _provider;

        public FirmAccountProviderTests()
        {
            // Port 0 lets the operating system choose a free port; a real socket is needed because
            // the client connects to BaseAddress over the network.
            _server.UseKestrel(0);
            _server.StartServer();
            var services = new ServiceCollection().AddFirmAccountGrpcClient(options => options.Endpoint = _server.ClientOptions.BaseAddress.ToString()).BuildServiceProvider();
            _httpContextAccessor = services.GetRequiredService<IHttpContextAccessor>();
            // This header is what the interceptor copies onto each gRPC call.
            _httpContextAccessor.HttpContext = new DefaultHttpContext { Request = { Headers = { Authorization = "Bearer test" } } };
            _provider = services.GetRequiredService<IFirmAccountProvider>();
        }

        public void Dispose() => _server.Dispose();

        [Fact]
        public async Task AddsFindsAndModifiesFirms()
        {
            await _provider.AddAsync(new AddFirmRequest { Name = "Alpha" });
            await _provider.AddAsync(new AddFirmRequest { Name = "Beta" });
            var found = await _provider.GetListAsync(new FirmListQueryRequest { Name = "Alp" });
            // Only Alpha contains "Alp", so Single succeeds and Alpha's id is used for the rename.
            await _provider.ModifyAsync(new ModifyFirmRequest { Id = found.Items.Single().Id, Name = "Gamma" });
            var all = await _provider.GetListAsync(new FirmListQueryRequest());
            // An empty Name matches every firm, and the renamed firm is expected to keep its first
            // place, giving Gamma then Beta.
            Assert.Equal(new[] { "Gamma", "Beta" }, all.Items.Select(firm => firm.Name));
        }

        [Fact]
        public async Task ListsRenewalsInOrder()
        {
            await _provider.AccountRenewAsync(new AccountRenewRequest { FirmId = 1, Days = 30 });
            await _provider.AccountRenewAsync(new AccountRenewRequest { FirmId = 1, Days = 365 });
            var records = await _provider.GetAccountRenewRecordsAsync(new AccountRenewQueryRequest { FirmId = 1 });
            // Records are expected in the order they were submitted, 30 then 365.
            Assert.Equal(new[] { 30, 365 }, records.Items.Select(record => record.Days));
        }

        [Fact]
        public async Task CallOutsideARequestIsUnauthenticated()
        {
            // Clearing HttpContext leaves the interceptor with no header to send, so the call is
            // expected to fail as Unauthenticated.
            _httpContextAccessor.HttpContext = null;
            var error = await Assert.ThrowsAsync<RpcException>(() => _provider.GetListAsync(new FirmListQueryRequest()));
            Assert.Equal(StatusCode.Unauthenticated, error.StatusCode);
        }
    }
}
