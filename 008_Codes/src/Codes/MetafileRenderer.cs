/*
 * Plays an enhanced metafile's binary records onto an ExtendedRenderDevice.
 * EnumerateMetafileRecords copies the metafile's bytes out through GDI and passes them to Play;
 * where the GDI call cannot load, it draws a rasterized picture instead. Play walks the records by
 * their 8-byte type and size prefix and lets Create build the record object for each type. It sets
 * the device frame from the header record, then renders every record in file order.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using DataDynamics.GDI;

namespace Codes
{
	/// <summary>
	/// Plays an enhanced metafile onto a render device: reads its records one by one, makes the
	/// record object for each type and renders it. The frame of the header is mapped onto the
	/// given size.
	/// </summary>
	internal static class MetafileRenderer
	{
		[DllImport("gdi32.dll")]
		private static extern uint GetEnhMetaFileBits(IntPtr hemf, uint size, byte[] buffer);

		public static void EnumerateMetafileRecords(Metafile metafile, float width, float height, ExtendedRenderDevice device, object callbackData)
		{
			IntPtr hemf = metafile.GetHenhmetafile();
			uint size;
			try
			{
				// The first call, with a zero size and no buffer, only returns the byte count of
				// the record data; the second call, with a buffer of that size, copies the records
				// into it.
				size = GetEnhMetaFileBits(hemf, 0, null);
			}
			catch (TypeLoadException)
			{
				// without GDI (Mono) a metafile gives no records back: it is drawn as a picture of its bounds
				Rectangle bounds = metafile.GetMetafileHeader().Bounds;
				// The frame maps the metafile's bounds onto width by height before the rasterized
				// image is drawn over those same bounds.
				device.SetFrame(bounds, width, height);
				device.DrawImage(device.Rasterize(metafile, width, height), bounds, Rectangle.Empty);
				return;
			}
			byte[] bits = new byte[size];
			GetEnhMetaFileBits(hemf, size, bits);
			Play(bits, width, height, device);
		}

		internal static void Play(byte[] bits, float width, float height, ExtendedRenderDevice device)
		{
			MemoryStream ms = new MemoryStream(bits, false);
			BinaryReader reader = new BinaryReader(ms);
			// A record needs at least 8 bytes, its type and its size, so fewer trailing bytes end
			// playback.
			while (ms.Length - ms.Position >= 8)
			{
				long start = ms.Position;
				RecordType type = (RecordType)reader.ReadInt32();
				int size = reader.ReadInt32();
				// A size below 8, a record running past the end of the data, or the end-of-file
				// record stops playback, and no later bytes are read.
				if (size < 8 || start + size > ms.Length || type == RecordType.EOF)
					break;
				WmfRecord record = Create(reader, type, size);
				HeaderRecord header = record as HeaderRecord;
				if (header != null)
				{
					// the frame is in hundredths of a millimetre; the reference device gives pixels per millimetre
					float dx = header.DeviceSizeMillimeters.Width > 0 ? (float)header.DevicePixelSize.Width / header.DeviceSizeMillimeters.Width / 100f : 96 / 2540f;
					float dy = header.DeviceSizeMillimeters.Height > 0 ? (float)header.DevicePixelSize.Height / header.DeviceSizeMillimeters.Height / 100f : 96 / 2540f;
					// Example: a reference device of 1920 pixels over 508 mm gives dx = 1920 / 508
					// / 100 ≈ 0.0378, so a frame right edge of 25400 maps to 960 pixels; without
					// millimetre sizes, 96/2540 assumes 96 pixels per inch.
					device.SetFrame(RectangleF.FromLTRB(header.Frame.Left * dx, header.Frame.Top * dy, header.Frame.Right * dx, header.Frame.Bottom * dy), width, height);
				}
				// The header's frame is set before the header itself renders, so the device has
				// its mapping before any drawing record.
				record.Render(device);
				// Create may read fewer or more bytes than the record holds; resetting the
				// position from start and size means the next record is always read from its
				// declared offset.
				ms.Position = start + size;
			}
		}

		private static WmfRecord Create(BinaryReader reader, RecordType type, int size)
		{
			// Switches on the raw code so several codes can share one record class. Any code not
			// listed, including values outside RecordType, becomes an UnknownRecord, and the loop
			// still skips past it by its size.
			switch ((int)type)
			{
				case 1: return new HeaderRecord(reader, type, size);
				// The Bezier, polygon and polyline forms and their 16-bit versions all go to one
				// polyline class, and each is given its own type.
				case 2: case 3: case 4: case 5: case 6:
				case 85: case 86: case 87: case 88: case 89: return new PolylineRecord(reader, type, size);
				case 91: return new PolyPolygonRecord(reader, RecordType.PolyPolygon, size);
				case 9: case 11: return new SetExtentRecord(reader, type, size);
				case 10: case 12: return new SetOriginRecord(reader, type, size);
				case 17: return new SetMapModeRecord(reader, type, size);
				case 18: return new SetBackgroundModeRecord(reader, type, size);
				case 19: return new SetPolyFillModeRecord(reader, type, size);
				case 20: return new SetRop2Record(reader, type, size);
				case 22: return new SetTextAlignRecord(reader, type, size);
				case 24: return new SetTextColorRecord(reader, type, size);
				case 25: return new SetBackgroundColorRecord(reader, type, size);
				// MoveToEx and LineTo share one record class and are told apart by the type passed
				// in.
				case 27: case 54: return new MoveOrLineToRecord(reader, type, size);
				case 28: return new ResetClipRecord(reader, type, size);
				case 29: case 30: return new IntersectClipRecord(reader, type, size);
				case 31: case 32: return new ScaleRecord(reader, type, size);
				case 33: return new SaveDcRecord(reader, type, size);
				case 34: return new RestoreDcRecord(reader, type, size);
				case 35: return new SetWorldTransformRecord(reader, type, size);
				case 36: return new ModifyWorldTransformRecord(reader, type, size);
				case 37: return new SelectObjectRecord(reader, type, size);
				case 38: return new CreatePenRecord(reader, type, size);
				case 39: return new CreateBrushRecord(reader, type, size);
				case 40: return new DeleteObjectRecord(reader, type, size);
				case 42: case 43: return new RectOrEllipseRecord(reader, type, size);
				case 44: return new RoundRectRecord(reader, type, size);
				case 45: return new ArcRecord(reader, type, size);
				case 59: return new BeginPathRecord(reader, type, size);
				case 60: return new EndPathRecord(reader, type, size);
				case 61: return new CloseFigureRecord(reader, type, size);
				case 62: case 63: case 64: return new PathPaintRecord(reader, type, size);
				case 67: return new SelectClipPathRecord(reader, type, size);
				case 71: return new PaintRectsRecord(reader, type, size);
				case 75: return new ExtSelectClipRegionRecord(reader, type, size);
				case 76: return new BitBltRecord(reader, type, size);
				case 81: return new StretchDibBitsRecord(reader, type, size);
				case 82: return new CreateFontRecord(reader, type, size);
				case 83: case 84: return new ExtTextOutRecord(reader, type, size);
				case 94: return new DibPatternBrushRecord(reader, type, size);
				case 95: return new ExtCreatePenRecord(reader, type, size);
				case 114: return new AlphaBlendRecord(reader, type, size);
				default: return new UnknownRecord(reader, type, size);
			}
		}
	}
}
