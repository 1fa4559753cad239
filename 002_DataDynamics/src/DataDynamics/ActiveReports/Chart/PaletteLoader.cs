/*
 * Reads palette colors from embedded string resources on first request and caches one ColorSet per
 * palette. All work runs under a lock on the type, so only one thread at a time builds the shared
 * cache and resource manager.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Resources;
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;

namespace DataDynamics.ActiveReports.Chart
{
	[DoNotObfuscateType]
    internal sealed class PaletteLoader
	{
		#region internal implementation

		private static Hashtable c_hash=new Hashtable();
		private static ResourceManager c_manager=null;

		#endregion
		public static ColorSet LoadPalette(ColorPalette colorPalette)
		{
			lock (typeof(PaletteLoader))
			{
				// None has no colors, so it yields null rather than a set.
				if (colorPalette==ColorPalette.None)
					return null;
				ColorSet sq=c_hash[colorPalette] as ColorSet;
				if (sq==null)
				{
					if (c_manager==null)
					{
						string fullclassName=typeof(PaletteLoader).Namespace;
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        c_manager = new ResourceManager(fullclassName + ".Control.ControlTemplates", assembly);
					}
					// The resource lists colors separated by ';', each as 'r,g,b'; for example
					// '255,0,0;0,128,0' becomes two opaque colors, red then green.
					string strToParse=c_manager.GetString("color-"+colorPalette.ToString(),CultureInfo.CurrentCulture);
					string[] colorStrings=strToParse.Split(';');
					Color[] clrs=new Color[colorStrings.Length];
					for (int i=0; i<colorStrings.Length; ++i)
					{
						string clr=colorStrings[i];
						string[] strValues=clr.Split(',');
						// Components are parsed with the invariant culture and must lie in 0-255,
						// or FromArgb throws.
						Color c=Color.FromArgb(int.Parse(strValues[0],CultureInfo.InvariantCulture),int.Parse(strValues[1],CultureInfo.InvariantCulture),int.Parse(strValues[2],CultureInfo.InvariantCulture));
						clrs[i]=c;
					}	
					sq=new ColorSet(clrs);
					// The set is cached only after the whole string parses, so a failure caches
					// nothing.
					c_hash.Add(colorPalette,sq);
				}
				return sq;
			}
		}
	}
}
