/*
 * Stores a table row that adds a single flag, RepeatOnNewPage, to the data TableRow already keeps.
 * RepeatRow and RepeatRowAlt have identical code. Each persists the flag in binary, quick and XML
 * form by letting the base or style write first and then writing the flag. Each can also copy
 * itself: a shallow copy shares Style and takes a shallow copy of Cells, while a deep copy clones
 * Cells and deep-clones Style.
 */
using System;
using System.IO;
using System.Xml;
using DataDynamics.Utility;

namespace DataDynamics.ActiveReports {
	internal class RepeatRow : TableRow {
		/// <summary>
		/// Backing field for RepeatOnNewPage; it is false until it is set, loaded or copied from
		/// another row.
		/// </summary>
		private bool mIsOnFirstPage = false;

		public RepeatRow() { }

		public RepeatRow(int type)
			: base(type) {
		}

		#region Public Members

		/// <summary>
		/// Setting the current value again does nothing, so ExternalPropertyChanged fires only on a
		/// real false/true change.
		/// </summary>
		public bool RepeatOnNewPage {
			get { return mIsOnFirstPage; }
			set {
				if (mIsOnFirstPage != value) {
					mIsOnFirstPage = value;
					if (ExternalPropertyChanged != null)
						ExternalPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("RepeatOnNewPage"));
				}
			}
		}

		#endregion

		#region IO

		/// <summary>
		///  binary save.
		/// </summary>
		internal override void Save(BinaryWriter writer, short fileVersion) {
			// The flag is written after all base data, so Load must read the base first and the
			// flag last, or every later read is shifted by one byte.
			base.Save(writer, fileVersion);
			writer.Write(mIsOnFirstPage);
		}

		/// <summary>
		/// binary Load.
		/// </summary>
		internal override void Load(BinaryReader reader, short fileVersion) {
			base.Load(reader, fileVersion);
			// Reads the byte Save wrote last; its position depends on base.Load consuming exactly
			// what base.Save wrote.
			mIsOnFirstPage = reader.ReadBoolean();
		}

		/// <summary>
		/// Called when quick save called.
		/// Writes the current data into given stream.
		/// </summary>
		protected internal override void QuickSave(BinaryWriter writer) {
			// QuickSave and QuickLoad keep the same base-then-flag order as Save and Load, but
			// without a file version.
			base.QuickSave(writer);
			writer.Write(mIsOnFirstPage);
		}

		/// <summary>
		/// Read data from file or stream into current instance.
		/// </summary>
		protected internal override void QuickLoad(BinaryReader reader) {
			base.QuickLoad(reader);
			mIsOnFirstPage = reader.ReadBoolean();
		}

		internal override bool WriteXml(XmlElement rowNode) {
			Style.WriteXml(rowNode);
			// SetBoolAttribute writes the flag as "1" or "0".
			XmlAttributeHelper.SetBoolAttribute(rowNode, "RepeatOnNewPage", mIsOnFirstPage);
			// The cells go into a child element named "Cells", appended after the style and flag
			// attributes.
			XmlElement cellsNode = rowNode.OwnerDocument.CreateElement("Cells");
			rowNode.AppendChild(cellsNode);
			Cells.WriteXml(cellsNode);
			return true;
		}

		internal override bool ReadXml(XmlNode rowNode) {
			Style.ReadXml(rowNode);
			// If the attribute is missing, the field keeps its current value. "true" or "false"
			// are read as such; any other text is parsed as an int, so "0" gives false and "1" or
			// "2" give true.
			XmlAttributeHelper.TryGetBoolAttribute(rowNode, "RepeatOnNewPage", ref mIsOnFirstPage);
			// This assumes the Cells element is the row's first child, the layout WriteXml
			// produces.
			XmlNode cellsNode = rowNode.FirstChild;
			Cells.ReadXml(cellsNode);
			return true;
		}

		#endregion IO

		#region ICloneable
		/// <summary>
		/// Cells gets a shallow copy while Style is shared by reference; the copy is flagged with
		/// isClone and SharesChildren.
		/// </summary>
		public override TableRow ShallowClone() {
			RepeatRow copy = new RepeatRow();
			copy.isClone = true;
			copy.OwnerTable = this.OwnerTable;
			copy.Cells = Cells.ShallowClone();
			copy.Style = this.Style;
			// The copy shares Style with this row, so changes to the text show in both; Clone
			// copies the text instead.
			copy.SharesChildren = true;
			// This goes through the setter, so copying a true flag is a change from the copy's
			// default of false and raises ExternalPropertyChanged if a handler is attached.
			copy.RepeatOnNewPage = this.mIsOnFirstPage;
			return copy;
		}

		public override TableRow Clone() {
			RepeatRow copy = new RepeatRow();
			copy.isClone = true;
			copy.OwnerTable = this.OwnerTable;
			copy.Cells = Cells.Clone();
			// A null Style stays null in the copy.
			if (Style != null)
				copy.Style = this.Style.DeepClone();
			// Assigns the field directly, so unlike ShallowClone no change event is raised.
			copy.mIsOnFirstPage = this.mIsOnFirstPage;
			return copy;
		}
		#endregion
	}

	/// <summary>
	/// Same code as RepeatRow, member for member; a change to one persistence or clone method there
	/// must be made here too to keep the formats alike.
	/// </summary>
	internal class RepeatRowAlt : TableRow {
		private bool mIsOnFirstPage = false;

		public RepeatRowAlt() { }

		public RepeatRowAlt(int type)
			: base(type) {
		}

		#region Public Members

		public bool RepeatOnNewPage {
			get { return mIsOnFirstPage; }
			set {
				if (mIsOnFirstPage != value) {
					mIsOnFirstPage = value;
					if (ExternalPropertyChanged != null)
						ExternalPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("RepeatOnNewPage"));
				}
			}
		}

		#endregion
		#region IO

		/// <summary>
		///  binary save.
		/// </summary>
		internal override void Save(BinaryWriter writer, short fileVersion) {
			base.Save(writer, fileVersion);
			writer.Write(mIsOnFirstPage);
		}

		/// <summary>
		/// binary Load.
		/// </summary>
		internal override void Load(BinaryReader reader, short fileVersion) {
			base.Load(reader, fileVersion);
			// The flag must be read last, matching the order Save uses.
			mIsOnFirstPage = reader.ReadBoolean();
		}

		/// <summary>
		/// Called when quick save called.
		/// Writes the current data into given stream.
		/// </summary>
		protected internal override void QuickSave(BinaryWriter writer) {
			base.QuickSave(writer);
			writer.Write(mIsOnFirstPage);
		}

		/// <summary>
		/// Read data from file or stream into current instance.
		/// </summary>
		protected internal override void QuickLoad(BinaryReader reader) {
			base.QuickLoad(reader);
			mIsOnFirstPage = reader.ReadBoolean();
		}

		internal override bool WriteXml(XmlElement rowNode) {
			Style.WriteXml(rowNode);
			XmlAttributeHelper.SetBoolAttribute(rowNode, "RepeatOnNewPage", mIsOnFirstPage);
			XmlElement cellsNode = rowNode.OwnerDocument.CreateElement("Cells");
			rowNode.AppendChild(cellsNode);
			Cells.WriteXml(cellsNode);
			return true;
		}

		internal override bool ReadXml(XmlNode rowNode) {
			Style.ReadXml(rowNode);
			// A missing attribute leaves the current flag unchanged.
			XmlAttributeHelper.TryGetBoolAttribute(rowNode, "RepeatOnNewPage", ref mIsOnFirstPage);
			XmlNode cellsNode = rowNode.FirstChild;
			Cells.ReadXml(cellsNode);
			return true;
		}

		#endregion IO
		#region ICloneable
		public override TableRow ShallowClone() {
			RepeatRowAlt copy = new RepeatRowAlt();
			copy.isClone = true;
			copy.OwnerTable = this.OwnerTable;
			copy.Cells = Cells.ShallowClone();
			copy.Style = this.Style;

			copy.SharesChildren = true;
			// Goes through the setter, so a true flag raises ExternalPropertyChanged on the copy
			// when a handler is attached.
			copy.RepeatOnNewPage = this.mIsOnFirstPage;
			return copy;
		}

		public override TableRow Clone() {
			RepeatRowAlt copy = new RepeatRowAlt();
			copy.isClone = true;
			copy.OwnerTable = this.OwnerTable;
			copy.Cells = Cells.Clone();
			if (Style != null)
				copy.Style = this.Style.DeepClone();
			copy.mIsOnFirstPage = this.mIsOnFirstPage;
			return copy;
		}
		#endregion
	}
}
