namespace FirmAccount.GrpcClient
{
    /// <summary>
    /// Grpc客户端配置
    /// </summary>
    public class GrpcClientOptions
    {
        /// <summary>
        /// 授权服务接口
        /// </summary>
        public string Endpoint { get; set; }
    }
}
