/*
 * A RichTextBox subclass for the designer that keeps its own ZoomFactor value, owns a component
 * container from creation until disposal, and declares native paint, device-context save/restore
 * and world-transform entry points with the structures they marshal. Every window message is
 * handed unchanged to the base control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Design
{
	internal class DDRichTextBox : System.Windows.Forms.RichTextBox
	{
		#region constructors

		public DDRichTextBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region properties

		/// <summary>
		/// Reads and writes only the private _scaleWidth field, which starts at 1.0.
		/// </summary>
		public float ZoomFactor
		{
			get
			{
				return _scaleWidth;
			}
			set
			{
				_scaleWidth = value;
			}
		}


		#endregion

		#region methods

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is released only on an explicit Dispose; on the finalizer path
			// disposing is false and managed members are left alone.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Passes each message to RichTextBox without changing it or acting on it afterwards.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
		}


		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Backing value for ZoomFactor; 1.0 means no scaling.
		/// </summary>
		private float _scaleWidth=1.0f;

		/// <summary>
		/// Created in InitializeComponent and released in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;

		[DllImport("User32.dll", CharSet=CharSet.Auto, SetLastError=true),System.Security.SuppressUnmanagedCodeSecurity]
		private static extern IntPtr BeginPaint(IntPtr handle, ref PaintStruct lpPaint);

		[DllImport("User32.dll", CharSet=CharSet.Auto, SetLastError=true),System.Security.SuppressUnmanagedCodeSecurity]
		private static extern bool EndPaint(IntPtr hDC, ref PaintStruct lpPaint);

		[DllImport("Gdi32.dll", CharSet=CharSet.Auto, SetLastError=true),System.Security.SuppressUnmanagedCodeSecurity]
		private static extern int SaveDC(IntPtr hDC);

		[DllImport("Gdi32.dll", CharSet=CharSet.Auto, SetLastError=true),System.Security.SuppressUnmanagedCodeSecurity]
		private static extern bool RestoreDC(IntPtr hDC, int nSaveDC);

		[DllImport("Gdi32.dll", CharSet=CharSet.Auto, SetLastError=true),System.Security.SuppressUnmanagedCodeSecurity]
		private static extern bool ModifyWorldTransform(IntPtr hDC, ref TransformMatrix xForm, int iMode);

		/// <summary>
		/// Sequential layout matching the block that BeginPaint fills and EndPaint takes back.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct PaintStruct
		{
			public IntPtr Hdc;
			public bool Erase;
			public RectL PaintRect;
			public bool Restore;
			public bool IncUpdate;
			/// <summary>
			/// Fixed inline array, so the marshaller copies exactly 22 bytes in place.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=22)]
			public byte[] Reserved;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct RectL
		{
			public long Left;
			public long Top;
			public long Right;
			public long Bottom;
		}

		/// <summary>
		/// Affine matrix handed to ModifyWorldTransform: the four M values are the linear part and
		/// Dx, Dy the translation.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct TransformMatrix
		{
			public float M11;
			public float M12;
			public float M21;
			public float M22;

			public float Dx;
			public float Dy;
		}

		/// <summary>
		/// Modes for ModifyWorldTransform: multiply on the left, multiply on the right, or reset to
		/// the identity.
		/// </summary>
		private const int MWT_LEFTMULTIPLY = 1; 
		private const int MWT_RIGHTMULTIPLY = 2; 
		private const int MWT_IDENTITY = 3; 
		private const int COLOR_3DFACE = 15;
	}
}
