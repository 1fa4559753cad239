/*
 * Turns the drawing commands recorded on a report page into a flat list of positioned text objects
 * for the plain-text exporter, and adds two attributes that look up category and description text
 * in string resources. TranslateItems walks the page's canvas items once, in order. Clip, font,
 * alignment, colour and section commands update a single GraphicsState, and that state is read
 * back each time a text command is met. Each drawn text becomes a PageObject whose bounds are
 * moved from page to content coordinates, shifted by the context offset and converted to twips.
 * Text wholly outside an active clip is dropped. Tables go to TableTranslator with the same
 * HandlerContext, and their objects are inserted into the list at the table's position. A state
 * command must come before the text it affects, because nothing is applied back to objects already
 * emitted.
 */
namespace DataDynamics.ActiveReports.Export.Text 
{	
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Text;
	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Document;
	using DataDynamics.ActiveReports.Export;
	using App.Diagnostics;
	using App.Rendering;
	using App.Support;
	using UnitConverter = App.Support.UnitConverter;
	using Table = DataDynamics.ActiveReports.Document.Table;

	#region | Attribute Types |

	[AttributeUsage(
		AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Enum | 
		AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | 
		AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | 
		AttributeTargets.Method | AttributeTargets.Module | AttributeTargets.Parameter | 
		AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Struct)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string category) : base(category)
		{}

		/// <summary>
		/// Falls back to the resource table when the base lookup yields null.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			// The base class returns text only for the framework's built-in category names and
			// null for any other key, so custom keys go on to the resource table.
			string res = base.GetLocalizedString(value);
			if (res == null)
				res = StringResources.GetString(value);
			return res;
		}
	}

	[AttributeUsage(
		AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Enum | 
		AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | 
		AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | 
		AttributeTargets.Method | AttributeTargets.Module | AttributeTargets.Parameter | 
		AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Struct)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		#region | Fields |
		private bool replaced;
		#endregion

		public LocalizedDescriptionAttribute(string description)
			: base(description)
		{
			replaced = false;
		}

		/// <summary>
		/// The resource lookup happens once, on first read, and replaces the stored key with its
		/// localized text. If the resource is missing, the description becomes null.
		/// </summary>
		public override string Description
		{
		   get
		   {
			  if (!replaced)
			  {
				 // The flag is set before the lookup runs. If the lookup throws, it is not
				 // retried, and later reads return the stored key.
				 replaced = true;
				 // DescriptionValue backs base.Description, so the key is read first and then
				 // overwritten by its localized text.
				 DescriptionValue = StringResources.GetString(base.Description);
			  }
			  return base.Description;
		   }
		}
	}
	#endregion

	#region | Utility Types |

	/// <summary>
	/// Holds no instance state. All work goes through the static TranslateItems, with the nested
	/// HandlerContext as its input.
	/// </summary>
	internal class CanvasItemTranslator
	{
		#region | Public Constructors |

		public CanvasItemTranslator()
		{}

		#endregion

		#region | Internal Methods |

		/// <summary>
		/// Replays the page's canvas commands in order, tracking drawing state, and emits one
		/// PageObject per drawn text.
		/// </summary>
		internal static IList TranslateItems(CanvasItemTranslator.HandlerContext handlerContext)
		{
			// A fresh state is made for each call, so clip, font and alignment never carry over
			// from one page to the next.
			GraphicsState _graphicsState = new GraphicsState(handlerContext.page);
			App.Drawing.ICanvasItemCursor cit = new App.Drawing.CanvasItemEnumerator(handlerContext.page.CanvasItems);
			// Text drawn before any SelectFont command gets font index 0.
			short _primaryFontIndex = 0;

			// The capacity is only a starting size. Tables can add more objects than the page has
			// items, and the list then grows.
			ArrayList _objArrayList = new ArrayList(handlerContext.page.CanvasItems.Count);

			while(cit.MoveNext())
			{
				CanvasItem iter = cit.Current;
				// The peek result is unused; this call only advances the enumerator's lookahead.
				cit.PeekNext();

				switch (iter.Type)
				{
					case CanvasType.ResetContext:
						_graphicsState.Reset();
						break;

					case CanvasType.IntersectClip:
						IntersectClip iClip = iter as IntersectClip;
						// Narrows the active clip. The DrawText, DrawText2 and DrawTextLink cases
						// test against the result.
						_graphicsState.IntersectClip(iClip.Rectangle);
						break;

					case CanvasType.PushClipRect:
						// Push saves the current clip and Pop restores it, as the page's own
						// SaveClip and RestoreClip write them.
						_graphicsState.SaveClip();
						break;

					case CanvasType.PopClipRect:
						_graphicsState.RestoreClip();
						break;

					case CanvasType.SelectFont:
						SelectFont setCurentFont_ = iter as SelectFont;
						// The index is kept both locally and in the state. Text objects take
						// FontIndex from the local copy and Font from the state.
						_primaryFontIndex = setCurentFont_.FontIndex;
						_graphicsState.SelectFont(_primaryFontIndex);
						break;

					case CanvasType.AlignLeft:
						_graphicsState.HorizontalAlignment = TextAlignment.Left;
						break;

					case CanvasType.AlignRight:
						_graphicsState.HorizontalAlignment = TextAlignment.Right;
						break;

					case CanvasType.AlignCenter:
						_graphicsState.HorizontalAlignment = TextAlignment.Center;
						break;
			  
					case CanvasType.AlignJustify:
						_graphicsState.HorizontalAlignment = TextAlignment.Justify;
						break;

					case CanvasType.AlignTop:
						_graphicsState.VerticalAlignment = VerticalTextAlignment.Top;
						break;

					case CanvasType.AlignBottom:
						_graphicsState.VerticalAlignment = VerticalTextAlignment.Bottom;
						break;

					case CanvasType.AlignMiddle:
						_graphicsState.VerticalAlignment = VerticalTextAlignment.Middle;
						break;

					case CanvasType.PenWidth:
						PenWidth currentPenWidth = iter as PenWidth;
						_graphicsState.PenWidth = currentPenWidth.PenThickness;
						break;

					case CanvasType.PenStyle:
						PenStyle currentPenStyle = (PenStyle) iter;
						_graphicsState.PenStyle = currentPenStyle.Style;
						break;

					case CanvasType.ForeColor:
						ForeColor foreColor = iter as ForeColor;
						_graphicsState.ForeColor = foreColor.Color;
						break;

					case CanvasType.BackColor:
						BackColor backColor = iter as BackColor;
						_graphicsState.BackColor = backColor.Color;
						break;

					case CanvasType.TextAngle:
						TextAngle angle = iter as TextAngle;
						// The text angle is stored into Indent, and underline toggles
						// UseSmoothing; GraphicsState reuses these fields.
						_graphicsState.Indent = angle.Angle;
						break;

					case CanvasType.BackStyleTransparent:
						_graphicsState.UseSmoothing = true;
						break;

					case CanvasType.BackStyleOpaque:
						_graphicsState.UseSmoothing = false;
						break;

					case CanvasType.TextOut:
					{
						TextOut tout = iter as TextOut;
						PageObject objLine = new PageObject((short) 0);
						objLine.FontIndex = _primaryFontIndex;
						objLine.ForeColor = _graphicsState.ForeColor;
						objLine.BackColor = _graphicsState.BackColor;
						objLine.Alignment = _graphicsState.HorizontalAlignment;
						objLine.Font = _graphicsState.Font;

						RectangleF fullTextBounds = RectangleF.Empty;
						fullTextBounds.Location = tout.Location;
						// TextOut carries no size, so the object gets a nominal 1 x 0.1 inch box
						// at the text location.
						fullTextBounds.Width = 1;
						fullTextBounds.Height = (float)0.1;

						// Positions are made margin-relative, then shifted by the context offset,
						// so table cells land at their page position.
						fullTextBounds.X -= handlerContext.page.Margins.Left;
						fullTextBounds.Y -= handlerContext.page.Margins.Top;

						fullTextBounds.Offset(handlerContext.pageObjectOffset);
						// Conversion comes last, after the margin and offset shifts, because those
						// values are in the same units as the item's location.
						objLine.Bounds = UnitConverter.InchesToTwipsRectangle(fullTextBounds);

						objLine.Value = tout.Text;
						objLine.TextLength = tout.Text.Length;
						// Plain text carries no link, so the field is set to empty rather than
						// left unset.
						objLine.Link = string.Empty;
			   
						_objArrayList.Add(objLine);
						break;
					}

					// The legacy DrawText GDI+ style call
					case CanvasType.DrawText:
					{
						// A message is logged for each legacy item, not once per page.
						TraceLog.TraceMessage(
							"Legacy DrawText encountered !");

						DrawText dc = iter as DrawText;
						// Text lying wholly outside the active clip is dropped.
						if (_graphicsState.IsClipping && ClipHelper.IsOutsideClip(_graphicsState.ClipRect, dc.Bounds.X, dc.Bounds.Y, dc.Bounds.Width, dc.Bounds.Height))
						{
							break;
						}
						PageObject objLine = new PageObject((short) 0);
						objLine.FontIndex = _primaryFontIndex;
						objLine.ForeColor = _graphicsState.ForeColor;
						objLine.BackColor = _graphicsState.BackColor;
						objLine.Alignment = _graphicsState.HorizontalAlignment;
						objLine.Font = _graphicsState.Font; 
						// Unlike TextOut, this keeps the item's own width and height instead of a
						// nominal box.
						RectangleF fullTextBounds = dc.Bounds;
						fullTextBounds.X -= handlerContext.page.Margins.Left;
						fullTextBounds.Y -= handlerContext.page.Margins.Top;
						fullTextBounds.Offset(handlerContext.pageObjectOffset);
						objLine.Value = dc.Text;
						objLine.TextLength = dc.Text.Length;
						objLine.Bounds = UnitConverter.InchesToTwipsRectangle(fullTextBounds);
						objLine.Link = string.Empty;
						_objArrayList.Add(objLine);
						break;
					}

                    // DrawTextLink and DrawText2 are handled alike;
                    // DrawTextLink also carries a hyperlink, which is included
                    // in the output object
					case CanvasType.DrawTextLink:
					case CanvasType.DrawText2:
					{
						string link = string.Empty;
						RectangleF pixelBoundaries = RectangleF.Empty;
						string text = null;

						// The branch is chosen by Type, so the direct cast below matches the item
						// checked by the switch.
						if (iter.Type == CanvasType.DrawTextLink)
						{
							DrawTextLink dtl = (DrawTextLink) iter;

							if (_graphicsState.IsClipping && ClipHelper.IsOutsideClip(
								_graphicsState.ClipRect, dtl.Bounds.X, dtl.Bounds.Y, 
								dtl.Bounds.Width, dtl.Bounds.Height))
							{
								break;
							}

							pixelBoundaries = dtl.Bounds;
							link = dtl.Link;
							text = dtl.Text;
						}
						else
						{
							DrawText2 dt2 = iter as DrawText2;

							if (_graphicsState.IsClipping && ClipHelper.IsOutsideClip(
								_graphicsState.ClipRect, dt2.Bounds.X, dt2.Bounds.Y, 
								dt2.Bounds.Width, dt2.Bounds.Height))
							{
								break;
							}

							pixelBoundaries = dt2.Bounds;
							link = string.Empty;
							text = dt2.Text;
						}
						
						float maxTextWidth = 0;

						int lineCount = 0;
						// May adjust pixelBoundaries; maxTextWidth is then converted to twips and
						// used as the single-line height.
						string[] splitText = ClipHelper.WrapTextLines(text, handlerContext.referenceGraphics, 
							handlerContext.stringFormat, ref pixelBoundaries, 
							_graphicsState, out maxTextWidth);
						lineCount = UnitConverter.InchesToTwips(maxTextWidth);

						// If wrapping returns null or no lines, no object is added for this item.
						if (splitText != null && splitText.Length >= 1)
						{
							// Consistent handling of DrawText and DrawText2 ... :
							pixelBoundaries.X -= handlerContext.page.Margins.Left;
							pixelBoundaries.Y -= handlerContext.page.Margins.Top;

							pixelBoundaries.Offset(handlerContext.pageObjectOffset);
							Rectangle r = UnitConverter.InchesToTwipsRectangle(pixelBoundaries);
							
							if (splitText.Length == 1)
							{
								PageObject objLine = new PageObject((short) 0);

								int y;
								
								// Vertical alignment matters only for a single line. Example for
								// Bottom: box height 600 and line height 200 give y = Top + 400.
								// If the line is taller than the box, y moves above Top. With
								// Middle, a box height of 100 and a line height of 200 give Top -
								// 50.
								switch (_graphicsState.VerticalAlignment)
								{
									case VerticalTextAlignment.Top:
										y = r.Top;
										break;
									case VerticalTextAlignment.Middle:
										// Centers the line in the box. Example: box height 600 and
										// line height 200 give y = Top + 200.
										y = r.Top + (r.Height - lineCount ) / 2;
										break;
									case VerticalTextAlignment.Bottom:
										y = r.Top + (r.Height - lineCount);
										break;
									default:
										y = r.Top;
										break;
								}

								// X and Width stay as r gives them. Only Y and Height are
								// replaced, so the object covers just the aligned line.
								objLine.Bounds = r;
								objLine.Bounds.Y = y;
								objLine.Bounds.Height = lineCount;
									
								objLine.FontIndex = _primaryFontIndex;
								objLine.Font = _graphicsState.Font; 
								objLine.ForeColor = _graphicsState.ForeColor;
								objLine.BackColor = _graphicsState.BackColor;
								objLine.Alignment = _graphicsState.HorizontalAlignment; 
								objLine.Value = splitText[0];
								objLine.TextLength = splitText[0].Length;
								objLine.Link = link;
								_objArrayList.Add(objLine);
							}
							else // Handle multiline.
							{
								// Multiline text ignores vertical alignment and keeps the whole
								// wrapped box as its bounds.
								int lines = splitText.Length;

								// Wrapped lines are concatenated with no separator, and the object
								// keeps the full box.
								StringBuilder text2 = new StringBuilder();

								for(int i = 0; i < lines; i++)
								{
									text2.Append(splitText[i]);
								}
								
								PageObject objLine = new PageObject((short) 0);
								
								objLine.Bounds = r;
								objLine.FontIndex = _primaryFontIndex;
								objLine.Font = _graphicsState.Font; 
								objLine.ForeColor = _graphicsState.ForeColor;
								objLine.BackColor = _graphicsState.BackColor;
								objLine.Alignment = _graphicsState.HorizontalAlignment; 
								objLine.Value = text2.ToString();
								objLine.TextLength = text2.Length;
								objLine.Link = link;
								_objArrayList.Add(objLine);
							}
						}
						break;
					}

					// Table
					case CanvasType.Table:
					{
						// Table cells are expanded recursively and appended in place of the table.
						IList tableObjects = TableTranslator.TranslateTable((iter as Table), handlerContext);
						// Table objects keep the order the table translator returns and sit
						// between the items drawn before and after the table.
						_objArrayList.AddRange(tableObjects);
						break;
					}

					// Begin Section
					case CanvasType.SectionInfo:
					{
						SectionInfo si = iter as SectionInfo;
						// An item whose type says SectionInfo but that is another class is skipped
						// without changing state.
						if (si != null)
						{
							_graphicsState.sectionType = si.SectionType;
						}
						break;
					}

					// End Section
					case CanvasType.SectionInfoEnd:
					{
						// Section and control info are recorded in state but no text object reads
						// them here.
						_graphicsState.sectionType = SectionType.None; 
						_graphicsState.label = null;
						break;
					}

					// Begin Control
					case CanvasType.ControlInfo:
					{
						ControlInfo ci = iter as ControlInfo;
						if (ci != null)
						{
							_graphicsState.controlType = ci.ControlType;
							// The control's name is recorded as the tag text for the duration of
							// the control.
							_graphicsState.tagText = ci.Name;
						}
						break;
					}

					// end draw control
					case CanvasType.ControlInfoEnd:
					{
						_graphicsState.controlType = ControlType.None;
						_graphicsState.tagText = null;
						// Ending a control also ends right-to-left mode, so an RTL run never
						// outlasts the control that started it.
						_graphicsState.IsRightToLeft = false;
						break;
					}

					//Start RTL
					case CanvasType.RightToLeft:
					{
						// Both the RightToLeft and LeftToRight cases expect an RTL item and ignore
						// any other class.
						RTL rtlOn = iter as RTL;
						if (rtlOn != null)
						{
							_graphicsState.IsRightToLeft = true;
						}
						break;
					}
				
					// End RTL
					case CanvasType.LeftToRight:
					{
						RTL rtlOff = iter as RTL;
						if (rtlOff != null)
						{
							_graphicsState.IsRightToLeft = false;
						}
						break;
					}

					default:
						// Unknown item types are logged and skipped, and they leave the state
						// unchanged.
						TraceLog.TraceMessage("Unhandled CanvasItem:" + iter.Type);
						break;
				}
			}

			// Objects are returned in canvas order. The text exporter sorts them by position
			// afterwards.
			return _objArrayList;
		}

		#endregion

		#region | Internal Types |

		/// <summary>
		/// Bundles the inputs that stay the same for a whole page. TranslateItems and
		/// TableTranslator.TranslateTable share one instance, and its readonly fields cannot change
		/// during a translation.
		/// </summary>
		internal class HandlerContext
		{
			#region | Public Constructors |

			public HandlerContext(DataDynamics.ActiveReports.Document.Page currentPage, 
				System.Drawing.Graphics referenceGraphics, 
				System.Drawing.StringFormat stringFormat, 
				System.Drawing.PointF pageObjectOffset)
			{
				page = currentPage;
				this.referenceGraphics = referenceGraphics;
				this.stringFormat = stringFormat;
				// The offset is added to every object's bounds before conversion, so it uses the
				// same units as the page coordinates. The text exporter passes PointF.Empty for
				// whole pages.
				this.pageObjectOffset = pageObjectOffset;
			}

			#endregion

			#region | Public Fields |

			public readonly DataDynamics.ActiveReports.Document.Page page;

			/// <summary>
			/// Used only for measuring during wrapping. The context does not dispose it, and the
			/// text exporter disposes it after all pages are written.
			/// </summary>
			public readonly System.Drawing.Graphics referenceGraphics;

			public readonly System.Drawing.StringFormat stringFormat;

			public readonly System.Drawing.PointF pageObjectOffset;
			#endregion
		}

		#endregion
	}
	#endregion
}
