/*
 * Builds a tabbed property sheet for one or more objects at run time. Setting SelectedObjects
 * collects each object's browsable, non-design-only properties into one PropertyGroup per
 * category. It then creates a tab for each non-empty group, with a label and a GenericValueEditor
 * for every property, laid out in columns. Every editor is wired so that a change repaints the
 * preview and reference controls. Both controls are optional; one left null is simply not
 * repainted.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
	internal class PropertiesDialog : Form
	{
		// Filter attributes are cached to avoid allocating them on every call
		static readonly Attribute[] cachedFilter = new Attribute[]{DesignOnlyAttribute.No};

		/// <summary>
		/// Maps each category name to its PropertyGroup and is rebuilt on every SelectedObjects
		/// assignment.
		/// </summary>
		Hashtable tabHash = new Hashtable();
		Control _control1 = null;
		Control _control2 = null;
		private object[] _propertyObjects;

		private TabControl categoriesTab;
		private Button bnOk;

		private System.ComponentModel.Container components = null;

		public PropertiesDialog()
		{
			InitializeComponent();
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{			
            this.categoriesTab = new System.Windows.Forms.TabControl();
            this.bnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
			// 
			// categoriesTab
			// 
            this.categoriesTab.Anchor = (((System.Windows.Forms.AnchorStyles.Top
						| System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right);
            this.categoriesTab.Location = new System.Drawing.Point(0, 0);
            this.categoriesTab.Name = "categoriesTab";
            this.categoriesTab.SelectedIndex = 0;
            this.categoriesTab.Size = new System.Drawing.Size(481, 278);
            this.categoriesTab.TabIndex = 0;
            this.bnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom
						| System.Windows.Forms.AnchorStyles.Right);
            this.bnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bnOk.Location = new System.Drawing.Point(400, 285);
            this.bnOk.Name = "bnOk";
            this.bnOk.TabIndex = 2;
            this.bnOk.Text = "Close";
			// 
			// PropertiesDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(481, 316);
            this.Controls.Add(this.bnOk);
            this.Controls.Add(this.categoriesTab);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertiesDialog";
            this.ShowInTaskbar = false;
            this.Text = "Annotation's Properties";
            this.ResumeLayout(false);
		}
		#endregion

		internal Control PreviewControl
		{
			set{_control1 = value;}
		}

		internal Control ReferenceControl
		{
			set{_control2 = value;}
		}

		public object[] SelectedObjects
		{
			get{return _propertyObjects;}
			set
			{
				// Old tabs and groups are dropped first, so assigning null leaves an empty dialog.
				categoriesTab.TabPages.Clear();
				tabHash.Clear();

				_propertyObjects = value;
				if (_propertyObjects == null) return;

				Type type = _propertyObjects.GetType();
				if (type == null) return ;

				bool isFirstItem = true;
				foreach (object propOb in _propertyObjects)
				{
					// ClearConflicts runs on every existing group before each object's properties
					// are added.
					foreach (PropertyGroup propInfo in tabHash.Values)
						propInfo.ClearConflicts();

					// The filter keeps only properties whose DesignOnly attribute is No;
					// non-browsable properties are skipped below.
					PropertyDescriptorCollection pColl = TypeDescriptor.GetProperties(propOb,cachedFilter);

					foreach (PropertyDescriptor prop in pColl)
					{
                        if (prop.IsBrowsable)
                        {
                            if (tabHash.Contains(prop.Category))
                            {
                                PropertyGroup tabInfo = tabHash[prop.Category] as PropertyGroup;
                                if (tabInfo != null)
                                {
                                    tabInfo.AddProperty(prop);
                                }
                            }
                            else
                            {
                                // Each group receives the whole selection, not only the current
                                // object.
                                PropertyGroup tcTab = new PropertyGroup(prop.Category, _propertyObjects);
                                tcTab.AddProperty(prop);
                                tabHash.Add(prop.Category, tcTab);
                            }
                        }
					}
					// RemoveUnconflicted runs on every group after each object except the first.
					if (isFirstItem)
					{
						isFirstItem = false;
					}
					else foreach (PropertyGroup tcTab in tabHash.Values) tcTab.RemoveUnconflicted();
				
				}

				ArrayList tabArray = new ArrayList(tabHash.Values);
                // Tab order follows PropertyGroup's own comparison; properties inside a tab are
                // sorted by name further down.
                tabArray.Sort();
				{
					TabPage tabPage;
					// create tabs
					{
                        // A screen Graphics measures label text before any tab is shown, and it is
                        // disposed after all tabs are built.
                        Graphics g = Graphics.FromHwnd(IntPtr.Zero);
						foreach (PropertyGroup tcTab in tabArray)
						{
							if (tcTab.Properties.Count < 1) continue;

							ArrayList properties = new ArrayList(tcTab.Properties);
							properties.Sort(new PropertyNameComparer());

                            // A first pass finds the widest and tallest label, so every label in
                            // the tab gets the same size plus a 3D border on each side.
                            Size lsize = Size.Empty;
							tabPage = new TabPage(tcTab.Category);
							tabPage.Tag = tcTab;

							categoriesTab.TabPages.Add(tabPage);
							foreach (PropertyDescriptor prop in properties)
							{
								string labelName = prop.Name;
								// A LabelAttribute replaces the property name as the label text.
								LabelAttribute lblAttrib = prop.Attributes[typeof(LabelAttribute)] as LabelAttribute;
								if (lblAttrib != null) labelName = lblAttrib.Label;

                                Size psize = Size.Round(g.MeasureString(labelName, this.Font, tabPage.Width, StringFormat.GenericDefault));
                                if (lsize.Width < psize.Width)
                                    lsize.Width = psize.Width;
                                if (lsize.Height < psize.Height)
                                    lsize.Height = psize.Height;
							}

							int cX = 10;							
							int cY = 5;
							foreach (PropertyDescriptor prop in properties)
							{
								Label lbl = new Label();
								lbl.TextAlign = ContentAlignment.MiddleLeft;
								string labelName = prop.Name;
								LabelAttribute lblAttrib = prop.Attributes[typeof(LabelAttribute)] as LabelAttribute;
								if (lblAttrib != null)
									labelName = lblAttrib.Label;

								lbl.Text = labelName;

                                Size ps = lsize;
                                ps.Width += SystemInformation.Border3DSize.Width * 2;
                                ps.Height += SystemInformation.Border3DSize.Height * 2;
                                lbl.Size = ps;
								lbl.Location = new Point(cX, cY);
								tabPage.Controls.Add(lbl);

                                GenericValueEditor editor = new GenericValueEditor(prop.PropertyType, prop, _propertyObjects);
								editor.PropertyChanged += new PropertyChangedEventHandler(editor_PropertyChanged);

								editor.TransEnabled = tcTab.GetCommonValue(prop);
								editor.Location = new Point(cX + ps.Width + 10, cY);
                                {
                                    // Editors are 120 px wide and as tall as the labels.
                                    Size s = new Size(120, ps.Height);
                                    editor.Size = s;
                                }
								tabPage.Controls.Add(editor);

								// Each row takes the taller of the editor and the label, plus 2
								// px.
								int nItemHeight = Math.Max(editor.Size.Height, lsize.Height) + 2;
								cY = cY + nItemHeight;
								// A new column starts at the top when the next row would pass the
								// tab's bottom and another column still fits to the right: label,
								// 120 px editor, gaps and margins. Otherwise rows keep going down.
								if ((cY + nItemHeight > tabPage.Height) && (editor.Right + (lsize.Width + 120 + 10 + 5 + 5) < tabPage.Width))
								{
									cY = 5;
									cX = editor.Right + 5;
								}
							}
							// If rows still run past the tab, scrolling is turned on down to the
							// last row.
							if (cY > tabPage.Height)
							{
								tabPage.AutoScroll = true;
                                tabPage.AutoScrollMinSize = new Size(lsize.Width, cY);
							}
						}
                        g.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Any edit repaints whichever of the preview and reference controls are set.
		/// </summary>
		private void editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_control1 != null) _control1.Invalidate();
			if (_control2 != null) _control2.Invalidate();
		}

        /// <summary>
        /// Orders properties by name with string.CompareTo, which is culture-sensitive.
        /// </summary>
        private class PropertyNameComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                PropertyDescriptor p1 = x as PropertyDescriptor;
                PropertyDescriptor p2 = y as PropertyDescriptor;

                return p1.Name.CompareTo(p2.Name);
            }
        }
	}
}
