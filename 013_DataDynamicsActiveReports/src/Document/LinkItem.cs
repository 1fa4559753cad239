using System;
using System.Drawing;
using System.ComponentModel;

namespace DataDynamics.ActiveReports.Document
{
	/// <summary>
	/// Base for clickable items
	/// </summary>
	public abstract class LinkItem : CanvasItem
	{
		#region Data members

		/// <summary>
		/// Left position
		/// </summary>
		protected float Left;
		/// <summary>
		/// Top position
		/// </summary>
		protected float Top;
		/// <summary>
		/// Width
		/// </summary>
		protected float Width;
		/// <summary>
		/// Height
		/// </summary>
		protected float Height;
		/// <summary>
		/// URL
		/// </summary>
		protected string LinkTarget = string.Empty;
		/// <summary>
		/// Title
		/// </summary>
		protected string TitleText = string.Empty;
		/// <summary>
		/// Description
		/// </summary>
		protected string DescText = string.Empty;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ctType">Type</param>
		protected LinkItem( CanvasType ctType ) : base( ctType )
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Same values as Bounds in the derived items, exposed internally for hit testing the link
		/// area in inches.
		/// </summary>
		internal RectangleF Rectangle
		{
			get
			{
				RectangleF rect = RectangleF.Empty;

				rect.X = this.Left;
				rect.Y = this.Top;
				rect.Width = this.Width;
				rect.Height = this.Height;

				return rect;
			}
		}

		/// <summary>
		/// Link URL
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Link
		{
			// Read-only from outside; derived constructors and readers are the only writers of
			// LinkTarget.
			get { return this.LinkTarget; }
		}

		/// <summary>
		/// Link Title
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Title
		{
			get { return this.TitleText; }
			set
			{
				this.TitleText = value;
			}
		}

		/// <summary>
		/// Link Description
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string Desc
		{
			get { return this.DescText; }
			set
			{
				this.DescText = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns string representation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Four decimal places keep inch positions readable when comparing items in a dump.
			return string.Format(
				"LinkItem Left: {0:0.0000} Top: {1:0.0000} Width: {2:0.0000} Height: {3:0.0000} Link: {4}",
				this.Left, this.Top, this.Width, this.Height, this.LinkTarget );
		}

		#endregion
	}
}
