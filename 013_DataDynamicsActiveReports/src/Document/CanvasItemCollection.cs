using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using DataDynamics.ActiveReports.Internal;

namespace DataDynamics.ActiveReports.Document
{
	internal class CanvasItemCollection : CollectionBase, IDisposable
	{
		private bool disposed;
		private Page page;

		internal CanvasItemCollection()
		{
		}

		#region impl
		[EditorBrowsable( EditorBrowsableState.Never )]
		public Page Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// With disposing false nothing runs and the flag stays unset, so a later Dispose() still
		/// disposes every item and clears the list.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if ( disposed )
				return;
			if ( disposing )
			{
				int num = List.Count;
				for ( int index = 0; index < num; index++ )
				{
					CanvasItem item = List[index] as CanvasItem;
					item.Dispose();
				}

				Clear();
				disposed = true;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public int Add( CanvasItem item )
		{
			return List.Add( item );
		}

		protected override void OnValidate( object value )
		{
			base.OnValidate( value );
			CanvasItem item = value as CanvasItem;

			if ( item.Page != null && item.Page.IsEval )
			{
				if ( item.Page.EvaluationMessage != null )
				{
					if ( page != null && !page.IsEval )
					{
						string evalmessage = string.Empty;
						foreach( string word in item.Page.EvaluationMessage )
							evalmessage += word;
						
						// The text box sits one unit above the page bottom, clamped to zero, with
						// a one-unit margin on each side. For example, width 8.5 and height 11
						// give a box at (1, 10) that is 7.5 wide and 0.5 high.
						float th = page.Height - 1;
						if(th <= 0f) th = 0f;
						float h = 0.5f;
						float w = (page.Width-2);
						if(w <= 0f) w = page.Width;						
						TextPainter st = new TextPainter();
						st.Text = evalmessage; 			
						Font font = new Font("Arial",9);
						st.appendText(0, st.Text.Length, font, System.Drawing.Color.Red);
						st.align = TextAlignment.Left;
						st.wordWrap = true;
						st.angle = 0;
						st.measureOnly = true;

						RectangleF layout = new RectangleF( 1f, th, w, h );
						// This graphics object is used only to measure line wrapping; if it is
						// null, measuring is skipped and GetLines may return null.
						Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero);
						if ( graphics != null )
						{							
							st.Measure( new RenderSurface(graphics), layout.Width );
							graphics.Dispose();
						}
						string[] lines = st.GetLines();
						if ( lines == null )
							lines = new string[0];
						float num1 = layout.Top;
						float num2 = layout.Left;

						// Taller text moves the box up by its own height, so a height of 0.8 with
						// top 10 gives top 9.2, never below zero.
						if(st.textSize.Height > h)
						{
							h = st.textSize.Height;
							num1 = num1-h;
							if(num1 <= 0f) num1 = 0f;
						}
						if((page.Width-2) == 0f)	num2 = 0f;
						
						page.Copyright(lines, num2, num1, layout.Width, h);

						if (font != null)
							font.Dispose();
						font = null;
						page.ResetState();
					}
				}   
			}
			// This runs for every validated item, even when the branch above was skipped.
			item.Page = page;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void AddRange( CanvasItemCollection items )
		{
			// Each item still goes through OnValidate, so it is moved onto this collection's page.
			if ( items == null )
				return;
			int num = items.Count;
			for ( int index = 0; index < num; index++ )
			{
				CanvasItem item = items[index];
				List.Add( item );
			}
		}

		public int IndexOf( CanvasItem item )
		{
			return List.IndexOf( item );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void Insert( int index, CanvasItem item )
		{
			// OnValidate assigns the same page again during List.Insert.
			item.Page = page;
			List.Insert( index, item );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[IndexerName( "Item" )]
		public CanvasItem this [ int index ]
		{
			get
			{
				return List[index] as CanvasItem;
			}
		}
		#endregion
	}
}
