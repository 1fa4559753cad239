using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.Interop;
using System.Diagnostics.CodeAnalysis;

namespace DataDynamics.ActiveReports.Design
{
	/// <summary>
	/// rich text design surface
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
#if !TRIAL
	internal class RichTextDesignTarget : IRichEditDesignTarget
	{
		System.Windows.Forms.RichTextBox m_editor;
		RichTextBox m_control = null;
		DesignSurface m_surface = null;
		Rectangle m_controlRect;
		bool m_isOpen = false;
		IntPtr						m_hInst = IntPtr.Zero;

		public RichTextDesignTarget()
		{
		}

		public void Attach(RichTextBox arControl, DesignSurface surface, Rectangle controlRect)
		{
			//must be initialized before calling this method
			m_control = arControl;
			m_surface = surface;
			m_controlRect = controlRect;
		}

		internal ARControl DesignControl
		{
			get
			{
				return m_control;
			}
		}

		public bool IsActive
		{
			get
			{
				return m_isOpen;
			}
		}

		private void control_FontChanged(object sender, EventArgs e)
		{
			if(m_control != null)
			{
				m_editor.SelectionFont = m_control.Font;
			}
		}
		public void Activate()
		{
			if(m_isOpen)
			{
				DesignSurface surface = m_surface;
				RichTextBox control = m_control;
				Deactivate();
				m_surface = surface;
				m_control = control;
			}
			m_surface.etl = true;
			string strDllName = "riched20.dll";
			string path = null;

			//riched20 GUID
			string strKey = "{335FABBA-2D87-47c1-B568-6B53E1E62DEC}";
			string strKeyPath = String.Format(@"CLSID\{0}\InprocServer32", strKey);
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(strKeyPath);
        
			bool returnValue = false;

            try
            {
                #region find riched20.dll
                //check installed path
                string commonDataPath = ProductRegistry.fwu();
                if (commonDataPath != null)
                {
                    commonDataPath += @"\Data Dynamics\ActiveReports for .NET 2.0";
                    path = commonDataPath + Path.DirectorySeparatorChar + strDllName;
                    m_hInst = RichEditNative.LoadLibrary(path);
                }

                //Extract the registered current location path
                if (m_hInst == IntPtr.Zero && key != null)
                {
                    String RegisteredPath = key.GetValue("CodeBase") is String ? (String)key.GetValue("CodeBase") : null;
                    if (RegisteredPath != null && RegisteredPath.StartsWith("file:///"))
                    {
                        RegisteredPath = RegisteredPath.Substring(8);
                    }

                    if (RegisteredPath != null)
                    {
                        path = System.IO.Path.GetDirectoryName(RegisteredPath) + Path.DirectorySeparatorChar + @"riched20.dll";
                        m_hInst = RichEditNative.LoadLibrary(path);
                    }
                }

                //Check Option dialog setting
                if (m_hInst == IntPtr.Zero)
                {
                    strKeyPath = @"SOFTWARE\Data Dynamics\ActiveReports for .NET 2.0";
                    key = Registry.CurrentUser.OpenSubKey(strKeyPath);
                    if (key != null)
                    {
                        String rtfPath = key.GetValue("RtfPath") is String ? (String)key.GetValue("RtfPath") : null;
                        if (rtfPath != null)
                        {
                            // a trailing backslash makes LoadLibrary fail
                            if (rtfPath.EndsWith(@"\"))
                                rtfPath = rtfPath.Substring(0, rtfPath.Length - 1);
                            path = rtfPath + Path.DirectorySeparatorChar + @"riched20.dll";
                            m_hInst = RichEditNative.LoadLibrary(path);
                        }
                    }
                }

                //Load riched20.dll
                if (m_hInst == IntPtr.Zero)
                {
                    m_hInst = RichEditNative.LoadLibrary(strDllName);
                }
                #endregion

                m_editor = new System.Windows.Forms.RichTextBox();
                IntPtr editorHandle = m_editor.Handle;

                returnValue = RichEditNative.FreeLibrary(m_hInst);
                m_hInst = IntPtr.Zero;
            }
            catch (Win32Exception)
            {
                m_editor = new System.Windows.Forms.RichTextBox();
            }
            catch (Exception)
            {
                m_editor = new System.Windows.Forms.RichTextBox();
            }
            finally
            {
                m_hInst = IntPtr.Zero;
            }

			m_editor.BackColor = (m_control.BackColor == Color.Transparent)? Color.White : m_control.BackColor;
			m_editor.SelectionColor = m_control.ForeColor;
			
			Rectangle r = m_controlRect;
			m_editor.Multiline = m_control.Multiline;
			m_editor.MaxLength = m_control.MaxLength;
			m_editor.Location = r.Location;
			m_editor.HideSelection = false;
			m_editor.Size = r.Size;
			m_editor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			m_editor.Rtf = m_control.RTF;
			m_editor.MouseDown += new MouseEventHandler(m_editor_MouseDown);
			m_editor.MouseUp += new MouseEventHandler(m_editor_MouseUp);
			m_editor.SelectionChanged += new EventHandler(m_editor_SelectionChanged);
			m_editor.BulletIndent = (int)(DesignSurface.etg * m_control.BulletIndent);
			m_editor.TextChanged += new EventHandler(m_editor_TextChanged);
            m_editor.Protected += new EventHandler(m_editor_Protected);

			// Make it active on the designer
			m_surface.Controls.Add(m_editor);

			r.Inflate(16,16);
			m_surface.Invalidate(r);

			m_editor.Show();
			m_editor.Focus();
			m_isOpen = true;

            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);

			m_control.DesignTarget = this;
		}

		public void SyncSelectionColor()
		{
			m_editor.SelectionColor = m_control.ForeColor;
		}

        public delegate void ContextMenuHandler(object sender, Point scrP);

		public event ContextMenuHandler OpenContextMenu = null;

		private void m_editor_MouseDown(object sender, MouseEventArgs e)
		{
		}

		private void m_editor_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right && OpenContextMenu!=null)
				this.OpenContextMenu(this, m_editor.PointToScreen(new Point(e.X, e.Y)));
		}

        // enables editing of runtime scripting tags (e.g. [!Name])
        // we need to switch it off explicitly to disable for the entire section as well as the enclosed runtime scripting tags
        private void m_editor_Protected(object sender, EventArgs e)
        {
            m_editor.SelectionProtected = false;
        }

		public event EventHandler SelectionChanged = null;

		public event EventHandler RTFTextChanged=null;

		private void m_editor_SelectionChanged(object sender, EventArgs e)
		{
            m_editor.SelectionProtected = false;
			if(SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		private void m_editor_TextChanged(object sender, EventArgs e)
		{
			if(RTFTextChanged != null)
				RTFTextChanged(this, EventArgs.Empty);
		}

		public void Deactivate()
		{

			//must remove event handler manually
			if(m_control != null)
			{
				bool orgOpen = m_isOpen;
				m_isOpen = false;
				//try remove event anyway
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(m_control);
				props["Font"].RemoveValueChanged(m_control, new EventHandler(control_FontChanged));
				m_isOpen = orgOpen;
			}

			if(!m_isOpen)
				return;

			
			m_surface.etl = false;
			m_control.DesignTarget = null;
			// save the current rtf
			// expect wrapping code to set transform deserialize it
			string orgRTF = m_control.RTF;
			m_control.RTF = m_editor.Rtf;
			try
			{
				m_control.FireRtfChanged(orgRTF);
			}
			catch (Exception)
			{
			}

			// Remove the control
			m_surface.Controls.Remove(m_editor);

			Rectangle r = m_controlRect;
			r.Inflate(16,16);
			m_surface.Invalidate(r);

			// release references
			m_editor = null;
			m_surface = null;
			m_control = null;
			m_isOpen = false;
		}

		public void InsertField(string fieldName)
		{
			if(!m_isOpen || m_editor == null)
				return;

			if(fieldName == null)
				return;

			if(fieldName.Length == 0 || fieldName.Trim().Length == 0)
				return;

			int orgidx = m_editor.SelectionStart;
			m_editor.SelectedText = "[!"+fieldName+"]";
			m_editor.SelectionStart = orgidx;
			m_editor.SelectionLength = fieldName.Length;
		}

		public string GetFontSize()
		{
			int sh = RTFHelper.GetSelFontSize(m_editor.Handle);
			if(sh == -1) return null;

			return ((float)(sh/20f)).ToString();
		}

		public void SetFontSize(string val)
		{
			try
			{
				m_editor.SelectionFont = new Font(GetFontName(), Convert.ToSingle(val));
			}
			catch (Exception)
			{
				// ignore any runtime parsing exception
			}
		}

		public string GetFontName()
		{
			if(m_editor.SelectionFont == null)
			{
				string fn = RTFHelper.GetSelFontName(m_editor.Handle);
				if(fn != null) return fn;
				return "";
			}
			else
			{
				return m_editor.SelectionFont.Name;
			}
		}

		public void SetFontName(string newName)
		{
			try 
			{
				int sh = RTFHelper.GetSelFontSize(m_editor.Handle);
				float sz = (sh == -1) ? m_editor.Font.Size : sh / 20.0f;
				m_editor.SelectionFont = new Font(newName, sz);
			}
			catch (Exception)
			{
			}
		}

        public void ApplyParaBullet()
		{
			RichEditNative.ToggleParaBullet(m_editor);
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
		}

		public void ApplyParaNumbering()
		{
			RichEditNative.ToggleParaNumbering(m_editor);
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
		}

		public void ApplyParaIndent()
		{
			RichEditNative.ToggleParaIndent(m_editor);
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
		}

		public bool IsBulleted
		{
			get
			{
				return m_editor.SelectionBullet;
			}
		}

		public void ToggleBullet()
		{
			bool current = true;
			m_editor.SelectionBullet = m_editor.SelectionBullet ^ current;
		}

		public void IncreaseIndent()
		{
			int currentIndent = m_editor.SelectionIndent;
			currentIndent += 16;
			m_editor.SelectionIndent = currentIndent;
		}

		public void DecreaseIndent()
		{
			int currentIndent = m_editor.SelectionIndent;
			currentIndent -= 16;
			if (currentIndent < 0)
				currentIndent = 0;

			m_editor.SelectionIndent = currentIndent;
		}

		public bool IsBold
		{
			get
			{
				return RTFHelper.GetSelFontBold(m_editor.Handle) != 0;
			}
		}

		public bool IsItalic
		{
			get
			{
                return RTFHelper.GetSelFontItalic(m_editor.Handle) != 0;
			}
		}

		public bool IsUnderlined
		{
			get
			{
                return RTFHelper.GetSelFontUnderline(m_editor.Handle) != 0;
			}
		}

		public int GetAlignment()
		{
			switch(m_editor.SelectionAlignment)
			{
				case HorizontalAlignment.Left: return 0;
				case HorizontalAlignment.Right: return 2;
				case HorizontalAlignment.Center: return 1;
			}
			return -1;
		}

		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Int32@)")]
		public void SetAlignment(int val)
		{
			Int32 value;
			if (!Int32.TryParse(val.ToString(), out value))
				return;
			switch (value)
			{
				case 0:
					m_editor.SelectionAlignment = HorizontalAlignment.Left;
					break;
				case 2:
					m_editor.SelectionAlignment = HorizontalAlignment.Right;
					break;
				case 1:
					m_editor.SelectionAlignment = HorizontalAlignment.Center;
					break;
			}
		}

		public bool CanPaste()
		{
			IDataObject d = Clipboard.GetDataObject();
			if(d == null) return false;
			string[] formats = d.GetFormats();
			if(formats == null) return false;
			for(int i=0; i<formats.Length; i++)
			{
				if(m_editor.CanPaste(DataFormats.GetFormat(formats[i])))
					return true;
			}
			return false;
		}

		public void Paste2()
		{
			m_editor.Paste();
		}

		public void Undo2()
		{
			m_editor.Undo();
		}

		public bool HasSelection()
		{
			return !(this.m_editor.SelectionLength == 0);
		}

		public void Copy2()
		{
			this.m_editor.Copy();
		}

		public void Cut2()
		{
			this.m_editor.Cut();
		}

		public bool HasSelectedText()
		{
			return !(m_editor.SelectionLength == 0);
		}

		public void DeleteSelection()
		{
			this.m_editor.SelectedText = "";
		}






		#region IRichEditDesignTarget Members

		Color IRichEditDesignTarget.BackColor
		{
			get
			{
				return m_editor.BackColor;
			}
			set
			{
				m_editor.BackColor = value;
			}
		}

		Color IRichEditDesignTarget.ForeColor
		{
			get
			{
				return m_editor.SelectionColor;
			}
			set
			{
				m_editor.SelectionColor = value;
			}
		}

		Font IRichEditDesignTarget.SelectionFont
		{
			get
			{
				return m_editor.SelectionFont;
			}
			set
			{
				m_editor.SelectionFont = value;
			}
		}

		string IRichEditDesignTarget.RTF
		{
			get
			{
				return m_editor.Rtf;
			}
			set
			{
				m_editor.Rtf = value;
			}
		}

		string IRichEditDesignTarget.SelectedText
		{
			get
			{
				return m_editor.SelectedText;
			}
			set
			{
				m_editor.SelectedText = value;
			}
		}

		TextAlignment IRichEditDesignTarget.SelectionAlignment
		{
			get
			{
				switch(m_editor.SelectionAlignment)
				{
					case HorizontalAlignment.Right:
						return TextAlignment.Right;
					case HorizontalAlignment.Center:
						return TextAlignment.Center;
					default:
					case HorizontalAlignment.Left:
						return TextAlignment.Left;
				}
			}
			set
			{
				switch(value)
				{
					case TextAlignment.Left:
						m_editor.SelectionAlignment = HorizontalAlignment.Left;
						break;
					case TextAlignment.Center:
						m_editor.SelectionAlignment = HorizontalAlignment.Center;
						break;
					case TextAlignment.Right:
						m_editor.SelectionAlignment = HorizontalAlignment.Right;
						break;
				}
			}
		}

		bool IRichEditDesignTarget.SelectionBullet
		{
			get
			{
				return m_editor.SelectionBullet;
			}
			set
			{
				m_editor.SelectionBullet = value;
			}
		}

		float IRichEditDesignTarget.SelectionCharOffset
		{
			get
			{
				return m_editor.SelectionCharOffset / 72.0f;
			}
			set
			{
				m_editor.SelectionCharOffset = (int)(value * 72);
			}
		}

		float IRichEditDesignTarget.SelectionHangingIndent
		{
			get
			{
				return m_editor.SelectionHangingIndent / 72.0f;
			}
			set
			{
				m_editor.SelectionHangingIndent = (int)(value * 72);
			}
		}

		float IRichEditDesignTarget.SelectionIndent
		{
			get
			{
				return m_editor.SelectionIndent / 72.0f;
			}
			set
			{
				m_editor.SelectionIndent = (int)(value * 72);
			}
		}

		float IRichEditDesignTarget.SelectionRightIndent
		{
			get
			{
				return m_editor.SelectionRightIndent / 72.0f;
			}
			set
			{
				m_editor.SelectionRightIndent = (int)(value * 72);
			}
		}

		int IRichEditDesignTarget.SelectionStart
		{
			get
			{
				return m_editor.SelectionStart;
			}
			set
			{
				
				m_editor.SelectionStart = value;
			}
		}

		int IRichEditDesignTarget.SelectionLength
		{
			get
			{
				return m_editor.SelectionLength;
			}
			set
			{
				m_editor.SelectionLength = value;
			}
		}

		bool IRichEditDesignTarget.SelectionProtected
		{
			get
			{
				return m_editor.SelectionProtected;
			}
			set
			{
				m_editor.SelectionProtected = value;
			}
		}

		string IRichEditDesignTarget.Text
		{
			get
			{
				return m_editor.Text;
			}
			set
			{
				m_editor.Text = value;	
			}
		}

		void IRichEditDesignTarget.Clear()
		{
			this.m_editor.Clear();
		}

		void IRichEditDesignTarget.LoadFile(string file)
		{
			m_editor.LoadFile(file);
		}

		void IRichEditDesignTarget.LoadFile(System.IO.Stream stream)
		{
			m_editor.LoadFile(stream, System.Windows.Forms.RichTextBoxStreamType.RichText);
		}

		#endregion
	}
#endif
}
