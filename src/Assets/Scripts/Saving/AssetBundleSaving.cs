/*
 * Serializable record of an asset bundle's version, CRC, raw bytes and URL.
 */
using UnityEngine;
using System;

[Serializable]
public class AssetBundleInfo
{
	public string version;
	public uint crc;
	public byte[] data;
	public string url;
}
