/*
 * Registers the firm account and firm account user gRPC clients, their shared interceptor and the
 * two provider wrappers in the container. Both clients point at the single endpoint the caller
 * sets on GrpcClientOptions. Both channels also get a default retry policy for Unavailable
 * failures. The returned collection allows chaining.
 */
using FirmAccount.GrpcClient.Abstractions;
using FirmAccount.GrpcClient.Providers;
using FirmAccountService.Grpc;
using FirmAccountUserService.Grpc;
using Grpc.Net.ClientFactory;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace FirmAccount.GrpcClient
{

    /// <summary>
    /// <see cref="IServiceCollection" /> extensions.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// 添加授权Grpc客户端
        /// </summary>
        /// <param name="services"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static IServiceCollection AddFirmAccountGrpcClient(this IServiceCollection services, Action<GrpcClientOptions> action)
        {
            var clientOptions = new GrpcClientOptions();
            // The callback runs once, right away; the Endpoint it sets is captured and only read
            // later when each client's options are configured.
            action(clientOptions);
            services.AddGrpcClient<FirmAccountGrpcProvider.FirmAccountGrpcProviderClient>(options => SetGrpcClientFactoryOptions(options, clientOptions.Endpoint))
                    .AddInterceptor<GrpcClientInterceptor>();

            services.AddGrpcClient<FirmAccountUserGrpcProvider.FirmAccountUserGrpcProviderClient>(options => SetGrpcClientFactoryOptions(options, clientOptions.Endpoint))
                    .AddInterceptor<GrpcClientInterceptor>();

            // TryAdd keeps any GrpcClientInterceptor registration made earlier, so a caller's own
            // registration wins.
            services.TryAddTransient<GrpcClientInterceptor>();
            services.AddHttpContextAccessor();

            // Both providers are singletons, so each takes its injected client once, when first
            // resolved.
            services.AddSingleton<IFirmAccountProvider, FirmAccountProvider>();
            services.AddSingleton<IFirmAccountUserProvider, FirmAccountUserProvider>();

            return services;
        }

        private static void SetGrpcClientFactoryOptions(GrpcClientFactoryOptions options, string endpoint)
        {
            // new Uri throws if the endpoint is null or not a valid absolute address, and this
            // surfaces when a client is first created rather than at registration.
            options.Address = new Uri(endpoint);
            options.ChannelOptionsActions.Add(channelOptions =>
            {
                channelOptions.HttpHandler = new HttpClientHandler();

                // Under the gRPC retry rules a call is tried at most 5 times, which allows 4
                // retries. The backoff grows 1s, 1.5s, 2.25s, 3.375s, is capped at 5s, and each
                // wait is a random delay up to the current backoff.
                var serviceConfig = new Grpc.Net.Client.Configuration.ServiceConfig();

                // 添加方法配置
                serviceConfig.MethodConfigs.Add(new Grpc.Net.Client.Configuration.MethodConfig
                {
                    Names = { Grpc.Net.Client.Configuration.MethodName.Default },
                    RetryPolicy = new Grpc.Net.Client.Configuration.RetryPolicy
                    {
                        MaxAttempts = 5,
                        InitialBackoff = TimeSpan.FromSeconds(1),  // 定义为 TimeSpan 类型
                        MaxBackoff = TimeSpan.FromSeconds(5),      // 定义为 TimeSpan 类型
                        BackoffMultiplier = 1.5,
                        RetryableStatusCodes = { Grpc.Core.StatusCode.Unavailable }
                    }
                });

                // 将 ServiceConfig 分配给 ChannelOptions
                channelOptions.ServiceConfig = serviceConfig;
            });
        }
    }
}
