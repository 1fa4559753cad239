/*
 * Lets the user pick a legend position from four flat buttons docked to the control's right, left,
 * top and bottom edges. Each button's Tag holds the Alignment it stands for. Any button click
 * copies that tag into the public Alignment field and raises Picked. If the parent implements
 * IFormCloser, the click then asks the parent to close. Initialize must run before the constructor
 * sets the tags, because Initialize creates the buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Chart.Designer
{
	internal class LegendPositionPicker : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ToolTip tip;
		private System.Windows.Forms.Button btnRight;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnLeft;
		private System.Windows.Forms.Button btnTop;
		private System.Windows.Forms.Button btnBottom;

		public event EventHandler Picked;
		/// <summary>
		/// Public field, not a property, that stays Right until a button is clicked; Picked
		/// handlers read the choice from here.
		/// </summary>
		public Alignment Alignment = Alignment.Right;

		public LegendPositionPicker()
		{
			Initialize();
			// btnClick unboxes Tag straight to Alignment, so every button wired to btnClick needs
			// a tag set here.
			this.btnTop.Tag = Alignment.Top;
			this.btnLeft.Tag = Alignment.Left;
			this.btnRight.Tag = Alignment.Right;
			this.btnBottom.Tag = Alignment.Bottom;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void Initialize()
		{
			this.components = new System.ComponentModel.Container();
			this.tip = new System.Windows.Forms.ToolTip(this.components);
			this.btnRight = new System.Windows.Forms.Button();
			this.btnLeft = new System.Windows.Forms.Button();
			this.btnTop = new System.Windows.Forms.Button();
			this.btnBottom = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnRight
			// 
			this.btnRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRight.Location = new System.Drawing.Point(88, 0);
			this.btnRight.Name = "btnRight";
			this.btnRight.Size = new System.Drawing.Size(20, 80);
			this.btnRight.TabIndex = 13;
			this.tip.SetToolTip(this.btnRight, "Right");
			this.btnRight.Click += new System.EventHandler(this.btnClick);
			// 
			// btnLeft
			// 
			this.btnLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.btnLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLeft.Name = "btnLeft";
			this.btnLeft.Size = new System.Drawing.Size(20, 80);
			this.btnLeft.TabIndex = 14;
			this.tip.SetToolTip(this.btnLeft, "Left");
			this.btnLeft.Click += new System.EventHandler(this.btnClick);
			// 
			// btnTop
			// 
			this.btnTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnTop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnTop.Location = new System.Drawing.Point(20, 0);
			this.btnTop.Name = "btnTop";
			this.btnTop.Size = new System.Drawing.Size(68, 24);
			this.btnTop.TabIndex = 15;
			this.tip.SetToolTip(this.btnTop, "Top");
			this.btnTop.Click += new System.EventHandler(this.btnClick);
			// 
			// btnBottom
			// 
			this.btnBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnBottom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnBottom.Location = new System.Drawing.Point(20, 56);
			this.btnBottom.Name = "btnBottom";
			this.btnBottom.Size = new System.Drawing.Size(68, 24);
			this.btnBottom.TabIndex = 16;
			this.tip.SetToolTip(this.btnBottom, "Bottom");
			this.btnBottom.Click += new System.EventHandler(this.btnClick);
			// 
			// LegendPositionPicker
			// 
			this.Controls.Add(this.btnBottom);
			this.Controls.Add(this.btnTop);
			this.Controls.Add(this.btnLeft);
			this.Controls.Add(this.btnRight);
			this.Name = "LegendPositionPicker";
			this.Size = new System.Drawing.Size(108, 80);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			// The sender is cast with "as", so this handler is meant only for the four buttons
			// whose tags the constructor sets.
			this.Alignment = (Alignment)button.Tag;
			// Picked fires with null event args before any close request, so handlers see the new
			// Alignment while the parent is still open.
			if (Picked != null)
				Picked(this, null);

			// Closing is left to a parent that implements IFormCloser; when the control is hosted
			// anywhere else, it stays open after a pick.
			if (this.Parent is IFormCloser)
			{
				((IFormCloser)this.Parent).OnClose();
			}
		}
	}
}
