/*
 * Describes one positioned item on a rendered page for text export: its bounds, font, colours,
 * alignment, value and measured text size, plus geometry helpers. GetOverlapPercent and
 * IsSeparatedFrom compare an object with a neighbour to judge how close they sit horizontally,
 * while the nested comparers give fixed sort orders by height, bottom edge or left edge for
 * ArrayList.Sort. Each comparer is a singleton reached through its Instance field and rejects null
 * or non-PageObject arguments with ArgumentException.
 */
namespace DataDynamics.ActiveReports.Export.Text
{
	using System;
	using System.Collections;
	using DataDynamics.ActiveReports;
	using System.Drawing;
	using App.Support;

	internal class PageObject
	{
		#region | Public Constructors |

		public PageObject(short type)
		{
			ObjectType = type;
		}

		#endregion

		#region | Public Methods |

		/// <summary>
		/// Measures how far p's width reaches past this object's left edge, scaled by 100 against
		/// the wider of the two. Example: this.Left 100, p.Left 40 and p width 80 give a shift of
		/// 80 - 60 = 20, and with this width 50 the rounding helper receives 20, 100 and 80. A
		/// negative shift, where p ends before this object begins, returns 0.
		/// </summary>
		public int GetOverlapPercent(PageObject p)
		{	
			int _shiftTextChunck_horizontal = this.Bounds.Left - p.Bounds.Left;
			_shiftTextChunck_horizontal = p.GetWidth() - _shiftTextChunck_horizontal;

			if (_shiftTextChunck_horizontal < 0)
			{
				return 0;
			}
			else
			{
				int low = Math.Max(GetWidth(), p.GetWidth());
				return RoundingHelper.MultiplyThenDivideRounded(_shiftTextChunck_horizontal, 100, low);
			}
		}

		public int GetWidth()
		{
			return (this.Bounds.Right - this.Bounds.Left);
		}

		public int GetBottom()
		{
			return this.Bounds.Bottom;
		}

		public int GetHeight()
		{
			return this.Bounds.Bottom - this.Bounds.Top;
		}

		/// <summary>
		/// A neighbour with a non-zero ObjectType, or this object not being left-aligned, always
		/// counts as separated.
		/// </summary>
		public bool IsSeparatedFrom(PageObject pPrevious)
		{
			if (pPrevious.ObjectType != 0)
			{
				return true;
			}
			else if (this.Alignment == TextAlignment.Left)
			{
				int _spaceWidth;

				// An empty previous text would make the average divide by zero, so the fixed width
				// 150 is used instead.
				if (pPrevious.TextLength == 0)
				{
					_spaceWidth = 150;
				}
				else
				{
					_spaceWidth = pPrevious.TextWidth/pPrevious.TextLength; 
				}

				// Since Right minus width is Left, this reduces to this.Left - previous.Left -
				// previous.TextWidth - spaceWidth, the gap after the previous text less one
				// average character. Example: previous Left 0, TextWidth 300 and TextLength 10
				// give spaceWidth 30; a Left of 340 leaves 10 and separates, while a Left of 320
				// leaves -10 and joins.
				int _shiftTextChunck_horizontal = this.Bounds.Left - pPrevious.Bounds.Right + pPrevious.GetWidth() - pPrevious.TextWidth - _spaceWidth;
				return _shiftTextChunck_horizontal > 0;
			}
			else
			{
				return true;
			}
		}

		#endregion

		#region | Public Fields |

		public short ObjectType;

		public System.Drawing.Rectangle Bounds;

		public short FontIndex;

		public DataDynamics.ActiveReports.TextAlignment Alignment;

		public System.Drawing.Color ForeColor;

		public System.Drawing.Color BackColor;

		public object Value;

		public int TextLength;

		public string Link;

		/// <summary>
		/// Hidden objects are reported inactive by PageLine.IsItemActive.
		/// </summary>
		public bool Hidden;

		public int TextWidth;

		public Font Font;
		#endregion

		#region | Internal Types |

		internal class HeightDescComparer : System.Collections.IComparer
		{
			#region | Private Constructors |

			private HeightDescComparer() {}

			#endregion

			#region | Public Methods |

			public int Compare(object x, object y)
			{
				PageObject a = x as PageObject;
				PageObject b = y as PageObject;

				if (a == null)
				{
					throw new System.ArgumentException("x must not be null and must be "
						+ "of type PageObject.", "x");
				}

				if (b == null)
				{
					throw new System.ArgumentException("y must not be null and must be "
						+ "of type PageObject.", "y");
				}

				// Subtracting a from b puts taller objects first.
				return (b.GetHeight() - a.GetHeight());
			}

			#endregion

			#region | Public Fields |

			public static readonly PageObject.HeightDescComparer Instance = new PageObject.HeightDescComparer();
			#endregion
		}

		internal class BottomAscComparer : System.Collections.IComparer
		{
			#region | Private Constructors |

			private BottomAscComparer() {}

			#endregion

			#region | Public Methods |

			public int Compare(object x, object y)
			{
				PageObject a = x as PageObject;
				PageObject b = y as PageObject;

				if (a == null)
				{
					throw new System.ArgumentException("x must not be null and must be "
						+ "of type PageObject.", "x");
				}

				if (b == null)
				{
					throw new System.ArgumentException("y must not be null and must be "
						+ "of type PageObject.", "y");
				}

				return (int) (a.Bounds.Bottom - b.Bounds.Bottom);
			}

			#endregion

			#region | Public Fields |

			public static readonly PageObject.BottomAscComparer Instance = new BottomAscComparer();
			#endregion
		}

		internal class BottomDescComparer : System.Collections.IComparer
		{
			#region | Private Constructors |

			private BottomDescComparer() {}

			#endregion

			#region | Public Methods |

			public int Compare(object x, object y)
			{
				PageObject a = x as PageObject;
				PageObject b = y as PageObject;

				if (a == null)
				{
					throw new System.ArgumentException("x must not be null and must be "
						+ "of type PageObject.", "x");
				}

				if (b == null)
				{
					throw new System.ArgumentException("y must not be null and must be "
						+ "of type PageObject.", "y");
				}

				return (b.Bounds.Bottom - a.Bounds.Bottom);
			}

			#endregion

			#region | Public Fields |

			public static readonly PageObject.BottomDescComparer Instance = new BottomDescComparer();
			#endregion
		}

		internal class LeftAscComparer : System.Collections.IComparer
		{
			#region | Private Constructors |

			private LeftAscComparer() {}

			#endregion

			#region | Public Methods |

			public int Compare(object x, object y)
			{
				PageObject a = x as PageObject;
				PageObject b = y as PageObject;

				if (a == null)
				{
					throw new System.ArgumentException("x must not be null and must be "
						+ "of type PageObject.", "x");
				}

				if (b == null)
				{
					throw new System.ArgumentException("y must not be null and must be "
						+ "of type PageObject.", "y");
				}

				return (int) (a.Bounds.Left - b.Bounds.Left);
			}

			#endregion

			#region | Public Fields |

			public static readonly PageObject.LeftAscComparer Instance = new LeftAscComparer();
			#endregion
		}

		#endregion
	}
}
