using System;
using System.Drawing;
using System.Drawing.Imaging;
using DataDynamics.ActiveReports.Chart.Graphics;
using ChartRendering.Shapes;

namespace ChartCore
{
	/// <summary>
	/// This class display a backdrop.
	/// </summary>
	internal sealed class BackdropElement : DrawableElement, ICloneable
	{
		private BackdropElement() { } // undiscoverable default constructor

		/// <summary>
		/// Store a backdrop graphics object in the CompositeGraph.
		/// </summary>
		/// <param name="backdrop">Backdrop object to store.</param>
		public BackdropElement(Backdrop backdrop)
		{
			Backdrop = backdrop;
		}
		
		/// <summary>
		/// Get or set a reference to backdrop bitmap.
		/// </summary>
		public DataDynamics.ActiveReports.Chart.Graphics.Backdrop Backdrop
		{
			get
			{
				return backdrop;
			}
			set
			{
				backdrop = value;
			}
		}
		private Backdrop backdrop = null;

		public Backdrop OwnedBackdrop { get { return backdrop; } }
		public Backdrop ChartBackdrop { get { return backdrop; } }

		/// <summary>
		/// Prepare backdrop fill.
		/// </summary>
		/// <param name="device"></param>
		public override void Prepare(GraphicsDevice device)
		{
		}

		/// <summary>
		/// Draw about component.
		/// </summary>
		/// <param name="device"></param>
		protected override void draw(GraphicsDevice device)
		{
			// Nothing is drawn without a backdrop, or for a picture style that has no picture.
			if (backdrop == null || backdrop.Style == BackdropStyle.Picture && backdrop.GraphicsPicture == null)
				return;
			// Registers the drawing with the MouseHandler handler only when one is set.
			if (MouseHandler != null)
				device.RegisteredDrawStart();
			device.DrawShape(new RectangleShape((Line)null, backdrop, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height));
			if (MouseHandler != null)
				device.RegisteredDrawEnd(MouseHandler);
		}

		/// <summary>
		///  Set the initial boundary rectangle into the FitToRectangle method of the backdrop
		///  class
		/// </summary>
		/// <param name="device"></param>
		/// <param name="rc"></param>
		public override void SetBoundRect(GraphicsDevice device, RectangleF rc)
		{
			base.SetBoundRect(device, rc);
			// The backdrop is fitted to the rectangle after the base class has stored it in Bounds.
			Backdrop.FitToRectangle(Bounds);
		}

		#region ICloneable Members

		public object Clone()
		{
			// This is a shallow copy, so the clone shares the same Backdrop object.
			return base.MemberwiseClone();
		}
		#endregion
	}
}
