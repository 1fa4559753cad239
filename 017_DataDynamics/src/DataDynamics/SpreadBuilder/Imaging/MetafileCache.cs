using System.IO;
using System;
using System.Collections;

namespace DataDynamics.SpreadBuilder.Imaging
{
	/// <summary>
	/// This class will keep track of the OBJ_METAFILE (actually the bitmap data) in a Microsoft Office Drawing Object.
	/// This (data) is the same for all the worksheets in a workbook. That is why we need to keep one in the Workbook class.
	/// </summary>
	internal class MetafileCache
	{
		/// <summary>
		/// This ArrayList will keep references to the object data that may/or may not be unqiue for the entire workbook.
		/// We need to keep track of it here instead of in each worksheet alone.
		/// </summary>
		private ArrayList blobs;
		/// <summary>
		/// Kept parallel to blobs: index i in both lists describes the same picture.
		/// </summary>
		private ArrayList metafiles;

		/// <summary>
		/// Constructor.
		/// </summary>
		public MetafileCache()
		{
			blobs = new ArrayList();
			metafiles = new ArrayList();
		}

		/// <summary>
		/// This method caches all the OBJ_METAFILEs in this collection.
		/// They are later saved from this collection.
		/// </summary>
		/// <param name="pm"></param>
		public void AddMetafile(PictureObject pm)
		{
			if (pm == null)
			{
				throw new ArgumentNullException("pm", 
					Localizer.ResourceStrings.GetString("OBJMETAFILE", "The specified OBJ_metafile in pm cannot be null."));
			}

			// Only the checksum goes into this stream, so duplicates are found without comparing
			// the image bytes.
			MemoryStream memoryStream = new MemoryStream(16);
			BinaryWriter binWriter = new BinaryWriter(memoryStream);

			// get the id out of the specified OBJ_metafile..
			// write the id to our out stream so we can compare it without saving the metafile.
			binWriter.Write(pm.GetHashedBytes());

			// get a reference to the new data.
			byte[] newData = memoryStream.GetBuffer();

			{
				// see if we already have this structure cached.
				byte[] oldData;
				// Linear scan; a picture whose checksum matches a stored one is silently dropped,
				// and its caller must find the earlier picture by its key.
				for(int i = 0; i < blobs.Count; i++)
				{
					oldData = (byte[])blobs[i];
					if (BytesEqual(oldData, newData))
					{
						// we are done here.
						return;
					}
				}
			}

			blobs.Add(newData);
			metafiles.Add(pm);
			// The writer is only closed when the key is stored; on the duplicate path it is left
			// for the collector.
			binWriter.Close();
		}

		/// <summary>
		/// Compares two byte arrays value for value.
		/// Returns false if the arrays don't have the same size, otherwise true if both arrays are equal.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		private bool BytesEqual(byte[] a, byte[] b)
		{
			int intSizeA = a.Length;

			// Arrays of different length are never equal, so the loop below can index both by the
			// length of a.
			if (intSizeA != b.Length)
			{
				return false;
			}

			for (int i = 0; i < intSizeA; i++)
			{
				if (a[i] != b[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// This method checks to see if the cached OBJ_METAFILE ids in this collection match an object already created.
		/// </summary>
		/// <param name="pb"></param>
		/// <returns></returns>
		public int FindBlobIndex(byte[] pb)
		{
			int intSizeList = blobs.Count;

			byte[] currentBytes;
			for(int i = 0;i < intSizeList; i++)
			{
				currentBytes = (byte[])blobs[i];
				if (BytesEqual(pb, currentBytes))
				{
					return i;
				}
			}

			// -1 means the key is not cached.
			return -1;
		}

		/// <summary>
		/// This method removes all the elements in this container.
		/// </summary>
		public void ClearMetafiles()
		{
			blobs.Clear();
			metafiles.Clear();
		}

		/// <summary>
		/// This method gets the number of elements in this container.
		/// </summary>
		public int MetafileCount()
		{
			return blobs.Count;
		}

		/// <summary>
		/// This method gets the data at a certain index in the Array List
		/// </summary>
		/// <param name="cnt"></param>
		/// <returns></returns>
		public byte[] GetBlob(int cnt)
		{
			return (byte[])blobs[cnt];
		}
		/// <summary>
		/// This method returns the actual OBJ_metafile at a certain index in the Array List.
		/// </summary>
		/// <param name="cnt"></param>
		/// <returns></returns>
		public PictureObject GetMetafile(int cnt)
		{
			return (PictureObject)metafiles[cnt];
		}
	}
}
