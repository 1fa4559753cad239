/*
 * Brackets a graphics-state scope. The save operator pushes the context's state and emits q. The
 * restore operator pops it, emits Q and clears the cached colors. Each is serialized as just its
 * operator code, so Read does nothing and the static readers return fresh instances.
 */
using System.IO;
using System.Drawing;

namespace DataDynamics.JaldaFen.PdfEngine
{
    internal class SaveStateOperator : PdfOperator
    {
        /// <summary>
        /// -1 when no ID is given; the ID is not written, so every instance read back holds -1.
        /// </summary>
        private int stateID;

        public SaveStateOperator()
            : base(default(PdfElementKind))
        {
            stateID = -1;
        }

        public SaveStateOperator(int stateID)
            : base(default(PdfElementKind))
        {
            this.stateID = stateID;
        }

        public int StateId { get { return stateID; } }

        public override string Render(GraphicsContext context)
        {
            // Pushing together with q keeps the context's stack level with the PDF state stack, so
            // saves and restores must render in matching pairs.
            context.PushState();
            return "q ";
        }

        public static SaveStateOperator ReadSaveState(BinaryReader reader)
        {
            SaveStateOperator element = new SaveStateOperator();

            return element;
        }

        internal override void Write(BinaryWriter writer)
        {
            writer.Write((short)PdfOperatorCode.SaveState);
        }

        internal override void Read(BinaryReader reader)
        {
        }
    }

    internal class RestoreStateOperator : PdfOperator
    {
        public RestoreStateOperator()
            : base(default(PdfElementKind))
        {
        }

        public override string Render(GraphicsContext context)
        {
            context.PopState();

            // After Q the PDF's current colors revert to their values before q, so both caches are
            // cleared and the next operator writes its color again.
            context.strokeColor = System.Drawing.Color.Empty;
            context.nonStrokeColor = System.Drawing.Color.Empty;

            return "Q ";
        }

        public static RestoreStateOperator ReadRestoreState(BinaryReader reader)
        {
            RestoreStateOperator element = new RestoreStateOperator();

            return element;
        }

        internal override void Write(BinaryWriter writer)
        {
            writer.Write((short)PdfOperatorCode.RestoreState);
        }

        internal override void Read(BinaryReader reader)
        {
        }
    }

}
