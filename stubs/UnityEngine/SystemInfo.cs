// Stand-in for UnityEngine.SystemInfo (Unity engine): a device id that stays the same on this machine and user.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        private static string s_deviceId;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_deviceId == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    s_deviceId = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return s_deviceId;
            }
        }
    }
}
