using System;

internal static class AssemblyInfo
{
	public const Int32 MajorVersionInt = 11;
	public const String MajorVersion = "11";
	public const String AssemblySuffix = ".v11";

	public const string ProductName = "ActiveReports";
	public const string CompanyName = "GrapeCity";
	public const string Manufacturer = CompanyName + ", Inc.";
	public const string Copyright = "Copyright © 2016 " + Manufacturer + " All rights reserved.";
	public const string Trademark = ProductName + " and " + ProductName + " logo are registered trademarks of " + Manufacturer + ". All other trademarks are property of their respective owners.";
	public const string ActiveReportsKey = CompanyName + "\\" + ProductName + "\\v" + MajorVersion;
	public const string SoftwareKeyPrefix = @"SOFTWARE\";
	public const string Software64KeyPrefix = @"SOFTWARE\Wow6432Node\";
}
