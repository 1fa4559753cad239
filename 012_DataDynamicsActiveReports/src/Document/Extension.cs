/*
 * Models an extension canvas item whose only data is a 16-bit code, which is read from and written
 * to a binary stream; rendering it draws nothing.
 */
namespace DataDynamics.ActiveReports.Document
{
	using System;
	using System.IO;

	public class Extension : CanvasItem
	{
		#region Members

		/// <summary>
		/// Filled by Read and emitted by Write after the base item's data.
		/// </summary>
		private UInt16 code;

		#endregion

		#region Constructors

		internal Extension() : base(CanvasType.Extension)
		{
		}

		#endregion

		#region Methods

		public override string ToString()
		{
			System.Text.StringBuilder	str = new System.Text.StringBuilder();
			str.AppendFormat("{0}", base.ToString());
			return str.ToString();
		}

		static internal Extension Read(System.IO.BinaryReader reader, Int16 fileVersion)
		{
			Extension	ext = new Extension();
			// Reads exactly two bytes for the code.
			ext.code = reader.ReadUInt16();
			return ext;
		}

		internal override void Write(System.IO.BinaryWriter writer, Int16 fileVersion)
		{
			base.Write(writer, fileVersion);
			writer.Write(this.code);
		}

		/// <summary>
		/// Empty on purpose: this item has no visible output.
		/// </summary>
		internal override void Render(RenderContext context)
		{
		}

		#endregion
	}
}
