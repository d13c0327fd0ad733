/*
 * Keeps save data in Steam Remote Storage as UTF-16 bytes when Steam cloud storage is usable, and
 * uses the base file service otherwise. SteamReady gates each operation: Steam must be
 * initialized, and cloud storage must be enabled for both the app and the user's account. Delete
 * removes the key from Steam when ready and always from the base store.
 */
using System;
using System.Text;
using UnityEngine;
using Steamworks;

public class SteamFileService : FileService
{
    public override void Read(string key, Action<string> callback)
    {
        bool            readFromSteam   = false;
        
        // When Steam is ready but the file is missing, the callback receives an empty string, and
        // then the base store is also read with the same callback.
        if (SteamReady())
        {
            if (SteamRemoteStorage.FileExists(key))
            {
                byte[]  bytes           = new byte[SteamRemoteStorage.GetFileSize(key)];
                int     bytesWritten    = SteamRemoteStorage.FileRead(key, bytes, bytes.Length);
                // Decodes with Encoding.Unicode (UTF-16), the same encoding Write uses to produce
                // the bytes.
                callback(Encoding.Unicode.GetString(bytes));
                readFromSteam           = true;
            }
            else
            {
                Debug.LogError("No Save Exists");
                callback(string.Empty);
            }
        }

        if (!readFromSteam)
        {
            base.Read(key, callback);
        }
    }

    public override void Write(string key, string value)
    {
        bool            writtenToSteam  = false;
        
        if (SteamReady())
        {
            byte[]      bytes           = Encoding.Unicode.GetBytes(value);
            int         totalBytes, availableBytes;
            if (SteamRemoteStorage.GetQuota(out totalBytes, out availableBytes))
            {
                Debug.Log("Total Bytes: " + totalBytes);
                Debug.Log("Available Bytes: " + availableBytes);
            }

            Debug.Log("SteamRemoteStorage.FileWrite(" + key + ", bytes, " + bytes.Length + ")");
            writtenToSteam              = SteamRemoteStorage.FileWrite(key, bytes, bytes.Length);

            if (!writtenToSteam)
            {
                Debug.LogError("SteamRemoteStorage.FileWrite failed");
            }
        }

        // If Steam is not ready or FileWrite returned false, the value is written through the base
        // store instead.
        if (!writtenToSteam)
        {
            base.Write(key, value);
        }
    }

    public bool SteamReady()
    {
        if (!SteamManager.Initialized)
        {
            Debug.LogError("SteamManager is Not Initialized");
            return false;
        }

        if (!SteamRemoteStorage.IsCloudEnabledForApp())
        {
            Debug.LogWarning("Cloud Storage Not Enabled For App");
            return false;
        }

        if (!SteamRemoteStorage.IsCloudEnabledForAccount())
        {
            Debug.LogWarning("Cloud Storage Not Enabled For Account");
            return false;
        }
        
        return true;
    }

    public override void Delete(string key)
    {
        if (SteamReady())
            SteamRemoteStorage.FileDelete(key);

        base.Delete(key);
    }
}
