// Stand-in for the firm account service, which is not to be had here; it keeps its data in memory.
using FirmAccountService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.AspNetCore.Server.Kestrel.Core;

// Serves the firm account gRPC calls over HTTP/2 from in-memory lists, answering 401 to any
// request lacking an Authorization header; each added firm's id is the list count plus one.
var builder = WebApplication.CreateBuilder(args);
builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureEndpointDefaults(endpoint => endpoint.Protocols = HttpProtocols.Http2));
builder.Services.AddGrpc();
builder.Services.AddSingleton<FirmAccountGrpcService>();
var app = builder.Build();
app.Use(async (context, next) =>
{
    if (context.Request.Headers.Authorization.Count == 0) context.Response.StatusCode = 401;
    else await next();
});
app.MapGrpcService<FirmAccountGrpcService>();
app.Run();

internal class FirmAccountGrpcService : FirmAccountGrpcProvider.FirmAccountGrpcProviderBase
{
    private readonly List<Firm> _firms = new();
    private readonly List<AccountRenewRequest> _renewals = new();

    public override Task<Empty> Add(AddFirmRequest request, ServerCallContext context)
    {
        _firms.Add(new Firm { Id = _firms.Count + 1, Name = request.Name });
        return Task.FromResult(new Empty());
    }

    public override Task<Empty> Modify(ModifyFirmRequest request, ServerCallContext context)
    {
        _firms.First(firm => firm.Id == request.Id).Name = request.Name;
        return Task.FromResult(new Empty());
    }

    public override Task<FirmListResponse> GetList(FirmListQueryRequest request, ServerCallContext context) =>
        Task.FromResult(new FirmListResponse { Items = { _firms.Where(firm => firm.Name.Contains(request.Name)) } });

    public override Task<Empty> AccountRenew(AccountRenewRequest request, ServerCallContext context)
    {
        _renewals.Add(request);
        return Task.FromResult(new Empty());
    }

    public override Task<AccountRenewListResponse> AccountRenewRecords(AccountRenewQueryRequest request, ServerCallContext context) =>
        Task.FromResult(new AccountRenewListResponse { Items = { _renewals.Where(renewal => renewal.FirmId == request.FirmId) } });
}
