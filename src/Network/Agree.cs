/*
 * Status codes shared with the server, kept as enum values.
 */
namespace Network
{
    // 协议约定
    public static class Agree
    {
        public enum NetworkStatus
        {
            HONORSHOP_FAILED_CHANGE_PROVINCE = 6,   // 玩家数据迁移中（未注册完成），稍后重试
        }
    }
}
