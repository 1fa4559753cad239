namespace DataDynamics.ActiveReports.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using DataDynamics.ActiveReports.Design.Internal;
	using DataDynamics.ActiveReports.InternalC;

	/// <summary>
	/// The design objects that stand for a section's controls on its surface (BindReport makes
	/// one per control). Their bounds are the control's, and moving or sizing one sets the
	/// control's properties.
	/// </summary>
	internal partial class ReportDesignSite
	{
		private static void SetControlProperty(ARControl control, string name, object value)
		{
			TypeDescriptor.GetProperties(control)[name].SetValue(control, value);
		}

		/// <summary>
		/// A control tells of its own Location, Size, end point and text changes
		/// (OnPropertyChanged); they go on to the report's change notifier, which keeps the
		/// surface and the undo list in step whatever made the change.
		/// </summary>
		private static void Watch(ARControl control)
		{
			control.OnPropertyChanged -= new ElementHandler(OnControlPropertyChanged);
			control.OnPropertyChanged += new ElementHandler(OnControlPropertyChanged);
		}

		private static void OnControlPropertyChanged(object sender, PropertyChangedArgs e)
		{
			IARComponentChangeService changes = (IARComponentChangeService)((IServiceProvider)sender).GetService(typeof(IARComponentChangeService));
			if (changes != null)
				changes.OnComponentChanged(sender, TypeDescriptor.GetProperties(sender)[e.PropertyName], e.OldValue, e.NewValue);
		}

		/// <summary>
		/// A control drawn by itself inside its bounds.
		/// </summary>
		internal class ControlWrapper : RectangleDesignObject, IControlHolder, IDesignObject
		{
			private ARControl control;

			public ControlWrapper(ARControl control)
			{
				ControlRef = control;
			}

			public ARControl ControlRef
			{
				get { return control; }
				set
				{
					control = value;
					bounds = value.GetBounds();
					Watch(value);
				}
			}

			public override void Move(float deltax, float deltay)
			{
				base.Move(deltax, deltay);
				UpdateControl();
			}

			public override void SetBounds(RectangleF rect)
			{
				base.SetBounds(rect);
				UpdateControl();
			}

			protected virtual void UpdateControl()
			{
				SetControlProperty(control, "Location", bounds.Location);
				SetControlProperty(control, "Size", bounds.Size);
			}

			void IDesignObject.PaintContent(GraphicsCache cache, Point offsetP)
			{
				control.Draw((IARControlSite)surface, cache, new PointF(surface.ToDesignX(offsetP.X), surface.ToDesignY(offsetP.Y)));
			}
		}

		/// <summary>
		/// A page break: only its top can change, and it shows as a dotted line across its width.
		/// </summary>
		internal class PageBreakWrapper : ControlWrapper, IDesignObject
		{
			public PageBreakWrapper(ARControl control) : base(control)
			{
			}

			protected override void UpdateControl()
			{
				bounds = new RectangleF(0, bounds.Y, ControlRef.Width, ControlRef.Height);
				SetControlProperty(ControlRef, "Location", bounds.Location);
			}

			void IDesignObject.PaintContent(GraphicsCache cache, Point offsetP)
			{
				Rectangle r = surface.ToDevice(bounds);
				r.Offset(offsetP);
				using (Pen pen = new Pen(Color.Gray))
				{
					pen.DashStyle = DashStyle.Dot;
					cache.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
				}
			}
		}

		/// <summary>
		/// A line, whose end points are the Line's.
		/// </summary>
		internal class LineWrapper : LineDesignObject, IControlHolder, IDesignObject
		{
			private Line line;

			public LineWrapper(ARControl control)
			{
				ControlRef = control;
			}

			public ARControl ControlRef
			{
				get { return line; }
				set
				{
					line = (Line)value;
					Watch(value);
					X1 = line.X1;
					Y1 = line.Y1;
					X2 = line.X2;
					Y2 = line.Y2;
				}
			}

			public override void Move(float deltax, float deltay)
			{
				base.Move(deltax, deltay);
				UpdateLine();
			}

			public override void SetBounds(RectangleF rect)
			{
				base.SetBounds(rect);
				UpdateLine();
			}

			private void UpdateLine()
			{
				SetControlProperty(line, "X1", X1);
				SetControlProperty(line, "Y1", Y1);
				SetControlProperty(line, "X2", X2);
				SetControlProperty(line, "Y2", Y2);
			}

			void IDesignObject.PaintContent(GraphicsCache cache, Point offsetP)
			{
				line.Draw((IARControlSite)surface, cache, new PointF(surface.ToDesignX(offsetP.X), surface.ToDesignY(offsetP.Y)));
			}
		}
	}
}
