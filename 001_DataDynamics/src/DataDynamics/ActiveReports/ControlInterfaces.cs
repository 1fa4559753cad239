/*
 * Declares internal contracts around report controls. IReportEngine is for an engine that is
 * initialised with a parent report and four edge positions, renders pages and is shut down.
 * IStyled is for objects that expose a style sheet. PropertyChangedArgs and the ElementHandler
 * delegate report a property change, and IControlLayout is for controls that size, split, draw,
 * render and save themselves.
 */
using System;

namespace DataDynamics.ActiveReports
{
    internal interface IReportEngine
    {
        bool SE_Initialize(object parentReport, float left, float top, float right, float bottom);
        void RenderPage(DataDynamics.ActiveReports.Document.Page newPage, float left, float top, float right, float bottom, uint flags, ref uint status);
        float SE_QueryPos();
        void SE_Shutdown();
        void SE_SetExecID(uint execid, uint execid2);
        void SE_Cleanup(uint execid);
        void SE_SetRecordSource(object rs);
        object SE_GetParams();
    }

    internal interface IStyled
    {
        App.Styling.StyleSheet Sheet
        {
            get;
        }
    }

    internal delegate void ElementHandler(object sender, PropertyChangedArgs e);

    /// <summary>A property of a control or section changed from OldValue to NewValue.</summary>
    internal class PropertyChangedArgs : EventArgs
    {
        /// <summary>
        /// The fields are readonly, so the old and new values a handler receives are fixed when the
        /// arguments are built.
        /// </summary>
        public readonly string PropertyName;
        public readonly object OldValue;
        public readonly object NewValue;

        public PropertyChangedArgs(string propertyName, object oldValue, object newValue)
        {
            this.PropertyName = propertyName;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }

    internal interface IControlLayout
    {
        void SetStyleSheet(App.Styling.StyleSheet styleSheet);

        bool SupportsFlexSize();

        /// <summary>
        /// size is passed by reference, so an implementation can hand back a changed size along
        /// with its result.
        /// </summary>
        bool FlexSize(DataDynamics.ActiveReports.InternalC.GraphicsCache gRef, ref System.Drawing.SizeF size);

        /// <summary>
        /// pos is passed by reference, so the cut position can come back changed; CanCut only tests
        /// a position.
        /// </summary>
        bool CalcCut(ref float pos);

        bool CanCut(float pos);

        void Draw(
            DataDynamics.ActiveReports.Design.IARControlSite surface,
            DataDynamics.ActiveReports.InternalC.GraphicsCache cache, 
            System.Drawing.PointF offset);

        void Render(DataDynamics.ActiveReports.InternalC.GraphicsCache cache, DataDynamics.ActiveReports.Document.Page page, System.Drawing.PointF pageOffset, float startPos, float endPos);

        void QuickSave(System.IO.BinaryWriter binWriter);

        void QuickLoad(System.IO.BinaryReader binReader);

        void NewIdentity(int cookie);

        void DisposeIdentity(int cookie);

        void SetDefaultBoundValue(object val);

        void SetDistinctValue(object val);

        void CompensateForBorder();
    }
}
