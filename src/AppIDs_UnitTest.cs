/*
 * Constants naming a test asset's resource name and path, a spreadsheet name and a platform name.
 */
using UnityEngine;
using UnitTest;

public class AppIDs_UnitTest : TestCase
{
	public const string SPREADSHEET_NAME = "CyleBex AppIDs Unit Test";
	public const string PLATFORM_NAME = "TestPlatform";
	public const string ASSET_FILE_NAME = "AppIDs_UnitTest";
	public const string ASSET_FILE_PATH = "Assets/Resources/AppIDs_UnitTest.asset";
}
