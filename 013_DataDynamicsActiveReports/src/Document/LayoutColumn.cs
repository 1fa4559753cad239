using System.Drawing;
using System.Collections;
#if ! DESIGNER
using DataDynamics.ActiveReports.Processor;
using DataDynamics.ActiveReports.Document;
#endif

namespace DataDynamics.ActiveReports.Document
{
	internal class LayoutColumn : ArrayList
	{
		private Column column = null;

		private bool fixedWidth = false;
		private bool autoSize = false;
		private bool widthSet = false;

		private float minWidth = 0.1f;
		private float maxWidth = 0.1f;
		private float actualWidth = 0.0f;
		private RectangleF bounds = RectangleF.Empty;

		public LayoutColumn()
		{
		}

		public void Reset()
		{
			fixedWidth = false;
			autoSize  = false;
			widthSet = false;

			minWidth = 0.1f;						
			maxWidth = 0.1f;
			actualWidth = 0.0f;
			bounds = RectangleF.Empty;
			
			column = null;

			Clear();
		}

		public override string ToString()
		{
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			buffer.AppendFormat("LayoutColumn Min Width: {0}, Max Width: {1}, Actual Width: {2}\n", 
				minWidth, maxWidth, actualWidth);
			return buffer.ToString();
		}

		public RectangleF Bounds
		{
			get
			{
				return bounds;
			}
		}

		public Column Column 
		{
			get
			{
				return column;
			}
		}

		#region group methods
		internal RectangleF Layout
		{
			set
			{
				bounds = value;
			}
		}

		internal float MinWidth
		{			
			get 
			{ 
				return minWidth;
			}
			set 
			{ 
				minWidth = value; 
				widthSet = true;			// set the column width to calculated 
			
			}
		}

		internal float MaxWidth
		{
			get 
			{ 
				return maxWidth;
			}
			set 
			{ 
				maxWidth = value;
				widthSet = true;			// set the column width to calculated 
			}
		}
		
		internal float ActualWidth
		{
			get 
			{ 
				return actualWidth;
			}
			set 
			{
				actualWidth = value;
			}
		}

		public Column ParentColumn  
		{
			set
			{
				column = value;
			}
		}



		internal void AppendItem(object data)
		{
			base.Add(data);
		}

		
		internal new object this [int index] 
		{
			get 
			{
				return base[index];
			}
		}
		#endregion
		
		internal bool WidthSet
		{
			get 
			{
				return widthSet;
			}
		}


		internal bool AutoSize
		{
			get
			{
				return autoSize;
			}
			set
			{
				autoSize = value;
			}
		}

		internal bool FixedWidth
		{
			get
			{
				return fixedWidth;	
			}
			set
			{
				fixedWidth = value;
			}
		}
	}
}
