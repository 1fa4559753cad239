/*
 * Holds designer-wide settings as static state: screen DPI, grid on/off, grid divisions, snapping,
 * ruler units, prompting and preview page count, plus resource managers and cursors created on
 * first use. LoadSettings must run first: it takes the DPI from a control's Graphics and reads the
 * saved settings through RegistrySettings. Each setting's setter writes back to the registry and
 * raises PropertyChanged only when the value changes. Conversion helpers turn pixels into inches
 * and back with the stored DPI, and SnapPoint moves a pixel point to the nearest grid line in
 * inches or centimetres.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Resources;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Design;

namespace Resources
{
	/// <summary>
	/// General Report Designer Settings class.
	/// </summary>
	internal class DesignerSettings
	{
		public const int Zero=0;
		/// <summary>
		/// The pixel and inch conversions below depend on these values, which LoadSettings sets.
		/// </summary>
		public static float DpiX=0 ;
		public static float DpiY=0 ;
		private static ResourceManager stringResources;
		private static ResourceManager descriptionResources;
		private static ResourceManager cursorResources;
		private static bool promptUser=true;
		private static bool drawGrid=true;
		/// <summary>
		/// Grid divisions per inch (US) or per centimetre (Metric), not a pixel spacing;
		/// LoadSettings defaults both to 16.
		/// </summary>
		private static int gridX=0;
		private static int gridY=0;
		private static bool snapToGrid=true;
		private static MeasurementUnits rulerUnits=MeasurementUnits.US;
		private static int previewPages=10;
		private static string statusText;
		private static Cursor sectionSelectionCursor=null;
		private static Cursor sectionSelectionHorizontalCursor=null;
		private static Cursor sizeSectionCursor=null;
		internal static readonly float CentimetersPerInch=2.54f;
		/// <summary>
		/// Raised with a null sender and the setting's name by each setter that changes its value.
		/// </summary>
		internal static event System.ComponentModel.PropertyChangedEventHandler PropertyChanged; 
		
		/// <summary>
		/// Takes the DPI from a temporary Graphics of the given control and fixes the registry
		/// location; only the first Initialize call takes effect.
		/// </summary>
		internal static void LoadSettings(System.Windows.Forms.Control control) 
		{
			//get current dpi
			Graphics g=control.CreateGraphics();
			DpiX=g.DpiX;
			DpiY=g.DpiY;
			g.Dispose();
		
			//read registry settings
			RegistryStorage.RegistrySettings.Initialize("Data Dynamics","ActiveReports for .NET 3.0");
			drawGrid=RegistryStorage.RegistrySettings.GetBool("DrawGrid",true);
			gridX=RegistryStorage.RegistrySettings.GetInt("GridX",16);
			gridY=RegistryStorage.RegistrySettings.GetInt("GridY",16);
			snapToGrid=RegistryStorage.RegistrySettings.GetBool("SnapGrid",true);
			// Stored as an int and cast back to the enum, so any integer in the registry is
			// accepted.
			rulerUnits=(DataDynamics.ActiveReports.Design.MeasurementUnits)RegistryStorage.RegistrySettings.GetInt("RulerUnits",(int)MeasurementUnits.US);
			promptUser=RegistryStorage.RegistrySettings.GetBool("PromptUser",true);
			previewPages=RegistryStorage.RegistrySettings.GetInt("PreviewPages",10);
		}

		private static void OnPropertyChanged(string name) 
		{
			if(PropertyChanged!=null)
				PropertyChanged(null,new System.ComponentModel.PropertyChangedEventArgs(name));
		}

		//convert from pixels to inches
		internal static float ToInchesX(float x) 
		{
			// Example at 96 DPI: 48 pixels gives 0.5 inch.
			return x / DpiX;
		}

		//convert from pixels to inches
		internal static float ToInchesY(float y)
		{
			return y / DesignerSettings.DpiY;
		}

		//converts from inches to pixels
		internal static PointF PointToPixels(PointF pt)
		{
			// Example at 96 DPI: (0.5, 1) inch becomes (48, 96) pixels.
			pt.X=pt.X * DpiX;
			pt.Y=pt.Y * DpiY;
			return pt;
		}

		//converts from inches to pixels
		internal static SizeF SizeToPixels(SizeF size)
		{
			size.Width=size.Width * DpiX;
			size.Height=size.Height * DpiY;
			return size;
		}

		//converts from pixels to inches
		internal static PointF PointToInches(PointF pt)
		{
			pt.X/=DesignerSettings.DpiX;
			pt.Y/=DesignerSettings.DpiY;
			return pt;
		}

		//converts from pixels to inches
		internal static SizeF SizeToInches(SizeF size)
		{
			size.Width/=DesignerSettings.DpiX;
			size.Height/=DesignerSettings.DpiY;
			return size;
		}

		/// <summary>
		/// X and Width scale by DpiX, Y and Height by DpiY.
		/// </summary>
		internal static RectangleF RectangleToPixels(RectangleF bounds) 
		{
			bounds.X=bounds.X * DpiX;
			bounds.Y=bounds.Y * DpiY;
			bounds.Width=bounds.Width * DpiX;
			bounds.Height=bounds.Height * DpiY;
			return bounds;
		}

		internal static RectangleF RectangleToInches(RectangleF bounds) 
		{
			bounds.X/=DesignerSettings.DpiX;
			bounds.Y/=DesignerSettings.DpiY;
			bounds.Width/=DesignerSettings.DpiX;
			bounds.Height/=DesignerSettings.DpiY;
			return bounds;
		}

		internal static ResourceManager StringResources
		{
			get 
			{
				// Created on first use from the executing assembly's Strings resources and reused
				// after that; the two managers below follow the same pattern.
				if (stringResources ==null)
				{
					stringResources = new ResourceManager("DataDynamics.ActiveReports.Design.Resources.Strings", Assembly.GetExecutingAssembly());
				}
				return stringResources;
			}
		}

		internal static ResourceManager DescriptionResources
		{
			get 
			{
				if (descriptionResources ==null)
				{
					descriptionResources = new ResourceManager("DataDynamics.ActiveReports.Design.Resources.Descriptions", Assembly.GetExecutingAssembly());
				}
				return descriptionResources;
			}
		}

		internal static ResourceManager CursorResources
		{
			get 
			{
				if (cursorResources ==null)
				{
					cursorResources = new ResourceManager("DataDynamics.ActiveReports.Design.Resources.Cursors", Assembly.GetExecutingAssembly());
				}
				return cursorResources;
			}
		}

		internal static string GetString(string resourceName, string defaultValue)
		{
			// Locks on the shared ResourceManager; a missing or empty entry yields defaultValue.
			lock(StringResources)
			{
				string res=StringResources.GetString(resourceName);
				if (res==null || res.Length==0)
					res=defaultValue;	
				return res;
			}
		}

		internal static Cursor SectionSelectionCursor
		{
			get
			{
				if(sectionSelectionCursor==null)
				{
					// Loaded from an embedded .cur stream on first access and cached for later
					// calls, as are the two cursors below.
					Stream cs=Assembly.GetExecutingAssembly().GetManifestResourceStream("DataDynamics.ActiveReports.Design.Resources.SectionSelectionV.cur");
					sectionSelectionCursor=new Cursor(cs);
				}
				return sectionSelectionCursor;
			}
		}

		internal static Cursor SectionSelectionHorizontalCursor
		{
			get
			{
				if(sectionSelectionHorizontalCursor==null)
				{
					Stream cs=Assembly.GetExecutingAssembly().GetManifestResourceStream("DataDynamics.ActiveReports.Design.Resources.SectionSelectionH.cur");
					sectionSelectionHorizontalCursor=new Cursor(cs);
					
				}
				return sectionSelectionHorizontalCursor;
			}
		}

		internal static Cursor SizeSectionCursor
		{
			get
			{
				if(sizeSectionCursor==null)
				{
					Stream cs=Assembly.GetExecutingAssembly().GetManifestResourceStream("DataDynamics.ActiveReports.Design.Resources.SizeSection.cur");
					sizeSectionCursor=new Cursor(cs);
				}
				return sizeSectionCursor;
			}
		}
		
		internal static bool DrawGrid
		{
			get
			{
				return drawGrid;
			}
			set
			{
				// Writing and notifying only on a real change keeps repeated assignments from
				// touching the registry.
				if(drawGrid!=value)
				{
					drawGrid=value;
					RegistryStorage.RegistrySettings.SetBool("DrawGrid",drawGrid); 
					OnPropertyChanged("DrawGrid");		
				}
			}
		}
		internal static int PreviewPages
		{
			get
			{
				return previewPages;
			}
			set
			{
				if(previewPages!=value)
				{
					previewPages=value;
					RegistryStorage.RegistrySettings.SetInt("PreviewPages",previewPages); 
					// The event is raised with the name "previewPages", starting in lower case.
					OnPropertyChanged("previewPages");		
				}
			}
		}

		internal static int GridX
		{
			get 
			{
				return gridX;
			}
			set
			{
				if (gridX!=value)
				{
					gridX=value;
					RegistryStorage.RegistrySettings.SetInt("GridX",gridX);
					OnPropertyChanged("GridX");
				}
			}
		}
		internal static int GridY
		{
			get 
			{
				return gridY;
			}
			set
			{
				if (gridY!=value)
				{
					gridY=value;
					RegistryStorage.RegistrySettings.SetInt("GridY",gridY);
					OnPropertyChanged("GridY");
				}
			}
		}

		internal static float GridSpacingX
		{
			get
			{
				// Returns the pixels between grid lines: DPI divided by divisions per inch, with
				// DPI first divided by 2.54 for Metric. Example at 96 DPI with GridX 16: US gives
				// 6 pixels, Metric about 2.36.
				switch(rulerUnits)
				{
					case (MeasurementUnits.Metric):
						return (DpiX / CentimetersPerInch) / (float)GridX;
					default:
						return DpiX / (float)GridX;
				}
			}
		}

		internal static float GridSpacingY
		{
			get
			{
				switch(rulerUnits)
				{
					case(MeasurementUnits.Metric):
						return (DpiY / CentimetersPerInch) / (float)GridY;
					default:
						return DpiY / (float)GridY;
				}
			}
		}

		internal static bool SnapToGrid
		{
			get
			{
				return snapToGrid;
			}
			set
			{
				if(snapToGrid!=value)
				{
					snapToGrid=value;
					// Stored under SnapGrid, the same name that LoadSettings reads.
					RegistryStorage.RegistrySettings.SetBool("SnapGrid",snapToGrid); 
					OnPropertyChanged("SnapGrid");
				}
			}
		}

		internal static DataDynamics.ActiveReports.Design.MeasurementUnits RulerUnits
		{
			get
			{
				return rulerUnits;
			}
			set
			{
				if(rulerUnits!=value)
				{
					rulerUnits=value;
					RegistryStorage.RegistrySettings.SetInt("RulerUnits",(int)rulerUnits);
					OnPropertyChanged("RulerUnits");
				}
			}
		}

		internal static bool PromptUser
		{
			get
			{
				return promptUser;
			}
			set
			{
				if(promptUser!=value)
				{				
					promptUser=value;
					RegistryStorage.RegistrySettings.SetBool("PromptUser",promptUser);
					OnPropertyChanged("PromptUser");
				}
			}
		}

		/// <summary>
		/// Kept in memory only: it is not saved to the registry and raises no event.
		/// </summary>
		internal static string StatusText
		{
			get {return statusText;}
			set {statusText=value;}
		}

		/// <summary>
		/// Takes the low 16 bits as a signed short; shifting left and then right by 16 keeps that
		/// sign. Example: 0x0001FFFF gives -1.
		/// </summary>
		public static int LowWord(int n)
		{	
			int i = (int)((short) (n & 0xFFFF));
			i <<= 0x10;
			return (i >> 0x10);
		}

		/// <summary>
		/// Does the same for the upper 16 bits. Example: 0x80000005 gives -32768.
		/// </summary>
		public static int HighWord(int n)
		{
			int i = (int)((short) ((n >> 0x10) & 0xFFFF));
			i <<= 0x10;
			return (i >> 0x10);
		}

		/// <summary>
		/// Splits at the first culture list separator. The second part may end in cm, pt, in,
		/// inches or a double quote, and that unit then applies to both numbers. Example in en-US:
		/// "2.54, 5.08cm" gives x 1 and y 2.
		/// </summary>
		internal static bool TryParseMeasurementPair(string str,out float x,out float y, System.Globalization.CultureInfo culture)
		{
			x=0; 
			y=0;
			if (culture==null)
				culture=System.Globalization.CultureInfo.CurrentCulture;
			int sepIndex=str.IndexOf(culture.TextInfo.ListSeparator);
			// Without a separator the method returns false with both outputs 0.
			if(sepIndex==-1)
				return false;
			string strX=str.Substring(0, sepIndex);
			string strY=str.Substring(sepIndex+1);

			try 
			{
				x=float.Parse(strX, culture);
				strY=strY.Trim();
				if (strY.EndsWith("cm")) 
				{
					strY=strY.Substring(0, strY.Length-2);
					// In the suffix branches, y is parsed with the culture argument, as x is.
					y=float.Parse(strY, culture);
					y/=CentimetersPerInch; // cm->inch
					x/=CentimetersPerInch; // cm->inch
				}
				else if (strY.EndsWith("pt")) 
				{
					strY=strY.Substring(0, strY.Length-2);
					y=float.Parse(strY, culture);
					// 72 points per inch.
					y/=72.0f; // points->inch
					x/=72.0f; // points->inch
				}
				else if (strY.EndsWith("in"))
				{  // inch->inch
					strY=strY.Substring(0, strY.Length-2);
					y=float.Parse(strY, culture);
				}
				else if (strY.EndsWith("inches"))
				{  // inch->inch
					strY=strY.Substring(0, strY.Length-6);
					y=float.Parse(strY, culture);
				}
				else if (strY.EndsWith("\"")) 
				{  // inch->inch
					strY=strY.Substring(0, strY.Length-1);
					y=float.Parse(strY, culture);
				}
				else
				{
					y=float.Parse(strY, culture);
				}
			}
			catch (Exception) 
			{
				// Any parse failure returns false; x may already hold its parsed value at that
				// point.
				return false;
			}
			return true;
		}

		internal static bool TryParseMeasurement(string str,out float x,out float y)
		{
			// Parses with the current culture.
			return TryParseMeasurementPair(str,out x,out y, null);
		}

		public static void SnapPoint(ref Point p)
		{
			// Leaves the point unchanged when snapping is off.
			if(SnapToGrid==false)
				return;

			// Works in inches, or in centimetres in the Metric case, so each grid step is 1/GridX
			// of a unit.
			PointF pt=p;
			pt.X=pt.X / DpiX;
			pt.Y=pt.Y / DpiY;
			switch(rulerUnits)
			{
				case(MeasurementUnits.Metric):
					int gridw=(int)(float)GridX;
					int gridh=(int)(float)GridY;

					//horizontal
					float signX= 1.0f / gridw;
					// Keeps the whole units and rounds the fraction to the nearest step. With 16
					// divisions, 1.53 cm gives floor 1 and (0.53+0.03125)/0.0625 = 8.98, which
					// floors to 8, so the result is 1.5 cm.
					int shiftX=(int)Math.Floor((pt.X*CentimetersPerInch-Math.Floor(pt.X*CentimetersPerInch) + signX/2) / signX);
 
					pt.X=(float)Math.Floor(pt.X*CentimetersPerInch)+shiftX*signX;
 
					//vertical
					float signY = 1.0f / gridh;
					// The int cast truncates toward zero, which equals the floor here because the
					// fraction plus half a step is never negative.
					shiftX=(int)((pt.Y*CentimetersPerInch - Math.Floor(pt.Y*CentimetersPerInch) + signY/2) / signY); 
 
					pt.Y=(float)Math.Floor(pt.Y*CentimetersPerInch)+shiftX*signY;
 
					// Converts back to inches before scaling to pixels.
					pt.X/=CentimetersPerInch;
					pt.Y/=CentimetersPerInch;
					break;

				case(MeasurementUnits.US):
					// Example at 96 DPI with 16 divisions: pixel x 50 is 0.5208 inch,
					// (0.5208+0.03125)/0.0625 = 8.83 floors to 8, giving 0.5 inch, which is 48
					// pixels.
					float signX2= 1.0f / GridX; 
					int shiftX2=(int)Math.Floor((pt.X-Math.Floor(pt.X)+ signX2/2) / signX2);
					pt.X=(float)Math.Floor(pt.X)+shiftX2*signX2;

					float signY2= 1.0f / GridY;
					shiftX2=(int)((pt.Y-Math.Floor(pt.Y)+ signY2/2) / signY2);
					pt.Y=(float)Math.Floor(pt.Y)+shiftX2*signY2 ;
					break;
			}
			pt.X=pt.X * DpiX;
			pt.Y=pt.Y * DpiX;
			// Point.Round rounds each coordinate to the nearest whole pixel.
			p=Point.Round(pt);
		}

	}
}
