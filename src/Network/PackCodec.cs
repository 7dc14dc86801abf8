/*
 * Turns protobuf-net messages into byte arrays and back, and wraps a body behind a four-byte
 * big-endian command number. Sending is Serialize then Frame. Receiving is Unframe then
 * Deserialize. In Deserialize, a null or unparsable body yields the type's default value instead
 * of an exception.
 */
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
                // ToArray copies only the bytes written, so the array length equals the encoded
                // message size.
                return ms.ToArray();
            }
        }

        /// <summary>包：4 字节命令号（大端）+ 消息体</summary>
        public static byte[] Frame(uint cmd, byte[] body)
        {
            byte[] data = new byte[body.Length + 4];
            // Most significant byte first: cmd 0x01020304 becomes the bytes 01 02 03 04, followed
            // by the body.
            data[0] = (byte)(cmd >> 24);
            data[1] = (byte)(cmd >> 16);
            data[2] = (byte)(cmd >> 8);
            data[3] = (byte)cmd;
            Buffer.BlockCopy(body, 0, data, 4, body.Length);
            return data;
        }

        /// <summary>拆包：返回消息体，命令号由 cmd 带出</summary>
        public static byte[] Unframe(byte[] data, out uint cmd)
        {
            // Rebuilds the number in the same byte order Frame wrote it. data must hold at least
            // four bytes, or indexing throws.
            cmd = (uint)(data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]);
            byte[] body = new byte[data.Length - 4];
            Buffer.BlockCopy(data, 4, body, 0, body.Length);
            return body;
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
