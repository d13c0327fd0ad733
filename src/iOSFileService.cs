/*
 * iOS file service with no behavior beyond the base FileService.
 */
using UnityEngine;

public class iOSFileService : FileService
{
	public iOSFileService()
	{
	}
}
