using System;
using System.Reflection;

namespace LanveTec.ENFramework
{
    class AssemblyVersion
    {
		public const string AssemblyCopyright = "© Copyright 1998-2018 GalleVan Informatics, Inc.";
		public const string AssemblyCompany = "GalleVan";
		public const string AssemblyProduct = "E-Notebook";
		public const string AssemblyDescription = "E-Notebook 17.1.1.0";
		public const string AssemblyConfiguration = "";
		public const string AssemblyTrademark = "";
		public const string AssemblyCulture = "";
		public const string VersionShort = "17.1";
		public const string Version = "17.1.1.0";	
		/// <summary>
		/// Differs from Version only in its last part, 0052 against 0.
		/// </summary>
		public const string FileVersion = "17.1.1.0052";

    }
}
