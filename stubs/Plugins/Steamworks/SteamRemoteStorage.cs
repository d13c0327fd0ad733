// Stand-in for Steamworks.SteamRemoteStorage (Steamworks.NET): Steam Cloud files, kept as real files in the folder
// "SteamRemoteStorage" under Application.persistentDataPath; cloud is enabled for the account and the app.
using System;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        private const int QuotaBytes = 100 * 1024 * 1024;

        public static bool IsCloudEnabledForAccount()
        {
            return true;
        }

        public static bool IsCloudEnabledForApp()
        {
            return true;
        }

        public static bool GetQuota(out int pnTotalBytes, out int puAvailableBytes)
        {
            long used = 0;
            string folder = Folder();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    used += new FileInfo(file).Length;
                }
            }
            pnTotalBytes = QuotaBytes;
            puAvailableBytes = (int)Math.Max(0L, QuotaBytes - used);
            return true;
        }

        public static bool FileExists(string pchFile)
        {
            string path = PathOf(pchFile);
            return path != null && File.Exists(path);
        }

        public static int GetFileSize(string pchFile)
        {
            if (!FileExists(pchFile))
            {
                return 0;
            }
            return (int)new FileInfo(PathOf(pchFile)).Length;
        }

        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            if (pvData == null || cubDataToRead <= 0 || !FileExists(pchFile))
            {
                return 0;
            }
            byte[] bytes = File.ReadAllBytes(PathOf(pchFile));
            int count = Math.Min(Math.Min(cubDataToRead, pvData.Length), bytes.Length);
            Array.Copy(bytes, pvData, count);
            return count;
        }

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            string path = PathOf(pchFile);
            if (path == null || pvData == null || cubData < 0 || cubData > pvData.Length)
            {
                return false;
            }
            int total, available;
            GetQuota(out total, out available);
            long replaced = File.Exists(path) ? new FileInfo(path).Length : 0;
            if (cubData > available + replaced)
            {
                return false;
            }
            Directory.CreateDirectory(Folder());
            byte[] bytes = new byte[cubData];
            Array.Copy(pvData, bytes, cubData);
            File.WriteAllBytes(path, bytes);
            return true;
        }

        public static bool FileDelete(string pchFile)
        {
            if (!FileExists(pchFile))
            {
                return false;
            }
            File.Delete(PathOf(pchFile));
            return true;
        }

        private static string Folder()
        {
            return Path.Combine(Application.persistentDataPath, "SteamRemoteStorage");
        }

        // A cloud file name is one flat name; names that could reach outside the folder are refused.
        private static string PathOf(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "." || name == ".." || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || name.IndexOf('/') >= 0 || name.IndexOf('\\') >= 0)
            {
                return null;
            }
            return Path.Combine(Folder(), name);
        }
    }
}
