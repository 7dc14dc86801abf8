/*
 * Chooses the base server address, builds service addresses from it, and wraps payload encryption
 * and zlib decompression. The GAME_SERVER environment variable overrides the base and turns ports
 * into path segments; otherwise debug mode picks the test address and release mode picks one of
 * two addresses.
 */
using Ionic.Zlib;
using System;
using System.Text;
using UnityEngine;

public class ServerAdress
{
    private static bool m_change = false;
    private static String m_alladdress;
    //试验服地址
    private static String testInAdd = "http://192.168.1.252";
    private static String ipadd = "http://203.0.113.10";
    private static String stradd = "http://gameserver.example";
    private static Encryption encry = new Encryption();
    // GAME_SERVER (e.g. http://127.0.0.1:PORT) replaces every address base; ports become a path segment.
    public static String GameServer { get { return Environment.GetEnvironmentVariable("GAME_SERVER"); } }
    /// <summary>
    /// Without the override Port("9080") gives ":9080"; with it, "/9080".
    /// </summary>
    public static String Port(String port) { return GameServer == null ? ":" + port : "/" + port; }

    /// <summary>
    /// 获取当前游戏地址
    /// </summary>
    public static String AllAddress
    {
        get
        {
            if (GameServer != null) return GameServer;
            if (FunctionSwitch.m_isDebug)
            {
                m_alladdress = testInAdd;
            }
            else
            {
                if (!m_change)
                {
                    m_alladdress = ipadd;
                }
                else
                {
                    m_alladdress = stradd;
                }
            }
            return m_alladdress;
        }
        // The assigned value is not read: outside debug mode any assignment marks the switch,
        // after which the getter, absent GAME_SERVER, returns stradd on every read.
        set
        {
            if (!FunctionSwitch.m_isDebug)
            {
                m_change = true;
                if (m_alladdress == ipadd)
                {
                    m_alladdress = stradd;
                }
                else
                {
                    m_alladdress = ipadd;
                }
            }
        }
    }

    public static String PVPAddress
    {
        get
        {
            string addr = AllAddress;

            return addr + Port("9080") + "/";
        }
    }

    public static String EndlessMarchAddress
    {
        get
        {
            string addr = AllAddress;

            return addr + Port("9080") + "/";
        }
    }

    public static String TimeServerAddress
    {
        get
        {
            string addr = AllAddress;

            return addr + Port("9300") + "/braredex";

        }

    }

	#region data manager

    /// <summary>
    /// Text is encoded as UTF-8 before encryption.
    /// </summary>
    public static byte[] DataEncrypt(string content)
    {
        return encry.Encrypt(Encoding.UTF8.GetBytes(content));
    }

    /// <summary>
    /// The last input byte is dropped before decryption; an empty array makes the length negative
    /// and the allocation throws OverflowException.
    /// </summary>
    public static byte[] DataDecode(byte[] datas)
    {
        byte[] data = new byte[datas.Length - 1];
        for (int i = 0; i < datas.Length - 1; i++)
        {
            data[i] = datas[i];
        }
        byte[] tt = encry.Decrypt(data);
        return tt;
    }

    /// <summary>
    /// Inflates a zlib-format buffer with Ionic's ZlibStream.
    /// </summary>
    public static byte[] Uncompress(byte[] datas)
    {
        return ZlibStream.UncompressBuffer(datas);
    }
	#endregion
}
