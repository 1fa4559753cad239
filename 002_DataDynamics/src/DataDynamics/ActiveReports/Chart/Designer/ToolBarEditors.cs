/*
 * Holds three concrete toolbar editors. FontFamilyEditor lists the installed font families by
 * name, each with value 0. NumericListEditor lists common point sizes, using each number both as
 * text and as value. ColorEditor hosts a ColorPicker, stores the color it reports through its
 * Picked event in SelectedColor, and paints that color as a swatch.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	using Graphics = System.Drawing.Graphics;

	#region FontFamilyEditor

	internal class FontFamilyEditor : ListDropDownEditor
	{
		#region Properties

        public string FontFamilyName
		{
			get { return currentItem.Name; }
            set 
            { 
                // Any name can be shown on the face, even one not in the list; value 0 matches
                // what every list entry carries.
                currentItem.Name = value;
                currentItem.Value = 0; 
            }
		}
		#endregion

		#region Implementation

		// Add installed font families
        protected override void defineItems( OwnerDrawListBox lb )
		{
            // FontFamily.Families returns the font families installed on the system.
            FontFamily[] list = FontFamily.Families;
			foreach( FontFamily family in list )
                AddItem2( lb, family.Name, 0 );
		}
		#endregion
	}

	#endregion

	#region NumericListEditor

	internal partial class NumericListEditor : ListDropDownEditor
	{
		#region Properties

        public int NumericValue
		{
			get { return currentItem.Value; }
			// The face shows the number as text, even a size that is not in the list, e.g. 15
			// shows "15".
			set { currentItem.Name = value.ToString(); currentItem.Value = value; }
		}

		#endregion

		// The usual font sizes, in points
		protected override void defineItems( OwnerDrawListBox lb )
		{
			// Each size becomes a row whose name is its text and whose value is the number itself.
			int[] sizes = { 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
			foreach( int size in sizes )
				AddItem2( lb, size.ToString(), size );
		}
	}

	#endregion

	#region ColorEditor

	internal class ColorEditor : HostedToolBarButton, IItemPainter
	{
		#region Implementations

		protected override Control createHostedControl()
		{
			// Create color picker
		    ColorPicker cp = new ColorPicker();
			// A fixed size is given here rather than one derived from font or item metrics.
			cp.Size = new Size( 208, 228 );
			// Each color the picker reports updates SelectedColor through OnColorChosen.
			cp.Picked += new PickerEventHandler(OnColorChosen);
			return cp;
		}

		void IItemPainter.Draw( System.Drawing.Graphics g, Rectangle bounds, bool enabled, bool pressed, bool hot )
		{
			if( null == Parent  )
				return;
				
			using( Brush bkgnd = new SolidBrush( SelectedColor ) )
				g.FillRectangle( bkgnd, Rectangle.Inflate( bounds, -4, -4) );

			if( enabled )
				return;
					
			// Draw disabled..
			FillHatchedBackground( g, bounds );
		}


		private void OnColorChosen( object sender, ColorChangedEventArgs e )
		{
            SelectedColor = e.Color;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Holds default(Color), which is Color.Empty, until a color is picked or assigned.
		/// </summary>
		public Color SelectedColor;

		#endregion
	}

	#endregion
}
