/*
 * Holds the settings shared by every barcode and passes rendering to engine. Setters of settings
 * that shape the symbol set isDirty, while ForeColor, BackColor and MessageString do not. Size and
 * both CreateMetafile overloads call BuildEngine before they read size or engine. Each derived
 * class supplies OnCreateBarCode, which builds its encoder from its own options, and those options
 * mark the barcode dirty through INotify.ChangeValue.
 */
using System.Drawing;

namespace GrapeCity.DD.BarCode.Codes
{
	public abstract partial class ImplementIBarCode : IBarCode, INotify
	{
		private string value = "";
		/// <summary>
		/// A size written through the setter goes to requestedSize; the getter returns size, which
		/// it reads only after BuildEngine has run.
		/// </summary>
		private SizeF size = SizeF.Empty;
		private SizeF requestedSize = SizeF.Empty;
		private int rotate = 0;
		private Color foreColor = Color.Black;
		private Color backColor = Color.White;
		private bool checkDigit = true;
		private bool showMessage = true;
		private string messageString = string.Empty;
		private Font messageFont = null;
		internal bool isDirty = false;
		internal IBarCodeOptions options = null;
		internal BarCodeBase engine = null;

		protected ImplementIBarCode()
		{
		}

		protected abstract object OnCreateBarCode();

		public string Value
		{
			get
			{
				return value;
			}
			set
			{
				isDirty = true;
				this.value = value;
			}
		}

		public SizeF Size
		{
			get
			{
				BuildEngine();
				return size;
			}
			set
			{
				isDirty = true;
				requestedSize = value;
			}
		}

		public int Rotate
		{
			get
			{
				return rotate;
			}
			set
			{
				isDirty = true;
				rotate = value;
			}
		}

		public Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				foreColor = value;
			}
		}

		public Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
			}
		}

		public bool CheckDigit
		{
			get
			{
				return checkDigit;
			}
			set
			{
				isDirty = true;
				checkDigit = value;
			}
		}

		public bool ShowMessage
		{
			get
			{
				return showMessage;
			}
			set
			{
				isDirty = true;
				showMessage = value;
			}
		}

		public string MessageString
		{
			get
			{
				return messageString;
			}
			set
			{
				messageString = value;
			}
		}

		public Font MessageFont
		{
			get
			{
				return messageFont;
			}
			set
			{
				isDirty = true;
				messageFont = value;
			}
		}

		public IBarCodeOptions Options
		{
			get
			{
				return options;
			}
		}

		public Image CreateMetafile()
		{
			BuildEngine();
			return engine.CreateMetafile(false);
		}

		public Image CreateMetafile(int dpix, int dpiy)
		{
			BuildEngine();
			return engine.CreateMetafileWithDpi(dpix, dpiy);
		}

		/// <summary>
		/// Reached through NotifyingObject.NotifyChange when an options object changes; propName
		/// and sender are not used.
		/// </summary>
		void INotify.ChangeValue(string propName, object sender)
		{
			isDirty = true;
		}
	}
}
