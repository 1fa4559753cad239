/*
 * Reads GDI outline text metrics for a System.Drawing font and exposes them as integer and flag
 * properties. The constructor runs Measure, which selects the font into a screen device context
 * and calls GetOutlineTextMetrics twice: once to learn the buffer size, then to fill an unmanaged
 * buffer that is copied into the metrics struct. A first pass uses the font as given. A second
 * pass repeats this for the same family and style at 1000 pixels and, when it succeeds, replaces
 * the first result. The unmanaged buffer stays allocated until Dispose or the finalizer frees it.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DataDynamics.JaldaFen.PdfEngine
{
	/// <summary>
	/// Implements font description.
	/// </summary>
	internal class OutlineMetrics : IDisposable
	{
		/// <summary>
		/// Bit masks and a character-set value equal to the literals that IsUpright, IsStrikeout,
		/// IsRegular and IsCharSetMatch test.
		/// </summary>
		private const int ItalicFlag = 1;
		private const int StrikeoutFlag = 0x10;
		private const int RegularFlag = 0x40;
		private const int CharSetMatch = 2;

		private GdiNativeMethods.OutlineTextMetrics metrics;
		private bool measured;
		private bool disposed;
		/// <summary>
		/// Holds the last block filled by GetOutlineTextMetrics; IntPtr.Zero means nothing is
		/// allocated.
		/// </summary>
		private IntPtr metricsBuffer = IntPtr.Zero;

		/// <summary>
		/// Reads the outline metrics of a font.
		/// </summary>
		/// <param name="font">The font to measure.</param>
		public OutlineMetrics(System.Drawing.Font font)
		{
			this.disposed = false;
			this.measured = false;
			try
			{
				this.Measure(font);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		~OutlineMetrics()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The disposed flag makes repeated calls do nothing. The same release runs from the
		/// finalizer, since the only resource is unmanaged memory.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed)
			{
				return;
			}
			if (this.metricsBuffer != IntPtr.Zero)
			{
				Marshal.DestroyStructure(this.metricsBuffer, typeof(GdiNativeMethods.OutlineTextMetrics));
				Marshal.FreeCoTaskMem(this.metricsBuffer);
				this.metricsBuffer = IntPtr.Zero;
			}
			this.disposed = true;
		}

		internal GdiNativeMethods.TextMetricsCore TextMetrics
		{
			get
			{
				return this.metrics.TextMetrics;
			}
		}

		public bool IsMeasured
		{
			get
			{
				return this.measured;
			}
		}

		public int Ascent
		{
			get
			{
				return this.metrics.TextMetrics.Ascent;
			}
		}

		public int Descent
		{
			get
			{
				return this.metrics.TextMetrics.Descent;
			}
		}

		public bool IsUpright
		{
			get
			{
				// True when bit 1 of Selection is clear.
				return 0 == (this.metrics.TextMetrics.Selection & 1);
			}
		}

		public bool IsStrikeout
		{
			get
			{
				return 0 != (this.metrics.TextMetrics.Selection & 0x10);
			}
		}

		public bool IsRegular
		{
			get
			{
				return 0 != (this.metrics.TextMetrics.Selection & 0x40);
			}
		}

		public Rectangle FontBox
		{
			get
			{
				// Turns the min/max corners into origin plus size, e.g. XMin -100, XMax 900 gives
				// X -100 and width 1000.
				return new Rectangle(this.metrics.FontBox.XMin, this.metrics.FontBox.YMin, this.metrics.FontBox.XMax - this.metrics.FontBox.XMin, this.metrics.FontBox.YMax - this.metrics.FontBox.YMin);
			}
		}

		public int UnitsPerEm
		{
			get
			{
				return this.metrics.UnitsPerEm;
			}
		}

		public int UnderlinePosition
		{
			get
			{
				return (int)this.metrics.UnderlinePosition;
			}
		}

		public int UnderlineThickness
		{
			get
			{
				return (int)this.metrics.UnderlineThickness;
			}
		}

		public int ItalicAngle
		{
			get
			{
				return this.metrics.ItalicAngle;
			}
		}

		public int StrikeoutThickness
		{
			get
			{
				// The sign is dropped, so a stored -50 reads as 50.
				return Math.Abs(this.metrics.StrikeoutSize);
			}
		}

		public bool IsCharSetMatch
		{
			get
			{
				// True only when CharSet equals 2.
				return 2 == this.metrics.TextMetrics.CharSet;
			}
		}

		public int CapHeight
		{
			get
			{
				return (int)this.metrics.CapHeight;
			}
		}

		public int SubscriptOffsetX
		{
			get
			{
				return this.metrics.SubscriptOffsetX;
			}
		}

		public int SubscriptOffsetY
		{
			get
			{
				return this.metrics.SubscriptOffsetY;
			}
		}

		public int SuperscriptOffsetX
		{
			get
			{
				return this.metrics.SuperscriptOffsetX;
			}
		}

		public int SuperscriptOffsetY
		{
			get
			{
				return (int)this.metrics.SuperscriptOffsetY;
			}
		}

		private void Measure(System.Drawing.Font font)
		{
			// Locking on the type serializes measurement across all instances that share the
			// screen device context.
			lock (typeof(OutlineMetrics))
			{
				IntPtr hFont = font.ToHfont();
				if (IntPtr.Zero == hFont)
				{
					// Returning here leaves measured false and the metrics at their defaults.
					return;
				}
				Font scaledFont = null;
				IntPtr previousObject = IntPtr.Zero;
				Graphics graphics = null;
				IntPtr hdc = IntPtr.Zero;
				try
				{
					graphics = Graphics.FromHwnd(IntPtr.Zero);
					if (graphics != null)
					{
						hdc = graphics.GetHdc();
						if (IntPtr.Zero != hdc)
						{
							// The metrics call reports on whatever font is selected, so the font
							// must be selected first; the previous object is kept so it can be
							// restored.
							previousObject = GdiNativeMethods.SelectObject(hdc, hFont);
							// Frees any earlier buffer before a new one is allocated, so each pass
							// holds at most one block.
							if (this.metricsBuffer != IntPtr.Zero)
							{
								Marshal.DestroyStructure(this.metricsBuffer, typeof(GdiNativeMethods.OutlineTextMetrics));
								Marshal.FreeCoTaskMem(this.metricsBuffer);
								this.metricsBuffer = IntPtr.Zero;
							}
							// A null buffer asks only for the required byte count; zero means no
							// outline metrics, and the struct is left unchanged.
							uint num = GdiNativeMethods.GetOutlineTextMetrics(hdc, 0u, IntPtr.Zero);
							if (num > 0u)
							{
							this.metricsBuffer = Marshal.AllocCoTaskMem((int)num);
							if (this.metricsBuffer != IntPtr.Zero)
							{
								num = GdiNativeMethods.GetOutlineTextMetrics(hdc, num, this.metricsBuffer);
								if (num == 0u)
								{
									Marshal.GetLastWin32Error();
								}
								else
								{
									this.metrics = (GdiNativeMethods.OutlineTextMetrics)Marshal.PtrToStructure(this.metricsBuffer, typeof(GdiNativeMethods.OutlineTextMetrics));
								}
							}
						}
							// Restores the original object before the font handle is deleted.
							GdiNativeMethods.SelectObject(hdc, previousObject);
							GdiNativeMethods.DeleteObject(hFont);
						}
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					// The HDC must be released before the Graphics that issued it is disposed.
					if (IntPtr.Zero != hdc)
					{
						graphics.ReleaseHdc(hdc);
						hdc = IntPtr.Zero;
					}
					if (graphics != null)
					{
						graphics.Dispose();
						graphics = null;
					}
				}
				try
				{
					// Requesting an em size of 1000 pixels makes the metrics read in roughly
					// thousandths of an em, so an ascent of 0.8 em reads as about 800.
					scaledFont = new Font(font.Name, 1000f, font.Style, GraphicsUnit.Pixel);
					hFont = scaledFont.ToHfont();
					if (IntPtr.Zero != hFont)
					{
						try
						{
							graphics = Graphics.FromHwnd(IntPtr.Zero);
							if (graphics != null)
							{
								hdc = graphics.GetHdc();
								if (IntPtr.Zero != hdc)
								{
									previousObject = GdiNativeMethods.SelectObject(hdc, hFont);
									if (this.metricsBuffer != IntPtr.Zero)
									{
										Marshal.DestroyStructure(this.metricsBuffer, typeof(GdiNativeMethods.OutlineTextMetrics));
										Marshal.FreeCoTaskMem(this.metricsBuffer);
										this.metricsBuffer = IntPtr.Zero;
									}
									uint num = GdiNativeMethods.GetOutlineTextMetrics(hdc, 0u, IntPtr.Zero);
									if (num > 0u)
									{
									this.metricsBuffer = Marshal.AllocCoTaskMem((int)num);
									if (this.metricsBuffer != IntPtr.Zero)
									{
										num = GdiNativeMethods.GetOutlineTextMetrics(hdc, num, this.metricsBuffer);
										if (num == 0u)
										{
											Marshal.GetLastWin32Error();
										}
										else
										{
											this.metrics = (GdiNativeMethods.OutlineTextMetrics)Marshal.PtrToStructure(this.metricsBuffer, typeof(GdiNativeMethods.OutlineTextMetrics));
										}
									}
								}
									GdiNativeMethods.SelectObject(hdc, previousObject);
								}
							}
						}
						finally
						{
							// Runs even if an exception occurs, so the scaled font handle is
							// always deleted.
							GdiNativeMethods.DeleteObject(hFont);
						}
					}
				}
				finally
				{
					if (IntPtr.Zero != hdc)
					{
						graphics.ReleaseHdc(hdc);
						hdc = IntPtr.Zero;
					}
					if (graphics != null)
					{
						graphics.Dispose();
						graphics = null;
					}
				}
				try
				{
					scaledFont.Dispose();
				}
				catch (Exception)
				{
				}

				// Set after both passes whether or not the metrics calls returned data.
				measured = true;
			}
		}
	}
}
