/*
 * Wraps a path and writes it as a clipping command: Render emits the path text followed by W n,
 * which intersects the current clip with the path without painting it. The path comes from a
 * rectangle, from a caller, or from a binary record. A record holds the operator code and then the
 * path. A path read back from a record has no page, so PdfOperator.ReadOperator attaches one
 * afterwards.
 */
using System.IO;

namespace DataDynamics.JaldaFen.PdfEngine
{
    internal class ClipPathOperator : PdfOperator
    {
        private PdfPath path;

        /// <summary>
        /// Builds the clip path as a single rectangle tied to destinationPage.
        /// </summary>
        public ClipPathOperator(float x, float y, float width, float height, PdfEnginePage destinationPage)
            : base(default(PdfElementKind))
        {
            this.path = new PdfPath(destinationPage);
            this.path.AddRectangle(x, y, width, height);
        }

        /// <summary>
        /// Used only by ReadClipPath; path stays null until Read fills it.
        /// </summary>
        internal ClipPathOperator()
            : base(default(PdfElementKind))
        {
        }

        public ClipPathOperator(PdfPath path)
            : base(default(PdfElementKind))
        {
            this.path = path;
        }

        public override string Render(GraphicsContext context)
        {
            return path.ToString() + " W n\r\n";
        }

        public static ClipPathOperator ReadClipPath(BinaryReader reader)
        {
            ClipPathOperator element = new ClipPathOperator();
            element.Read(reader);
            return element;
        }

        internal override void Write(BinaryWriter writer)
        {
            writer.Write((short)PdfOperatorCode.ClipPath);
            path.Write(writer);
        }

        internal override void Read(BinaryReader reader)
        {
            // Created without a page; ReadOperator sets the page right after this returns.
            path = new PdfPath();
            path.Read(reader);
        }

        internal PdfPath Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

    }
}
