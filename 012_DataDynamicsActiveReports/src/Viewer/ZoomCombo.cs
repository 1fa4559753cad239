/*
 * Shows and edits a zoom factor as text such as "150 %", offering preset levels and two fit modes.
 * SetText turns a factor into display text without raising selection events and remembers that
 * text in m_sComboText. On Enter, DoReturn parses the typed text into a clamped factor and raises
 * ComboEditReturn, while Escape or text the regex rejects puts the remembered text back. Both
 * paths return focus to the control recorded when the box gained focus.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
	
namespace DataDynamics.ActiveReports.Viewer
{
	[ToolboxItem(false)]
	public class ZoomCombo : ComboBox
	{
		[Category("Events")]
		[Description("Raised when a return Key is entered")]
		internal event ComboEditEventHandler ComboEditReturn;

		private Control m_PrevFocus;
		private bool m_bSuppress = false;
		private string m_sComboText;

		public ZoomCombo() : base()
		{
		}

		internal Control PrevFocus
		{
			get { return m_PrevFocus; } 
		}

		/// <summary>
		/// While SetText holds m_bSuppress, the base call and its SelectedIndexChanged event are
		/// skipped, so changes made in code do not raise it.
		/// </summary>
		override protected void OnSelectedIndexChanged(System.EventArgs e)
		{
			if (!m_bSuppress)
				base.OnSelectedIndexChanged (e);

			m_sComboText = base.SelectedText;
		}

		internal void ReturnZoomVal(float zoomVal)
		{
			if (ComboEditReturn != null)
				ComboEditReturn(this, new ComboEditReturnArgs(zoomVal));
		}

		internal Control GetActiveControl()
		{
			if (this.Focused)
				return this;
			else if (TopLevelControl is ContainerControl)
				return ((ContainerControl)TopLevelControl).ActiveControl;
			else
				return null;
		}

		/// <summary>
		/// Negative values are read as ZoomValues modes, and an unlisted negative mode shows "100
		/// %". Other values are scaled to a rounded percent: 1.5 gives "150 %" and 0.333 gives "33
		/// %", while zero, NaN or positive infinity give "100 %".
		/// </summary>
		public void SetText(float zoomVal)
		{
			String sTemp = this.Text;
			String sText = "";
			if (zoomVal < 0)
			{
				switch((ZoomValues)(int)zoomVal)
				{
					case ZoomValues.PageWidth: sText = Strings.ZoomPageWidth; break;
					case ZoomValues.FullPage: sText = Strings.ZoomFullPage; break;
					default: zoomVal = 1; sText = string.Format("{0} %", zoomVal*100); break;
				}
				if (sText != sTemp)
				{
					m_bSuppress = true;
					this.Text = sText;
					m_bSuppress = false;
				}
				m_sComboText = sText;
			}
			else
			{
				int nZoomVal;
				if (zoomVal > 0 && !float.IsInfinity(zoomVal))
					nZoomVal = (int)Math.Round(zoomVal*100);
				else
					nZoomVal = (int)Math.Round(100d);
				sText = string.Format("{0} %", nZoomVal);
				if (sText != sTemp)
				{
					m_bSuppress = true;
					this.Text = sText;
					m_bSuppress = false;
				}
				m_sComboText = sText;

			}
		}

		internal void m_UpdateZoomValues()
		{
			// Clearing first keeps repeated calls from duplicating the ten entries.
			Items.Clear();
			this.Items.Add(Strings.Zoom10);
			this.Items.Add(Strings.Zoom25);
			this.Items.Add(Strings.Zoom50);
			this.Items.Add(Strings.Zoom75);
			this.Items.Add(Strings.Zoom100);
			this.Items.Add(Strings.Zoom200);
			this.Items.Add(Strings.Zoom400);
			this.Items.Add(Strings.Zoom800);
			this.Items.Add(Strings.ZoomPageWidth);
			this.Items.Add(Strings.ZoomFullPage);
		}

		override protected void OnKeyUp(KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:	

					DoReturn(); 
					break;	

				case Keys.Escape:	
					DoEscape(); 
					break;	
			}
			
		}

		override protected void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);	
			// Kept so that DoReturn and DoEscape can give focus back after the edit ends.
			m_PrevFocus = GetActiveControl();		
		}

		override protected void OnEnabledChanged(System.EventArgs e)   
		{
			if (!this.Enabled)
				this.SelectionLength = 0;
		}

		internal void DoReturn()
		{
			String sText = this.Text;
			// "150 %" becomes "150  ", and float.Parse accepts the trailing spaces with its
			// default number styles.
			sText = sText.Replace('%',' ');
				
			Regex  textRegex = new Regex("^[(0-9)+(~A-Z)]+");  
			if (textRegex != null && textRegex.IsMatch(sText))
			{
				float fVal = 0;

				try 
				{
					// A parse failure shows a message and returns early, leaving the typed text
					// and focus where they are.
					fVal = float.Parse(sText);
				}
				catch( ArgumentNullException  exception)
				{
					MessageBox.Show(this, exception.Message, Strings.ErrorZoomValueInvalid); 
					return;
				}
				catch(FormatException exception )
				{
					MessageBox.Show(this, exception.Message, Strings.ErrorZoomValueInvalid); 
					return;
				}
				catch(OverflowException exception)
				{
					MessageBox.Show(this, exception.Message, Strings.ErrorZoomValueInvalid); 
					return;
				}

				// The typed percent becomes a factor clamped to 0.1..8. For example, "5" gives
				// 0.05, which is raised to 0.1, and "1000" gives 10, which is lowered to 8.
				fVal = fVal / 100;

				if (fVal < .1)
					fVal = (float).1;

				if (fVal > 8)
					fVal = 8;

				ReturnZoomVal(fVal);
			}
			else
				this.Text = m_sComboText;

			if (PrevFocus != null && PrevFocus.IsHandleCreated)
				PrevFocus.Focus();
		}

		internal void DoEscape()
		{
			if (PrevFocus != null && PrevFocus.IsHandleCreated)
				PrevFocus.Focus();
			this.Text = m_sComboText;
		}
	}
}
