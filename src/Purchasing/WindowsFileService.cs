/*
 * Windows file service that adds nothing to the base FileService behavior.
 */
using UnityEngine;

public class WindowsFileService : FileService
{
	public WindowsFileService()
	{
	}
}
