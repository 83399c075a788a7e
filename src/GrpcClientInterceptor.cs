/*
 * Copies the Authorization header of the HTTP request being handled onto outgoing async unary gRPC
 * calls, reading it through IHttpContextAccessor at the moment each call is made; other call kinds
 * are not overridden and pass through the base Interceptor unchanged.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.AspNetCore.Http;

namespace FirmAccount.GrpcClient
{
    /// <summary>
    /// Grpc客户端拦截器：将当前请求的Authorization头传给Grpc调用
    /// </summary>
    public class GrpcClientInterceptor : Interceptor
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public GrpcClientInterceptor(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            // HttpContext is null outside a request, and an absent header gives an empty string,
            // so in either case the call goes out without authorization.
            var authorization = _httpContextAccessor.HttpContext?.Request.Headers.Authorization.ToString();
            if (!string.IsNullOrEmpty(authorization))
            {
                // Headers already on the call are kept and the new entry joins them; otherwise a
                // fresh Metadata is created.
                var headers = context.Options.Headers ?? new Metadata();
                headers.Add("authorization", authorization);
                // The context is immutable, so it is rebuilt with the new options before the
                // continuation runs.
                context = new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host, context.Options.WithHeaders(headers));
            }
            return continuation(request, context);
        }
    }
}
