/*
 * Minimal web API whose /firms and /renewals routes relay each request to the firm account gRPC
 * service through IFirmAccountProvider, with the service address read from the Endpoint
 * configuration key.
 */
using FirmAccount.GrpcClient;
using FirmAccount.GrpcClient.Abstractions;
using FirmAccountService.Grpc;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddFirmAccountGrpcClient(options => options.Endpoint = builder.Configuration["Endpoint"]);
var app = builder.Build();
var provider = app.Services.GetRequiredService<IFirmAccountProvider>();
app.MapPost("/firms", (AddFirmRequest request) => provider.AddAsync(request));
app.MapPut("/firms", (ModifyFirmRequest request) => provider.ModifyAsync(request));
// A null name becomes an empty string, because generated protobuf string setters reject null.
app.MapGet("/firms", (string name) => provider.GetListAsync(new FirmListQueryRequest { Name = name ?? "" }));
app.MapPost("/renewals", (AccountRenewRequest request) => provider.AccountRenewAsync(request));
app.MapGet("/renewals", (long firmId) => provider.GetAccountRenewRecordsAsync(new AccountRenewQueryRequest { FirmId = firmId }));
app.Run();
