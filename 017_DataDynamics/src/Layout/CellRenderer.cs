/*
 * Writes one report cell into a spreadsheet sheet. It first lets each queued layout shape draw its
 * own area. It then builds a fresh CellFormat from the outer border and the assigned style
 * context: font, colors, alignment and rotation. Finally it draws that format over the configured
 * row and column span. Callers set TextFormat, RowSpan, ColumnSpan and OuterBorder and add shapes
 * to Renderers before calling RenderCell, which returns the start row plus RowSpan so the caller
 * can move on.
 */
using System;
using System.Drawing;
using DataDynamics;
using DataDynamics.ActiveReports;
using DataDynamics.SpreadBuilder.Style;
using DataDynamics.SpreadBuilder;

namespace Layout
{
    /// <summary>
    /// Holds the formatting state for one cell between configuration and a single RenderCell call;
    /// ConvertLineStyle maps report border styles to spreadsheet border styles for ApplyBorder.
    /// </summary>
    internal class CellRenderer
    {
        private PageItemCollection _shapes;
        private DataDynamics.ActiveReports.Border _border;
        private string _subReportName = string.Empty;
        private CanvasIteration.StyleContext _style = null;
        private int _formatcols = 0;     // number of columns for formatting or merging
        private int _formatrows = 0;     // number of rows for formatting or merging 
        private int _indent = 0;
        private int _padding = 0;
        private string _tag = string.Empty;
        /// <summary>
        /// Forces merging in the final Draw call even when isMergingAllowed is false, but it does
        /// not change how horizontal alignment is chosen.
        /// </summary>
        internal bool forceMerge = false;

        public CellRenderer()
        {
        }

        /// <summary>
        /// Shapes come first, then the cell format is assembled, and Draw is called last, so the
        /// text cell is written after the shapes that sit behind it.
        /// </summary>
        public int RenderCell(DDSheet sheet, int xlRow, int xlColumn, bool isMergingAllowed)
        {
            // A new format per call means no border, font or alignment set for an earlier cell
            // carries over to this one.
            CellFormat xlcell = new CellFormat();

            //****************************************************
            // draw all shapes behind the textbox
            //****************************************************
            if (_shapes != null && _shapes.Count > 0)
            {
                // Renderers returns _shapes here, because the check above already found it
                // non-null and non-empty.
                foreach (LayoutElement shape in Renderers)
                {
                    // Each shape receives this renderer before rendering, so it can take style
                    // from the cell it sits behind.
                    shape.RenderStyle(this);
                    // Shapes get the end row and column as start plus span; for example, row 5
                    // with RowSpan 2 gives them rows 5 to 7.
                    shape.Render(sheet, xlRow, xlColumn, xlRow + RowSpan, xlColumn + ColumnSpan, isMergingAllowed);
                }
            }

            //***************************************
            // draw the border around the textbox 
            //***************************************
            ApplyBorder(xlcell);

            //******************************
            // draw the cell's contents
            //******************************
            if (_style != null)
            {
                //****************************
                // background color
                //****************************
                if (!TextFormat.IsTransparent)
                {
                    // TextFormat is the same field as _style, so it is non-null here, and
                    // transparent styles leave the back color unset.
                    xlcell.BackColor = _style.BackColor;
                }

                if (_style.Font != null)
                {
                    // Size and name below are only written when they differ from the workbook
                    // defaults, so default cells keep those properties unset.
                    if (_style.Font.SizeInPoints != Workbook.DefaultFontSizeInPoints)
                    {
                        xlcell.FontSize = _style.Font.SizeInPoints;
                    }

                    string fontName = _style.Font.Name;
                    if (fontName != Workbook.DefaultFontName)
                    {
                        xlcell.FontName = fontName;
                    }

                    if (_style.Font.Bold)
                    {
                        xlcell.Bold = true;
                    }
                    if (_style.Font.Italic) xlcell.Italic = true;
                    if (_style.Font.Underline)
                    {
                        xlcell.Underline = FontUnderlineStyles.Single;
                    }
                    if (_style.Font.Strikeout) xlcell.Strikeout = true;
                }

                Color fgColor = _style.ForeColor;
                // Opaque black (A 255, RGB 0,0,0) is skipped and left to the default, while any
                // other color, including transparent black with A 0, is written.
                if (fgColor.R != 0 ||
                    fgColor.G != 0 ||
                    fgColor.B != 0 ||
                    255 != fgColor.A)
                {
                    xlcell.ForeColor = _style.ForeColor;
                }

                //*************************************************
                // HorzAlignments:
                // Center | CenterAcrossSelection | Fill | General | 
                // Justify | Left | Right
                //*************************************************
                if (isMergingAllowed || ColumnSpan == 0)
                {
                    // Alignment is honored when merging is allowed or the cell spans zero columns;
                    // otherwise the else branch forces Left.
                    switch (_style.TextAlignment)
                    {
                        case TextAlignment.Center:
                            xlcell.HorzAlignment = HorzAlignments.Center;
                            break;
                        case TextAlignment.Justify:
                            xlcell.HorzAlignment = HorzAlignments.Justify;
                            break;
                        case TextAlignment.Right:
                            xlcell.HorzAlignment = HorzAlignments.Right;
                            break;
                        // Left and any other value leave HorzAlignment unset instead of writing
                        // Left explicitly.
                        default:
                            // should cover left, general
                            // i don't want to set the left one 
                            break;
                    }
                }
                else
                {
                    // when merging is not allowed, just ignore text alignment
                    xlcell.HorzAlignment = HorzAlignments.Left;
                }

                //*********************************************************
                // VertAlignments: Bottom | Center | Distributed | Justify | Top
                //*********************************************************
                // VertAlignment=Bottom
                switch (_style.VerticalTextAlignment)
                {
                    case VerticalTextAlignment.Middle:
                        xlcell.VertAlignment = VertAlignments.Center;
                        break;
                    case VerticalTextAlignment.Top:
                        xlcell.VertAlignment = VertAlignments.Top;
                        break;
                    // Bottom and any unlisted value both end up as Bottom, so vertical alignment
                    // is always written when a style exists.
                    default:
                        xlcell.VertAlignment = VertAlignments.Bottom;
                        break;
                }


                //*******************************************************
                //  Rotation
                //*******************************************************
                 
                if (_style.Angle != 0)
                {
                    // Only positive angles change Rotation; a negative angle leaves it unset.
                    int deg = _style.Angle;
                    if (deg > 0)
                    {
                        if (deg < 90)
                        {
                            // Angles 1 to 89 pass through unchanged; for example, 45 becomes 45.
                            xlcell.Rotation = (short)deg;
                        }
                        else if (deg < 181)
                        {
                            // Angles 90 to 180 clamp to 90; for example, 120 becomes 90.
                            xlcell.Rotation = 90;
                        }
                        else if (deg < 271)
                        {
                            // Angles 181 to 270 become 180.
                            xlcell.Rotation = 180;
                        }
                        else if (deg < 360)
                        {
                            // Angles 271 to 359 become deg minus 179; for example, 300 gives diff
                            // 120 and Rotation 121, and 359 gives 180.
                            short diff = (short)(deg - 180);
                            xlcell.Rotation = (short)(diff + 1);
                        }
                        else
                        {
                            // Angles of 360 or more reset Rotation to 0.
                            xlcell.Rotation = 0;
                        }
                    }
                }
            }


            // body
            xlcell.Draw(sheet, xlRow, xlColumn, _formatrows, _formatcols, isMergingAllowed || forceMerge);

            // return the next rows
            return xlRow + _formatrows;
        }

        #region properties
        /// <summary>
        /// Created lazily on first access. RenderCell checks _shapes directly, so a cell that never
        /// touched Renderers skips the shape pass without allocating a list.
        /// </summary>
        public PageItemCollection Renderers
        {
            get
            {
                if (_shapes == null)
                {
                    _shapes = new PageItemCollection();
                }
                return _shapes;
            }
        }

        /// <summary>
        /// When this is null, RenderCell skips every font, color, alignment and rotation step, but
        /// the border and Draw still run.
        /// </summary>
        public CanvasIteration.StyleContext TextFormat
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// Drives both the number of rows passed to Draw and the amount added to the row returned
        /// by RenderCell.
        /// </summary>
        public int RowSpan
        {
            get { return _formatrows; }
            set { _formatrows = value; }
        }

        /// <summary>
        /// Besides sizing the draw, a value of zero lets text alignment apply even when merging is
        /// not allowed.
        /// </summary>
        public int ColumnSpan
        {
            get { return _formatcols; }
            set { _formatcols = value; }
        }

        public int Indent
        {
            get { return _indent; }
            set { _indent = value; }
        }

        public int Padding
        {
            get { return _padding; }
            set { _padding = value; }
        }

        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// When null, ApplyBorder leaves all four border sides of the cell format untouched.
        /// </summary>
        public virtual DataDynamics.ActiveReports.Border OuterBorder
        {
            get { return _border; }
            set { _border = value; }
        }
        #endregion

        /// <summary>
        /// Copies style and color for all four sides from OuterBorder, converting each style
        /// through ConvertLineStyle.
        /// </summary>
        void ApplyBorder(CellFormat cell)
        {
            // The border check comes before the cell check, so a null cell with no border returns
            // quietly instead of throwing.
            if (_border == null)
            {
                return;
            }

            if (cell == null)
            {
                // Only reachable when a border is set and a null format is passed.
                throw new ArgumentNullException("cell");
            }

            //**************************************
            // top border
            //**************************************
            DataDynamics.ActiveReports.Border b = _border;
            cell.TopBorderStyle = ConvertLineStyle(b.TopStyle);
            cell.TopBorderColor = b.TopColor;

            //**************************************
            // left border
            //**************************************
            cell.LeftBorderStyle = ConvertLineStyle(b.LeftStyle);
            cell.LeftBorderColor = b.LeftColor;

            //**************************************
            // right border
            //**************************************
            cell.RightBorderStyle = ConvertLineStyle(b.RightStyle);
            cell.RightBorderColor = b.RightColor;

            //**************************************
            // bottom border
            //**************************************
            cell.BottomBorderStyle = ConvertLineStyle(b.BottomStyle);
            cell.BottomBorderColor = b.BottomColor;
        }


        /// <summary>
        /// Maps each report border style to the closest spreadsheet style by weight: Solid becomes
        /// Thin, ThickSolid becomes Medium and ExtraThickSolid becomes Thick.
        /// </summary>
        private DataDynamics.SpreadBuilder.Style.BorderLineStyle ConvertLineStyle(DataDynamics.ActiveReports.BorderLineStyle lineStyle)
        {
            switch (lineStyle)
            {
                case DataDynamics.ActiveReports.BorderLineStyle.Dash:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Dashed;
                case DataDynamics.ActiveReports.BorderLineStyle.DashDot:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.DashDot;
                case DataDynamics.ActiveReports.BorderLineStyle.DashDotDot:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.DashDotDot;
                case DataDynamics.ActiveReports.BorderLineStyle.Dot:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Dotted;
                case DataDynamics.ActiveReports.BorderLineStyle.Double:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Double;
                case DataDynamics.ActiveReports.BorderLineStyle.None:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.None;
                case DataDynamics.ActiveReports.BorderLineStyle.Solid:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Thin;
                case DataDynamics.ActiveReports.BorderLineStyle.ThickSolid:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Medium;
                case DataDynamics.ActiveReports.BorderLineStyle.ExtraThickSolid:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Thick;
                case DataDynamics.ActiveReports.BorderLineStyle.ThickDash:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.MediumDashed;
                case DataDynamics.ActiveReports.BorderLineStyle.ThickDashDot:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.MediumDashDot;
                case DataDynamics.ActiveReports.BorderLineStyle.ThickDashDotDot:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.MediumDashDotDot;
                // ThickDot and ThickDouble map to the same targets as Dot and Double, so their
                // extra weight is dropped.
                case DataDynamics.ActiveReports.BorderLineStyle.ThickDot:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Dotted;
                case DataDynamics.ActiveReports.BorderLineStyle.ThickDouble:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Double;
                // Any value not listed falls back to Medium instead of None, so an unrecognized
                // style still draws a visible line.
                default:
                    return DataDynamics.SpreadBuilder.Style.BorderLineStyle.Medium;
            }
        }
    }
}
