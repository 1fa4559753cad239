namespace OleCompoundFiles
{
	/// <summary>
	/// A stream of a compound file being built by <see cref="DocFileBuilder"/>: it collects the
	/// bytes in memory, which stay readable with ToArray after the writer closes it.
	/// </summary>
	internal class DocumentStream : System.IO.MemoryStream
	{
	}
}
