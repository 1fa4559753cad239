/*
 * Public fields group an item list with a graphics device, a spacing value and an index; the
 * constructor creates the empty list.
 */
using System;
using System.Collections;
using DataDynamics.ActiveReports.Chart.Graphics;

namespace Buffers
{
	#region RenderBuffer class
	internal class RenderBuffer : IDisposable
	{
		public ArrayList Items = null;
		public GraphicsDevice Source = null;
		public float Spacing = 0;
		public int Index = 0;
		#region Ctor
		public RenderBuffer()	
		{		
			Items = new ArrayList();
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			Items.Clear();
			// Items is null from here on, so code using the buffer after Dispose gets a null list.
			Items = null;
		}
		#endregion IDisposable
	}
	#endregion
}
