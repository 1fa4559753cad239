/*
 * Design-time support for a report rich-text control: the designer follows the host's selection,
 * opens a shared in-place rich-text editor over the control when it is double-clicked while
 * selected, and hides it when selection moves away or the designer closes. A single static
 * RichTextDesignContext serves every instance, so zoom and the version flag written by any
 * designer are seen by all. A "Load file..." verb reads a document from disk into the control
 * inside component-change notifications, then asks the root report designer to redraw.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms.Design;

using WF = System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
    public class ReportRichEditDesigner : ReportControlDesigner
    {
        /// <summary>
        /// Shared by all instances and created on first use through RichTextDesignTime; nothing
        /// here resets it.
        /// </summary>
        private static RichTextDesignContext _rtd = null;
        private DesignerVerbCollection _verbs;
        private RichTextBox _c;
        private ISelectionService _selectionService;

        public ReportRichEditDesigner()
        {
            
        }

        internal static RichTextDesignContext RichTextDesignTime
        {
            get
            {
                if (_rtd == null)
                {
                    _rtd = new RichTextDesignContext();
                }
                return _rtd;
            }
        }

        /// <summary>
        /// Subscribes to selection changes so the editor can close itself; Dispose removes the
        /// handler. Version9 is true when the package version begins with "8." or "9.", so "9.1"
        /// gives true and "10.0" false; because the context is static, the last designer
        /// initialized decides it.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            // Set the editor that this designer will use
            base.Initialize(component);
            _c = component as RichTextBox;
            
            // Designer Services
            _selectionService =
                component.Site.GetService(typeof(ISelectionService)) as ISelectionService;
            _selectionService.SelectionChanged +=
                new EventHandler(RichTextEditor_SelectionHandler);

            IPackageService s = GetService(typeof (IPackageService)) as IPackageService;
            if (s != null)
            {
                string version = s.Version;
                RichTextDesignTime.Version9 = (version.StartsWith("8.") || version.StartsWith("9."));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if( _selectionService != null )
                {
                    // A new EventHandler over the same target and method compares equal, so this
                    // removes the subscription made in Initialize.
                    _selectionService.SelectionChanged -=
                        new EventHandler (RichTextEditor_SelectionHandler);
                }
            }
            base.Dispose (disposing);
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (_verbs == null)
                {
                    // Built once; the caption comes from the designer settings resources, with
                    // "Load file..." as the fallback text.
                    _verbs = new DesignerVerbCollection(new DesignerVerb[]{
                            new DesignerVerb(Resources.DesignerSettings.GetString("rtfLoadFile", "Load file..."), new EventHandler(LoadFile)),
                   });
                }
                return _verbs;
            }
        }

        public override float Zoom
        {
            set
            {
                // Every new zoom value goes to both the shared context and the base designer; only
                // the setter is overridden, so reads come from the base.
                RichTextDesignTime.ZoomFactor = value;
                base.Zoom = value;
            }
        }

        /// <summary>
        /// Does nothing without a UI service, a control or a site, and nothing changes if the
        /// dialog is cancelled. After a file is chosen, the RTF property change is announced before
        /// and after LoadFile so change-service listeners see it; old and new values are passed as
        /// null.
        /// </summary>
        void LoadFile(object sender, EventArgs e)
        {
            IUIService srv = GetService(typeof(IUIService)) as IUIService;
            if (srv == null)
                return;
            IComponent component = _c;
            if (component == null)
                return;
            if (component.Site == null)
                return;

            WF.OpenFileDialog d =new WF.OpenFileDialog();
            d.DefaultExt ="*.rtf";
            d.Filter="Rich Text Document (*.rtf)|*.rtf|Text file (*.txt)|*.txt|Html Document(*.html)|*.html|Html Document(*.htm)|*.htm";
            if (d.ShowDialog(srv.GetDialogOwnerWindow())==WF.DialogResult.OK)
            {
                IComponentChangeService s = component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                PropertyDescriptor rtfProperty = TypeDescriptor.GetProperties(_c)["RTF"];
                if (s != null)
                    s.OnComponentChanging(component, rtfProperty);
                _c.LoadFile(d.FileName);
                if (s != null)
                {
                    s.OnComponentChanged(component, rtfProperty, null, null);
                }

                IDesignerHost host = null;
                host = GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null)
                {
                    // Only a root designer of type ReportDesigner is asked to redraw so the loaded
                    // content appears on the surface.
                    ReportDesigner designer = host.GetDesigner(host.RootComponent) as ReportDesigner;
                    if (designer != null)
                    {
                        designer.RefreshDesignerView();
                    }
                }
            }
        }
        #region Selection Handling
        private void RichTextEditor_SelectionHandler(object sender, EventArgs e)
        {
            // Closes the editor whenever this control stops being the primary selection, including
            // when another rich-text control is selected.
            if (_selectionService.PrimarySelection != _c)
                TryHide();
        }
        #endregion

        /// <summary>
        /// Makes the RTF editor visible when the object is double clicked.
        /// </summary>
        public override void OnDoubleClick(WF.Control parent)
        {
            // Double-clicks are ignored unless this control is the primary selection.
            if (_selectionService.PrimarySelection == _c)
                TrySetVisible(parent);
        }

        public override void CloseDesigner()
        {
            TryHide();
        }

        /// <summary>
        /// Acts only while the shared editor is hidden. Bounds are scaled by zoomFactor from the
        /// origin: with zoomFactor 2 and bounds X 1, Y 1, width 3, height 2, the offsets are 1 and
        /// 1, giving X 2, Y 2, width 6, height 4, then converted to pixels and rounded.
        /// </summary>
        private void TrySetVisible(WF.Control parent)
        {
            RichTextDesignContext rtd = RichTextDesignTime;

            if (!rtd.Visible)
            {
                RectangleF b = _c.Bounds;
                float dx = b.X * zoomFactor - b.X;
                float dy = b.Y * zoomFactor - b.Y;
                b.Offset(dx, dy);
                b.Width = b.Width * zoomFactor;
                b.Height = b.Height * zoomFactor;
                b = Resources.DesignerSettings.RectangleToPixels(b);
                rtd.Show(_c, parent, Rectangle.Round(b));
                rtd.BindPropertyBrowser();

                // Reads BulletIndent and writes the same value back, which runs its setter without
                // changing the value; skipped when the property does not exist.
                PropertyDescriptor bulIn = TypeDescriptor.GetProperties(_c)["BulletIndent"];
                if (bulIn != null)
                {
                    object v = bulIn.GetValue(_c);
                    bulIn.SetValue(_c, v);
                }
            }
        }

        private void TryHide()
        {
            RichTextDesignContext rtd = RichTextDesignTime;

            // Mirror of TrySetVisible: acts only while the editor is visible, hides it, then
            // reapplies BulletIndent the same way.
            if (rtd.Visible)
            {
                rtd.Hide();
                PropertyDescriptor bulIn = TypeDescriptor.GetProperties(_c)["BulletIndent"];
                if (bulIn != null)
                {
                    object v = bulIn.GetValue(_c);
                    bulIn.SetValue(_c, v);
                }
            }
        }
    }
}
