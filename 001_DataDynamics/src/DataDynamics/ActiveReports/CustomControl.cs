/*
 * Wraps an arbitrary control type so that it can sit in a report layout, be drawn in the designer
 * and be rendered onto report pages. A type that derives from ARControl is instantiated as is, and
 * drawing and rendering are handed to that instance. Any other type gets a subclass generated as
 * C# source and compiled at run time, which exposes a public painting method; the compiled
 * assembly is kept per wrapped type in a static AssemblyCache. The instance is then painted
 * through reflection into a metafile or bitmap. XML persistence stores the type and assembly names
 * and resolves them again on load, while the quick binary save/load passes a cookie that maps back
 * to a cached instance.
 */
using DataDynamics.ActiveReports.Document;
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.CodeDom;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.CSharp;
using System.Xml;

namespace DataDynamics.ActiveReports
{
    public sealed class CustomControl : ARControl, Design.IPersistControl, IControlLayout
    {
        const int DEFCUSTOMVERSION = 15;

        const int CUSTOMCONTROLLAYOUTVERSION = 791;

        /// <summary>
        /// Static, so every CustomControl shares it: once a wrapped type has been compiled, later
        /// instances of the same type reuse that assembly instead of compiling again.
        /// </summary>
        static AssemblyCache s_controlManager = new AssemblyCache();

        #region Member Variables

        /// <summary>
        /// m_control is disposed and set to null only when it implements IDisposable; otherwise the
        /// reference is kept. m_disposed makes any call after the first a no-op.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_disposed)
                return;
            if (disposing)
            {
                if (m_control != null)
                {
                    if (m_control is IDisposable)
                    {
                        ((IDisposable)m_control).Dispose();
                        m_control = null;
                    }
                    if (s_controlManager != null) s_controlManager.Dispose();
                }
            }
            base.Dispose(disposing);
            m_disposed = true;
        }

        [DllImport("user32.dll")]
        private static extern uint GetWindowLong(int window, int style);

        [DllImport("user32.dll")]
        private static extern void SetWindowLong(int window, int style, uint value);

        #endregion

        /// <summary>
        /// The type being wrapped; ReadXml replaces it with the type of the instance it manages to
        /// load.
        /// </summary>
        private Type m_controlType;
        /// <summary>
        /// Holds the raw Assembly attribute only while ReadXml could not create the type, so that
        /// WriteXml can write the unresolved name back unchanged.
        /// </summary>
        private string m_assemblyStr;
        /// <summary>
        /// Raw ControlType attribute, kept under the same condition as m_assemblyStr and cleared
        /// once the type resolves.
        /// </summary>
        private string m_controlTypeStr;
        private bool m_disposed;
        /// <summary>
        /// Chooses the surface Render paints into: a metafile, or a bitmap for ImageTypes.PNG.
        /// </summary>
        private ImageTypes m_imageType = ImageTypes.Metafile;
        /// <summary>
        /// Created lazily and used only as the parent of a wrapped Control.
        /// </summary>
        private HostForm m_form;
        /// <summary>
        /// True when the wrapped type derives from ARControl; Draw, Render and InternalSizeChanged
        /// then delegate to the instance instead of painting it through reflection.
        /// </summary>
        private bool m_isModelControl;
        /// <summary>
        /// Counts NewIdentity calls; its value after each increment becomes the next cookie.
        /// </summary>
        private int m_balance;
        private int m_cookie;
        /// <summary>
        /// Maps a cookie to the control instance that was current when QuickSave first saw that
        /// cookie, so QuickLoad can restore it.
        /// </summary>
        private Hashtable m_imageCache = new Hashtable();
        private object m_control;

        /// <summary>
        /// A custom control that shows a new instance of type; with a null type the control is
        /// named later by its layout (ReadXml).
        /// </summary>
        public CustomControl(Type type)
        {
            m_controlType = type;
            if (type != null)
                CreateUserControl(type);
        }

        #region Properties

        [Category("Data")]
        public object Control
        {
            get { return m_control; }
        }

        [DefaultValue(ImageTypes.Metafile)]
        public ImageTypes ImageType
        {
            get { return m_imageType; }
            set
            {
                // The view-change event and the dirty mark are raised only when the value really
                // changes; assigning the same value does nothing.
                if (m_imageType != value)
                {
                    m_imageType = value;
                    RaiseViewChanged();
                    MarkDirty(true);
                }
            }
        }

        #endregion

        #region IControlLayout Members

        /// <summary>
        /// The cookie argument is not used. The first call keeps the instance made by the
        /// constructor; every later call drops it and creates a fresh one from m_controlType.
        /// Example: the first call leaves the instance, balance 0→1, cookie 1; the second call
        /// recreates it, balance 1→2, cookie 2.
        /// </summary>
        void IControlLayout.NewIdentity(int cookie)
        {
            if (m_balance != 0)
            {
                m_control = null;
                if (m_controlType != null)
                    CreateUserControl(m_controlType);
            }
            m_balance++;
            m_cookie = m_balance;
        }

        /// <summary>
        /// The write order, cookie then image type, must match the read order in QuickLoad.
        /// </summary>
        void IControlLayout.QuickSave(BinaryWriter writer)
        {
            writer.Write(m_cookie);
            // Only the first control stored under a cookie is kept; later saves with the same
            // cookie leave the cache entry unchanged.
            if (!m_imageCache.Contains(m_cookie))
                m_imageCache[m_cookie] = m_control;
            writer.Write((int)m_imageType);
        }

        void IControlLayout.QuickLoad(BinaryReader reader)
        {
            m_cookie = reader.ReadInt32();
            // Works only for a cookie that QuickSave has already stored in this instance's cache;
            // for an unknown key the Hashtable indexer yields null, leaving no control.
            m_control = m_imageCache[m_cookie];
            m_imageType = (ImageTypes)reader.ReadInt32();
        }

        #endregion

        #region Support methods

        private void CreateUserControl(Type type)
        {
            // ARControl subclasses are created directly, with no wrapper. For other types, the
            // generated source subclasses the type, so it must not be sealed and must have the
            // GetStyle, SetStyle, OnPaintBackground and OnPaint members that the source calls.
            if (type.IsSubclassOf(typeof(ARControl)))
            {
                m_isModelControl = true;
                m_control = Activator.CreateInstance(type);
                SetControlAsUserControl(true);
            }
            else
            {
                if (type == null)
                    throw new ArgumentException(string.Format("Custom control class cannot create a null type."));
                if (type.IsSealed)
                {
                    string typeName = type.FullName;
                    throw new ArgumentException(string.Format("Custom control class {0} is sealed, cannot be used in this context.", typeName));
                }
                // The wrapper is named "AC" plus the simple type name in the
                // DataDynamics.DynamicControls namespace. A type named Gauge becomes
                // DataDynamics.DynamicControls.ACGauge, the name used again by CreateInstance
                // below.
                string newTypeName = "AC" + type.Name;
                Assembly compiledAssembly = s_controlManager.FindCompiledAssembly(type);
                if (compiledAssembly == null)
                {
                    CSharpCodeProvider codeProvider = new CSharpCodeProvider();
                    ICodeCompiler compiler = codeProvider.CreateCompiler();
                    CompilerParameters compilerparams = new CompilerParameters();
                    compilerparams.ReferencedAssemblies.Add(type.Assembly.Location);
                    string directory = Path.GetDirectoryName(type.Assembly.Location);
                    AssemblyName[] asmNameCol = type.Assembly.GetReferencedAssemblies();

                    // Each reference of the wrapped type's assembly is resolved in this order: a
                    // DLL with that name beside the wrapped assembly, then the location of the
                    // assembly as loaded by its full name, then only the bare file name. A failed
                    // load is swallowed so that the last choice can be used.
                    for (int i = 0; i < asmNameCol.Length; i++)
                    {
                        string refAsmStr = asmNameCol[i].Name + ".dll";
                        if (File.Exists(directory + Path.DirectorySeparatorChar + refAsmStr))
                        {
                            compilerparams.ReferencedAssemblies.Add(
                                directory + Path.DirectorySeparatorChar + refAsmStr);
                        }
                        else
                        {
                            Assembly asm = null;
                            try
                            {
                                asm = Assembly.Load(asmNameCol[i].FullName);
                            }
                            catch (Exception)
                            {
                            }
                            if (asm != null)
                                compilerparams.ReferencedAssemblies.Add(asm.Location);
                            else
                                compilerparams.ReferencedAssemblies.Add(refAsmStr);
                        }
                    }
                    // ActiveReportsPaint is public, so Draw and Render can call it through
                    // reflection, and it reaches the protected OnPaintBackground and OnPaint. The
                    // double-buffer style is switched off only for the call and then restored to
                    // its earlier value.
                    StringBuilder code = new StringBuilder();
                    code.Append("using System;\r\n");
                    code.Append("using System.Drawing;\r\n");
                    code.Append("using System.Windows.Forms;\r\n");
                    code.Append("namespace DataDynamics.DynamicControls {\r\n");
                    code.AppendFormat("public class {0} : {1}\r\n", newTypeName, type.FullName);
                    code.Append("{\r\n");
                    code.Append("public void ActiveReportsPaint(PaintEventArgs e)\r\n");
                    code.Append("{\r\n");
                    code.Append("bool prevVal=this.GetStyle(ControlStyles.DoubleBuffer);\r\n");
                    code.Append("this.SetStyle(ControlStyles.DoubleBuffer,false);\r\n");
                    code.Append("this.OnPaintBackground(e);\r\n");
                    code.Append("this.OnPaint(e);\r\n");
                    code.Append("this.SetStyle(ControlStyles.DoubleBuffer,prevVal);\r\n");
                    code.Append("}\r\n");
                    code.Append("}\r\n");
                    code.Append("}\r\n");
                    string src = code.ToString();
                    CompilerResults results = compiler.CompileAssemblyFromSource(compilerparams, src);
                    compiledAssembly = results.CompiledAssembly;
                    // Registration comes only after a cache miss, so later instances of the same
                    // type skip compilation.
                    s_controlManager.RegisterCompiledAssembly(compiledAssembly, type);
                }
                try
                {
                    // CreateInstance looks up the generated wrapper by its full name and runs its
                    // parameterless constructor.
                    m_control = compiledAssembly.CreateInstance("DataDynamics.DynamicControls." + newTypeName);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                SetControlAsUserControl(true);
            }
        }

        /// <summary>
        /// A false argument does nothing; a true one with no control does nothing either.
        /// </summary>
        private void SetControlAsUserControl(bool activate)
        {
            if (activate)
            {
                if (m_control == null)
                    return;

                if (m_form == null)
                    m_form = new HostForm();

                if (m_control is Control)
                {
                    Control ctl = (Control)m_control;
                    ctl.Visible = true;

                    ctl.Location = new Point(0, 0);
                    // The size is the report size multiplied by the scale factors and truncated to
                    // int. For example, a width of 2.5 with a horizontal factor of 100 gives 250
                    // pixels.
                    ctl.Size = new Size((int)(this.Size.Width * ActiveReport.ScaleOffsets.Horizontal), (int)(this.Size.Height * ActiveReport.ScaleOffsets.Vertical));

                    //in order to get the Paint events of the control - 
                    //it should be added to a container form
                    ctl.Parent = m_form;
                    ctl.Location = new Point(0, 0);
                    // Location and size are set again after parenting, leaving the control at the
                    // origin with the scaled size whatever the parenting did to them.
                    ctl.Size = new Size((int)(this.Size.Width * ActiveReport.ScaleOffsets.Horizontal), (int)(this.Size.Height * ActiveReport.ScaleOffsets.Vertical));
                }
                // Handing the report control's site to the wrapped component gives it the same
                // designer services.
                if (m_control is IComponent)
                {
                    ((IComponent)m_control).Site = ((IComponent)this).Site;
                }
            }
        }

        #endregion

        #region Drawing & Layout


        /// <summary>
        /// A wrapped Control gets the scaled pixel size, as in SetControlAsUserControl, while a
        /// model ARControl gets the unscaled report size.
        /// </summary>
        internal override void InternalSizeChanged()
        {
            base.InternalSizeChanged();
            if (m_control != null)
            {
                if (m_control is Control)
                    ((Control)m_control).Size = new Size((int)(this.Size.Width * ActiveReport.ScaleOffsets.Horizontal), (int)(this.Size.Height * ActiveReport.ScaleOffsets.Vertical));
                else if (m_isModelControl)
                    ((ARControl)m_control).Size = Size;
            }
        }

        /// <summary>
        /// Model controls draw themselves. Other controls are recorded into a metafile that takes
        /// the current graphics' device as reference, at the scaled pixel size. That metafile is
        /// then drawn at the control's location plus offsetP, converted by the same scale factors.
        /// </summary>
        void IControlLayout.Draw(Design.IARControlSite controlSite, InternalC.GraphicsCache cache, System.Drawing.PointF offsetP)
        {
            if (m_isModelControl)
            {
                ((IControlLayout)m_control).Draw(controlSite, cache, offsetP);
            }
            else
            {
                if (m_control != null)
                {
                    Graphics graphics = cache.Graphics;
                    GraphicsState gState = graphics.Save();

                    Size newSize = new Size((int)(this.Size.Width * ActiveReport.ScaleOffsets.Horizontal), (int)(this.Size.Height * ActiveReport.ScaleOffsets.Vertical));
                    Rectangle tmpRect = new Rectangle(0, 0, newSize.Width, newSize.Height);

                    IntPtr ptr = graphics.GetHdc();

                    Metafile metafile = new Metafile(ptr, tmpRect, MetafileFrameUnit.Pixel);

                    graphics.ReleaseHdc(ptr);
                    Graphics metaGraphics = Graphics.FromImage(metafile);

                    // The clip rectangle handed to the painting method covers the whole recorded
                    // area, from the origin to the scaled size.
                    PaintEventArgs pea = new PaintEventArgs(metaGraphics, tmpRect);
                    if (m_control.GetType().BaseType.ToString() != null)
                    {
                        // A base type with this exact full name is painted through its public
                        // Paint method: Graphics, Rectangle, and an enum whose value is parsed
                        // case-insensitively from "Normal". The enum type is taken from the
                        // method's third parameter.
                        if (m_control.GetType().BaseType.ToString() == "SoftwareFX.ChartFX.Chart")
                        {
                            MethodInfo method = m_control.GetType().GetMethod("Paint");
                            ParameterInfo[] paramArray = method.GetParameters();
                            Type paramType = paramArray[2].ParameterType;
                            object paramRepaintType = Enum.Parse(paramType, "Normal", true);
                            method.Invoke(m_control, new object[] { pea.Graphics, pea.ClipRectangle, paramRepaintType });
                        }
                        else
                        {
                            // Only wrapper types generated by CreateUserControl declare
                            // ActiveReportsPaint.
                            MethodInfo method = m_control.GetType().GetMethod("ActiveReportsPaint");
                            method.Invoke(m_control, new object[] { pea });
                        }
                    }
                    else
                    {
                        MethodInfo method = m_control.GetType().GetMethod("ActiveReportsPaint");
                        method.Invoke(m_control, new object[] { pea });
                    }

                    // Disposing the metafile's Graphics ends the recording, so this has to happen
                    // before the metafile is drawn.
                    metaGraphics.Dispose();

                    // The destination keeps the scaled pixel size; only its position is computed,
                    // from offsetP plus Location, each axis multiplied by its scale factor.
                    tmpRect = new Rectangle((int)((offsetP.X + this.Location.X) * ActiveReport.ScaleOffsets.Horizontal), (int)((this.Location.Y + offsetP.Y) * ActiveReport.ScaleOffsets.Vertical),
                        tmpRect.Width, tmpRect.Height);

                    graphics.DrawImage(metafile, tmpRect);
                    graphics.Restore(gState);
                }
            }
        }
        #endregion

        #region Load/Save

        bool DataDynamics.ActiveReports.Design.IPersistControl.WriteXml(System.Xml.XmlElement controlNode)
        {
            // control type
            ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.CustomControl");

            if (!WriteXmlNode(controlNode)) return false;

            ReportFormatHelper.AppendBoundsAttributes(controlNode, controlLocation, controlSize);
            // Names kept from an unresolved ReadXml take priority, so a layout whose control type
            // could not be loaded is saved with its original names.
            if (m_controlTypeStr != null)
                ReportFormatHelper.AppendStringAttribute(controlNode, "ControlType", m_controlTypeStr);
            else
                ReportFormatHelper.AppendStringAttribute(controlNode, "ControlType", m_controlType.FullName);

            if (m_assemblyStr != null)
                ReportFormatHelper.AppendStringAttribute(controlNode, "Assembly", m_assemblyStr);
            else
                ReportFormatHelper.AppendStringAttribute(controlNode, "Assembly", m_controlType.Assembly.FullName);

            ReportFormatHelper.AppendIntAttribute(controlNode, "ImageType", (int)m_imageType);

            return true;
        }

        private void getAssemblyNameInfo(string asmName, out string name, out string version, out string publickey)
        {
            name = "";
            version = "";
            publickey = "";
            //name,version,culture,publickeytoken
            int commaIndex = asmName.IndexOf(",");
            // A name without a comma is taken whole as the simple name.
            if (commaIndex == -1)
            {
                name = asmName;
                return;
            }
            name = asmName.Substring(0, commaIndex);
            string tempStr = asmName.Substring(commaIndex + 1);
            commaIndex = tempStr.IndexOf("Version");
            if (commaIndex != -1)
            {
                version = tempStr.Substring(commaIndex + 7 /*strlen("Version")*/);
                commaIndex = version.IndexOf("=");
                version = version.Substring(commaIndex + 1);
                commaIndex = version.IndexOf(",");
                // When nothing follows the version, the method returns before looking for a token,
                // so publickey stays "".
                if (commaIndex == -1)
                {
                    version = version.Trim();
                    return;
                }
                version = version.Substring(0, commaIndex).Trim();
                commaIndex = tempStr.IndexOf("PublicKeyToken");
                if (commaIndex != -1)
                {
                    publickey = tempStr.Substring(commaIndex + 14 /*strlen("PublicKeyToken")*/);
                    commaIndex = publickey.IndexOf("=");
                    publickey = publickey.Substring(commaIndex + 1);
                    commaIndex = publickey.IndexOf(",");
                    if (commaIndex != -1)
                    {
                        publickey = publickey.Substring(0, commaIndex);
                    }
                    // The token is upper-cased with the invariant culture, so a token written as
                    // "null" becomes "NULL", the form ReadXml checks for.
                    publickey = publickey.Trim().ToUpper(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Returns false when the base node fails to read or when ControlType or Assembly is
        /// missing. A type that cannot be created still yields true: the raw names are kept for
        /// WriteXml and no control is built.
        /// </summary>
        bool DataDynamics.ActiveReports.Design.IPersistControl.ReadXml(System.Xml.XmlNode controlNode)
        {
            if (!ReadXmlNode(controlNode)) return false;

            string controlType = null;
            XmlAttributeReader.ReadString(controlNode, "ControlType", ref controlType);
            if (controlType == null)
                return false;
            string assemblyName = null;
            XmlAttributeReader.ReadString(controlNode, "Assembly", ref assemblyName);
            if (assemblyName == null)
                return false;

            object instance = null;
            string name = null, version = null, publickey = null;
            ISite site = ((IComponent)this).Site;
            // With a designer site, the site resolves the assembly first. It may return a file
            // path, which is loaded with LoadFrom, or an Assembly itself.
            if (site != null && site.Container is Design.IARControlSite)
            {
                Design.IARControlSite controlSite = site.Container as Design.IARControlSite;
                if (controlSite != null)
                {
                    // name, version and publickey are parsed only on this path; without a designer
                    // site they stay null for the fallbacks below.
                    getAssemblyNameInfo(assemblyName, out name, out version, out publickey);
                    object loaded = controlSite.LoadDTAssembly(assemblyName, name, version, publickey);
                    Assembly assembly = null;
                    if (loaded is string)
                    {
                        string filePath = (string)loaded;
                        assembly = Assembly.LoadFrom(filePath);
                    }
                    else
                    {
                        assembly = (Assembly)loaded;
                    }
                    if (assembly != null)
                    {
                        instance = assembly.CreateInstance(controlType);
                    }
                }
            }
            // Each fallback runs only when the previous one threw; a load that succeeds but whose
            // CreateInstance finds no such type ends the chain with instance still null. Each
            // exception is written to the console.
            if (instance == null)
            {
                try
                {
                    Assembly load1 = Assembly.Load(assemblyName);
                    instance = load1.CreateInstance(controlType);
                }
                catch (Exception loadEx)
                {
                    Console.Write(loadEx.ToString());
                    try
                    {
                        Assembly load2 = AppDomain.CurrentDomain.Load(assemblyName);
                        instance = load2.CreateInstance(controlType);
                    }
                    catch (Exception domainEx)
                    {
                        Console.Write(domainEx.ToString());

                        try
                        {
                            Assembly load3 = Assembly.LoadWithPartialName(assemblyName);
                            instance = load3.CreateInstance(controlType);
                        }
                        catch (Exception partialEx)
                        {
                            Console.Write(partialEx.ToString());
                            try
                            {
                                string tokenValue = null;
                                // A "NULL" token concatenates as an empty string, which leaves
                                // PublicKeyToken= with no value. Any other parsed token is used as
                                // is.
                                if (publickey != null && "NULL" != publickey)
                                {
                                    tokenValue = publickey;
                                }

                                String fullName = name + ", Version=0.0.0.0, Culture=neutral, PublicKeyToken=" +
                                    tokenValue;

                                Assembly asm = Assembly.Load("ZedGraph, Version=0.0.0.0");
                                asm = Assembly.Load(fullName);

                                instance = asm.CreateInstance(controlType);
                            }
                            catch (Exception qualifiedEx)
                            {
                                Console.Write(qualifiedEx.ToString());

                            }
                        }
                    }

                }
            }
            if (instance == null)
            {
                m_controlTypeStr = controlType;
                m_assemblyStr = assemblyName;
                return true;
            }
            m_controlTypeStr = null;
            m_assemblyStr = null;
            // The loaded instance itself is dropped: only its type is kept, and CreateUserControl
            // builds the control, wrapping it when the type is not an ARControl.
            m_controlType = instance.GetType();
            if (m_controlType != null )
                CreateUserControl(m_controlType);
            int imgType = 0;
            // ImageType is read only when the type resolved; a missing attribute leaves imgType at
            // 0.
            XmlAttributeReader.ReadInt(controlNode , "ImageType",ref imgType );
            m_imageType = (ImageTypes)imgType;

            return true;
        }

        #endregion

        /// <summary>
        /// The page receives the control's entry through ControlInfoBegin even when there is no
        /// control to paint. startPos and endPos give the vertical slice of the control, in report
        /// units, that falls on this page.
        /// </summary>
        void IControlLayout.Render(
            InternalC.GraphicsCache cache, Document.Page page,
            PointF pageOffset, float startPos, float endPos)
        {
            Size newSize = new Size((int)(this.Size.Width * ActiveReport.ScaleOffsets.Horizontal), (int)(this.Size.Height * ActiveReport.ScaleOffsets.Vertical));
            Rectangle tmpRect = new Rectangle(0, 0, newSize.Width, newSize.Height);
            page.ControlInfoBegin(ControlType.Custom, this.Name, tmpRect);

            if (m_control == null)
                return;

            if (m_isModelControl)
            {
                ((IControlLayout)m_control).Render(cache, page, pageOffset, startPos, endPos);
                return;
            }

            // A Graphics for the screen (window handle zero) serves only as the reference device
            // for the metafile and is disposed at the end.
            Graphics gfx = Graphics.FromHwnd(IntPtr.Zero);
            GraphicsState gState = gfx.Save();

            System.Drawing.Image pngImage = null;

            switch (m_imageType)
            {
                case ImageTypes.Metafile:
                    // Mono's GDI+ records no metafiles: there the control is drawn into a bitmap.
                    if (Type.GetType("Mono.Runtime") != null)
                        goto case ImageTypes.PNG;
                    IntPtr ptr = gfx.GetHdc();
                    pngImage = new Metafile(ptr, tmpRect, MetafileFrameUnit.Pixel);
                    gfx.ReleaseHdc(ptr);
                    break;
                case ImageTypes.PNG:
                    // The bitmap has the scaled pixel size, the same as the metafile frame.
                    pngImage = new Bitmap(newSize.Width, newSize.Height);
                    break;
            }
            Graphics metaGraphics = Graphics.FromImage(pngImage);

            PaintEventArgs pea = new PaintEventArgs(metaGraphics, tmpRect);
            // This dispatch matches the one in Draw, except that the chart-style Paint receives
            // tmpRect directly.
            if (m_control.GetType().BaseType.ToString() != null)
            {
                if ((m_control.GetType().BaseType.ToString()
                    == ("SoftwareFX.ChartFX.Chart")))
                {
                    MethodInfo method = m_control.GetType().GetMethod("Paint");
                    ParameterInfo[] paramArray = method.GetParameters();
                    Type paramType = paramArray[2].ParameterType;
                    object paramRepaintType = Enum.Parse(paramType, "Normal", true);
                    method.Invoke(m_control, new object[] { pea.Graphics, tmpRect, paramRepaintType });
                }
                else
                {
                    MethodInfo method = m_control.GetType().GetMethod("ActiveReportsPaint");
                    object[] c_objs = new object[] { pea };
                    method.Invoke(m_control, c_objs);
                }

            }

            metaGraphics.Dispose();

            // The image recorded at scaled pixel size is drawn into the unscaled report rectangle,
            // shifted by pageOffset.
            float startX = this.controlLocation.X;
            float startY = this.controlLocation.Y;
            float endX = this.Size.Width;
            float endY = this.Size.Height;

            RectangleF drawRect = new RectangleF(startX, startY, endX
                , endY);
            drawRect.Offset(pageOffset);

            bool rcSaved = false;
            // When the slice starts inside the control, the clip is the slice height endPos −
            // startPos at the unshifted top, and the image moves up by startPos. Example: height
            // 3, startPos 1 and endPos 2.5 give a clip of height 1.5, with the image 1 unit
            // higher.
            if (startPos > 0)
            {
                if (endPos < this.Size.Height)
                {
                    page.SaveClip();
                    page.IntersectClip(drawRect.X, drawRect.Y, drawRect.Width, endPos - startPos);
                    drawRect.Y -= startPos;
                    rcSaved = true;
                }
                else
                {
                    page.SaveClip();
                    page.IntersectClip(drawRect.X, drawRect.Y, drawRect.Width, endPos - startPos);
                    drawRect.Y -= startPos;
                    rcSaved = true;
                }
            }
            else
            {
                // A slice starting at the top that ends before the bottom is clipped without a
                // shift; a control that fits entirely gets no clip.
                if (endPos < this.Size.Height)
                {
                    page.SaveClip();
                    page.IntersectClip(drawRect.X, drawRect.Y, drawRect.Width, endPos - startPos);
                    rcSaved = true;
                }

            }

            page.DrawImage(pngImage, drawRect.X, drawRect.Y, drawRect.Width, drawRect.Height);

            // rcSaved makes sure RestoreClip is called only after a matching SaveClip.
            if (rcSaved)
                page.RestoreClip();

            gfx.Restore(gState);
            gfx.Dispose();
        }

    }

    /// <summary>
    /// An empty Form that CustomControl uses only as the parent of a wrapped control.
    /// </summary>
    internal class HostForm : Form
    {
        public HostForm()
        {
        }
    }

    /// <summary>
    /// Keeps a list of wrapped types paired with their compiled assemblies. A lock on the
    /// AssemblyCache type guards that list, so all instances, including the static one in
    /// CustomControl, share one lock.
    /// </summary>
    internal class AssemblyCache : IDisposable
    {
        public AssemblyCache()
        {
            m_compiledAssemblyList = new ArrayList();
        }

        /// <summary>
        /// A linear search that returns the first entry whose wrapped type is the same Type object,
        /// or null if there is none.
        /// </summary>
        public Assembly FindCompiledAssembly(Type controlType)
        {
            lock (typeof(AssemblyCache))
            {
                int icount = m_compiledAssemblyList.Count;
                for (int i = 0; i < icount; ++i)
                {
                    CompiledAssemblyEntry asmInfo = (CompiledAssemblyEntry)m_compiledAssemblyList[i];
                    if (asmInfo.WrappedType == controlType)
                    {
                        return asmInfo.CompiledAssembly;
                    }
                }
            }
            return null;
        }

        public void RegisterCompiledAssembly(Assembly assembly, Type controlType)
        {
            lock (typeof(AssemblyCache))
            {
                // Entries are appended without a duplicate check. Two callers that both miss may
                // both register, and FindCompiledAssembly then returns the earlier entry.
                m_compiledAssemblyList.Add(new CompiledAssemblyEntry(controlType, assembly));
            }
        }

        /// <summary>
        /// Disposes every entry, which deletes its assembly file, and empties the list. Find and
        /// Register do not check m_disposed, so a disposed cache simply starts empty.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_disposed)
                return;
            if (disposing)
            {
                if (m_compiledAssemblyList != null)
                {
                    foreach (CompiledAssemblyEntry asmInfo in m_compiledAssemblyList)
                    {
                        asmInfo.Dispose();
                    }
                    m_compiledAssemblyList.Clear();
                }
            }
            m_disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private ArrayList m_compiledAssemblyList;
        private bool m_disposed = false;
    }

    /// <summary>
    /// Pairs a wrapped type with the assembly compiled for it and removes that assembly's file from
    /// disk when disposed.
    /// </summary>
    internal class CompiledAssemblyEntry : IDisposable
    {
        [DllImport("Kernel32.dll")]
        static extern uint DeleteFile(string fileName);

        [DllImport("Kernel32.dll")]
        static extern uint GetLastError();

        [DllImport("Kernel32.dll" )]
static extern uint   GetFileAttributes (string fileName );

[DllImport("Kernel32.dll" )]
static extern uint   SetFileAttributes ( string fileName,uint ptr);



        public CompiledAssemblyEntry(Type wrappedType, Assembly compiledAssembly)
        {
            m_compiledAssembly = compiledAssembly;
            m_wrappedType = wrappedType;
        }

        public Assembly CompiledAssembly
        {
            get
            {
                return m_compiledAssembly;
            }
        }

        public Type WrappedType
        {
            get
            {
                return m_wrappedType;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            ReleaseResources(true);
        }

        #endregion

        /// <summary>
        /// The assembly's Location is read before the reference is cleared, because the file path
        /// is still needed for the Win32 calls. Their return codes are not examined and any
        /// exception is swallowed, so disposal never fails on a file that cannot be changed or
        /// deleted.
        /// </summary>
        protected void ReleaseResources(bool disposing)
        {
            if (m_disposed)
                return;
            if (disposing)
            {
                m_wrappedType = null;
                String fileName = m_compiledAssembly.Location;
                m_compiledAssembly = null;
                try
                {
                    uint attrs = SetFileAttributes(fileName,1+2+4+8+16);
                    uint res = DeleteFile(fileName);
                }
                catch ( Exception )
                {

                }
            }
            // Set whether or not the file was removed, so the entry never repeats the attempt.
            m_disposed = true;
        }

        private Assembly m_compiledAssembly = null;
        private Type m_wrappedType = null;
        private bool m_disposed = false;
    }

}
