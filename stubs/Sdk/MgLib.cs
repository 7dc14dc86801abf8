// Stand-in for MgLib (the native package-check library): CRC32 of one entry of the installed package file, read with Ionic.Zip.
using System.IO;
using Ionic.Zip;

public static class MgLib
{
    /// <summary>
    /// CRC32 of the entry's uncompressed bytes. Throws when the package or the entry is missing
    /// (for example when apkPath is a folder, as off the device); callers catch that.
    /// </summary>
    public static uint CheckCrcInAPK(string apkPath, string entryName)
    {
        using (ZipFile zip = ZipFile.Read(apkPath))
        {
            ZipEntry entry = zip[entryName];
            if (entry == null)
            {
                throw new FileNotFoundException(entryName + " not in " + apkPath);
            }
            using (Stream data = entry.OpenReader())
            {
                return (uint)new Ionic.Crc.CRC32().GetCrc32(data);
            }
        }
    }
}
