using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Network
{
    /// <summary>
    /// 协议编解码：消息体为 protobuf（protobuf-net 契约类，见 src/pvp/）。
    /// 解码失败或无内容（请求失败）时返回 null，由各回调走自己的错误分支。
    /// </summary>
    public static class PackCodec
    {
        public static byte[] Serialize(object msg)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                RuntimeTypeModel.Default.Serialize(ms, msg);
                return ms.ToArray();
            }
        }

        public static TM Deserialize<TM>(byte[] content)
        {
            if (content == null)
            {
                return default(TM);
            }
            try
            {
                using (MemoryStream ms = new MemoryStream(content))
                {
                    return Serializer.Deserialize<TM>(ms);
                }
            }
            catch (Exception)
            {
                return default(TM);
            }
        }
    }
}
