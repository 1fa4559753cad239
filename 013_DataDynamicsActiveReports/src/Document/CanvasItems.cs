using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections;
using System.Security.Permissions;

namespace DataDynamics.ActiveReports.Document
{
  /// <summary>
  /// Wraps a render context.
  /// </summary>
  ///<summary>
  /// Class to signify a control on a section.
  /// </summary>
  public class ControlInfo : CanvasItem
  {
    /// <summary>
    /// Marker item that carries a control's type, name and bounds. It draws nothing.
    /// </summary>
    private ControlType controlType = ControlType.None;
    private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
    private string name = string.Empty;

    #region ctor
    /// <summary>
    /// Only reading uses this constructor. The ARLabel default is overwritten as soon as Read runs.
    /// </summary>
    internal ControlInfo() : base(CanvasType.ControlInfo)
    {
      controlType = ControlType.ARLabel;
    }

    internal ControlInfo(ControlType type, string name, System.Drawing.RectangleF bounds)
      : base(CanvasType.ControlInfo)
    {
      this.controlType = type;
      this.bounds = bounds; 
      this.name = name;
    }
    #endregion

    #region object properties

    /// <summary>
    /// Type of control.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public ControlType ControlType { get { return controlType; } }

    /// <summary>
    /// Name of the control.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public string Name { get { return name; } }

    /// <summary>
    /// Bounds of the control.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public System.Drawing.RectangleF Bounds
    {
      get { return bounds; }
    }
    #endregion

    #region canvasitem members

    public override CanvasItem Clone()
    {
      return new ControlInfo(controlType, name, bounds);
    }
  
    #endregion

    /// <summary>
    /// Prints a string object representing the ControlInfo object
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} Control Type: {1} Name: {2}", base.ToString(), controlType.ToString(), name);
    }

    internal static ControlInfo ReadControlInfo(BinaryReader reader, short fileVersion)
    {
      ControlInfo controlinfo = new ControlInfo();
      controlinfo.Read(reader, fileVersion);
      return controlinfo;
    }

    /// <summary>
    /// Fields come in exactly the order Write emits them after base.Write: an Int16 type, the name
    /// string, then X, Y, Width and Height as singles. Changing the order on either side makes
    /// stored files read back wrongly.
    /// </summary>
    internal override void Read(BinaryReader reader, short fileVersion)
    {
      controlType = (ControlType)reader.ReadInt16();
      name = reader.ReadString();
      // Members can be set in place because bounds is a field. RectangleF is a struct, so the same
      // assignment through the Bounds property would not compile.
      bounds.X = reader.ReadSingle();
      bounds.Y = reader.ReadSingle();
      bounds.Width = reader.ReadSingle();
      bounds.Height = reader.ReadSingle();
    }

    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);
      writer.Write((Int16)(controlType));
      writer.Write(name);
      writer.Write(bounds.X);
      writer.Write(bounds.Y);
      writer.Write(bounds.Width);
      writer.Write(bounds.Height);
    }

    /// <summary>
    /// Nothing is drawn for this marker.
    /// </summary>
    internal override void Render(RenderContext context)
    {
    }
  }

  /// <summary>
  /// Class to signify the end of a control.
  /// </summary>
  public class ControlInfoEnd : CanvasItem
  {
    internal ControlInfoEnd() : base(CanvasType.ControlInfoEnd) { }

    #region canvasitem members

    public override CanvasItem Clone()
    {
      return new ControlInfoEnd();
    }
        
    #endregion

    /// <summary>
    /// Prints a string object representing the ControlInfoEnd object
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0}", base.ToString());
    }

    internal static ControlInfoEnd ReadControlInfoEnd(BinaryReader reader, short fileVersion)
    {
      // Write adds nothing after base.Write, so there is no payload to read here.
      return new ControlInfoEnd();
    }

    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);
    }

    internal override void Render(RenderContext context)
    {
    }
  }

  ///<summary>
  ///Class to signify the end of a section.
  /// </summary>
  public class SectionInfoEnd : CanvasItem
  {
    internal SectionInfoEnd() : base(CanvasType.SectionInfoEnd) { }

    #region canvasitem implementation

    public override CanvasItem Clone()
    {
      return new SectionInfoEnd();
    }
        
    #endregion

    /// <summary>
    /// Prints a string object representing the SectionInfoEnd object
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0}", base.ToString());
    }

    internal static SectionInfoEnd ReadSectionInfoEnd(BinaryReader reader, short fileVersion)
    {
      // No payload, the same as ControlInfoEnd.
      return new SectionInfoEnd();
    }

    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);
    }

    internal override void Render(RenderContext context)
    {
    }
  }

  /// <summary>
  /// Class to signify the beginning of a section.
  /// </summary>
  public class SectionInfo : CanvasItem
  {
    private string name = string.Empty;
    private SectionType sectionType = SectionType.Detail;

    #region ctor

    /// <summary>
    /// Only reading uses this constructor. Read never restores the name, so it stays string.Empty.
    /// </summary>
    internal SectionInfo() : base(CanvasType.SectionInfo) { }

    internal SectionInfo(SectionType type, string name)
      : base(CanvasType.SectionInfo)
    {
      sectionType = type;
      this.name = name;
    }

    #endregion

    #region object Properties

    /// <summary>
    /// Gets the type of section.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public SectionType SectionType { get { return sectionType; } }

    /// <summary>
    /// Gets the name of the section.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public string Name { get { return name; } }

    #endregion

    #region canvasitem members

    public override CanvasItem Clone()
    {
      return new SectionInfo(sectionType, name);
    }
    #endregion

    /// <summary>
    /// Prints a string object representing the SectionInfo object
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} Section Type: {1}", base.ToString(), sectionType.ToString());
    }

    internal static SectionInfo ReadSectionInfo(BinaryReader reader, short fileVersion)
    {
      SectionInfo sectioninfo = new SectionInfo();
      sectioninfo.Read(reader, fileVersion);
      return sectioninfo;
    }

    /// <summary>
    /// Only the section type is stored. Name is neither written nor read, so a SectionInfo loaded
    /// from a file has an empty name.
    /// </summary>
    internal override void Read(BinaryReader reader, short fileVersion)
    {
      sectionType = (SectionType)reader.ReadInt16();
    }

    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);
      writer.Write((Int16)sectionType);
    }

    internal override void Render(RenderContext context)
    {
    }

  }

  /// <summary>
  /// Singnify the start of an evaluation of a group.
  /// </summary>
  public class EvaluationStart : CanvasItem
  {
    internal EvaluationStart() : base(CanvasType.EvaluationStart) { }

    #region canvasitem members

    public override CanvasItem Clone()
    {
      return new EvaluationStart();
    }
        
    #endregion

    /// <summary>
    /// Prints a string object representing the EvaluationStart object
    /// </summary>
    public override string ToString()
    {
      return "";
    }

    /// <summary>
    /// No payload: Write adds nothing after base.Write.
    /// </summary>
    internal static EvaluationStart ReadEvaluationStart(BinaryReader reader, short fileVersion)
    {
      EvaluationStart evaluationstart = new EvaluationStart();
      return evaluationstart;
    }

    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);
    }

    internal override void Render(RenderContext context)
    {
    }
  }

  /// <summary>
  /// Signify the end of an evaluation of a group.
  /// </summary>
  public class EvaluationEnd : CanvasItem
  {
    internal EvaluationEnd() : base(CanvasType.EvaluationEnd) { }

    #region canvasitem members

    public override CanvasItem Clone()
    {
      return new EvaluationEnd();
    }
   
    #endregion

    /// <summary>
    /// Prints a string object representing the EvaluationEnd object
    /// </summary>
    public override string ToString()
    {
      return "";
    }

    /// <summary>
    /// No payload, the same as EvaluationStart.
    /// </summary>
    internal static EvaluationEnd ReadEvaluationEnd(BinaryReader reader, short fileVersion)
    {
      EvaluationEnd evaluationend = new EvaluationEnd();
      return evaluationend;
    }

    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);
    }

    internal override void Render(RenderContext context)
    {
    }
  }

  /// <summary>
  /// Represents a character spacing attribute for text
  /// </summary>
  public class SetCharacterSpacing : CanvasItem
  {
    private float spacing = 0;

    internal SetCharacterSpacing(float characterSpacing) : base(CanvasType.SetCharacterSpacing)
    {
      spacing = characterSpacing;
    }

    #region canvasitem members
    public override CanvasItem Clone()
    {
      return new SetCharacterSpacing(spacing);
    }
    #endregion

    /// <summary>
    /// Prints a string object representing the SetCharacterSpacing object
    /// </summary>
    public override string ToString()
    {
      return string.Format("CharacterSpacing: {0}", spacing);
    }

    /// <summary>
    /// Gets or sets the amount of space between characters.
    /// The default is 0.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public float CharacterSpacing
    {
      get { return spacing; }
      set { spacing = value; }
    }

    /// <summary>
    /// Creates a SetCharacterSpacing object from a BinaryReader
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public static SetCharacterSpacing CreateRead(BinaryReader reader, short fileVersion)
    {
      // 0f is only a placeholder that Read replaces with the stored value.
      SetCharacterSpacing item = new SetCharacterSpacing(0f);
      item.Read(reader, fileVersion);
      return item;
    }

    /// <summary>
    /// Reads one single, matching what Write emits after base.Write.
    /// </summary>
    internal override void Read(BinaryReader reader, short fileVersion)
    {
      spacing = reader.ReadSingle();
    }

    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);
      writer.Write(spacing);
    }

    internal override void Render(RenderContext context)
    {
      // Sets state on the render context instead of drawing anything.
      context.CharacterSpacing = spacing;
    }
  }

  /// <summary>
  /// Represents a line spacing attribute for text
  /// </summary>
  public class SetLineSpacing : CanvasItem
  {
    private float spacing = 0;

    internal SetLineSpacing(float lineSpacing)
      : base(CanvasType.SetLineSpacing)
    {
      spacing = lineSpacing;
    }

    #region canvasitem members
    public override CanvasItem Clone()
    {
      return new SetLineSpacing(spacing);
    }
    #endregion

    /// <summary>
    /// Prints a string object representing the SetLineSpacing object
    /// </summary>
    public override string ToString()
    {
      return string.Format("LineSpacing: {0}", spacing);
    }

    /// <summary>
    /// Gets or sets the amount of space between lines.
    /// The default is 0.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public float LineSpacing
    {
      get { return spacing; }
      set { spacing = value; }
    }

    /// <summary>
    /// Creates a SetLineSpacing object from a BinaryReader
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public static SetLineSpacing CreateRead(BinaryReader reader, short fileVersion)
    {
      // 0f is only a placeholder that Read replaces with the stored value.
      SetLineSpacing item = new SetLineSpacing(0f);
      item.Read(reader, fileVersion);
      return item;
    }

    internal override void Read(BinaryReader reader, short fileVersion)
    {
      spacing = reader.ReadSingle();
    }

    internal override void Write(BinaryWriter writer, short fileVersion)
    {
      base.Write(writer, fileVersion);
      writer.Write(spacing);
    }

    internal override void Render(RenderContext context)
    {
      // Sets state on the render context instead of drawing anything.
      context.LineSpacing = spacing;
    }
  }
}
