/*
 * Keeps an ordered list of fonts whose positions serve as font indices. AddFontToCollection and
 * AddFontsToCollection reuse the index of an equal font instead of appending a duplicate. Read and
 * Write move the whole list to and from a binary stream as a version number, a count and one
 * FontRecord per font. The indexer fills an empty list with a default Arial 8 font before
 * indexing. Dispose releases each font except the shared control default font that Read puts in
 * place of a font it cannot build.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
namespace DataDynamics.ActiveReports.Document
{
	#region Fonts Collection
	/// <summary>
	/// Provides a list of fonts.
	/// </summary>
	public class FontsCollection:CollectionBase, IDisposable
	{
		/// <summary>
		/// Version read from the stream or chosen by Write; it is handed to each FontRecord so
		/// records are parsed and written in that same format.
		/// </summary>
		private short mFileVersion;
		private bool disposed=false;
		#region Constructor
		internal FontsCollection()
		{
		}
		#endregion
		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes every font in the list except the shared control default font added by Read.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					// release all fonts
					foreach(Font font in this.List)
                        if(!object.ReferenceEquals(font,Control.DefaultFont))
                            font.Dispose();
					// clear up the list
					this.List.Clear();

					this.disposed=true;

				}
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets a font.
		/// </summary>
		public Font this[int index]
		{
			get
			{
				// An empty list gains one Arial 8 font, so index 0 still returns a font.
				if(this.List.Count==0)
				{
					this.List.Add(new Font("Arial",8,FontStyle.Regular));
				}
				return (Font)this.List[index];
			}
		}
		#endregion
		#region Internal Methods
		/// <summary>
		/// Linear search using Font.Equals: returns the position of an equal font already present,
		/// or else the position where the new font was appended.
		/// </summary>
		internal int AddFontToCollection(Font inFont)
		{
			int index;
			int fontCount;
			Font currentFont;

			fontCount=this.List.Count;
			for(index=0;index<fontCount;index++)
			{
				currentFont=(Font)this.List[index];
				if(currentFont.Equals(inFont))
					return index;
			}
			return this.List.Add(inFont);
		}
	
		/// <summary>
		/// Merges another collection and returns, for each of its positions, the matching position
		/// in this list as a short, so indices into the other list can be remapped; a null argument
		/// yields null.
		/// </summary>
		internal short[] AddFontsToCollection(FontsCollection fonts)
		{
			if(fonts==null)
				return null;
			
			int count=fonts.Count;
			short[] indices=new short[count];

			bool match;

			Font font;
			int fontCount;
			for(int i=0;i<count;i++)
			{
				match=false;
				font=fonts[i];
				fontCount=this.List.Count;
				for(short j=0;j<fontCount;j++)
				{
					if(font.Equals(this.List[j]))
					{
						indices[i]=j;
						match=true;
						break;
					}
				}
				if(!match)
					indices[i]=(short)this.List.Add(font);
			}
			
			return indices;
		}

		#region Read/Write

		internal bool Read(BinaryReader reader)
		{
			this.List.Clear();

			this.mFileVersion=reader.ReadInt16();

			uint count=reader.ReadUInt32();
			
			for (uint i = 0; i < count; i++)
			{
				FontRecord FontLogField=FontRecord.Read(reader,this.mFileVersion);

				// A record that fails to parse stops reading and returns false, leaving the fonts
				// read so far in the list.
				if(FontLogField==null)
					return false;

				FontStyle fontStyle=FontStyle.Regular;

				if(FontLogField.UnderlineFlag!=0)
					fontStyle|=FontStyle.Underline;

				if(FontLogField.StrikeOutFlag!=0)
					fontStyle|=FontStyle.Strikeout;

				if(FontLogField.ItalicFlag!=0)
					fontStyle|=FontStyle.Italic;

				// Weights of 700 and above count as bold; lighter weights stay regular.
				if(FontLogField.Weight>699)
					fontStyle|=FontStyle.Bold;

				// The stored size is scaled by 10000, so a PointSize of 80000 gives 8 points.
				float size=FontLogField.PointSize/10000f;
				Font currentFont;
				try
				{
					currentFont = new Font(FontLogField.FaceName, size, fontStyle, 
						GraphicsUnit.Point, FontLogField.CharSet);
				}
				catch(Exception)
				{
					// A font that cannot be built is replaced by the shared control default font,
					// which Dispose skips so it is not released here.
					currentFont=Control.DefaultFont;
				}
				this.List.Add(currentFont);
			}

			return true;
		}

		internal void Write(BinaryWriter writer,short fileVersion)
		{
			// Version 160 is written for file versions below 3 and 161 otherwise, and the field is
			// updated so the record writes below use the same version.
			this.mFileVersion=161;
			if (fileVersion < 3)
			{
				this.mFileVersion=160;
			}

			writer.Write(this.mFileVersion);

			UInt32 count=(UInt32)this.List.Count;

			writer.Write(count);
			
			for (int i = 0; i < (int)count; i++)
			{
				FontRecord FontLogField=new FontRecord(this[i]);
				FontLogField.Write(writer,this.mFileVersion);
			}
		}

		#endregion

		#endregion
	}
	#endregion
}
