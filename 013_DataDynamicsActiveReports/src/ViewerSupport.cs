using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Security;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace DataDynamics.ActiveReports
{
#region Class TextSearch
	internal class TextSearch
	{
		/// <summary>
		/// This method takes the passed in source and determines the begining
		/// offset and the ending offset.  The method will use the beginningOffset as the
		/// place to start checking for the strSearch being present.  The method will also 
		/// count line feed \n's and decriment the count if the are any in the source.  This
		//  will make sure that any \n's in the sourse dont screw up the result.
		/// </summary>
		/// <param name="strSearch">The string to search for.</param>
		/// <param name="strSource">The strSource to search into.</param>
		/// <param name="sourceBeginningOffset">A reference to an int, that will hold the begining offset.</param>
		/// <param name="sourceOffset">A reference to an int, that will hold the ending offset.</param>
		/// <returns>Returns true if a match is found.</returns>
		public static bool FindForward(string strSearch, string strSource, ref int sourceBeginningOffset, ref int sourceOffset)
		{
		    // Newlines in the source are skipped rather than matched, so "ab" is found in "a\nb".
		    // The match is returned as sourceBeginningOffset (index of its first character) and
		    // sourceOffset (one past its last character), so passing sourceOffset back in
		    // continues after the match.
		    char source, search;
		    int searchLength = strSearch.Length;
		    int sourceLength = strSource.Length;

		    int i = (int)sourceOffset;
		    for(; i < sourceLength; i++)
		    {
			    int j = 0;
			    int position = (int)i;
			    sourceBeginningOffset = -1;

			    for(; j < searchLength && position < sourceLength; j++)
			    {
				    try
				    {
					    source = strSource[position];
					    search = strSearch[j];

					    // j-- cancels the loop's j++, so a skipped newline does not use up a
					    // pattern character.
					    if(source == '\n')
					    {
						    position++;
						    j--;
						    continue;
					    }
					    else if(source != search)
					    {
						    break;
					    }
					    else
					    {
						    // Only the first matched character sets the start, so newlines skipped
						    // before it are not counted in the match.
						    if(-1 == sourceBeginningOffset)
						    {
							    sourceBeginningOffset = position;
						    }

						    position++;
					    }
				    }
				    catch(ArgumentOutOfRangeException)
				    {
				    }
				    
			    }

			    // With an empty strSearch this holds at once: it returns true with sourceOffset
			    // unchanged and sourceBeginningOffset at -1.
			    if(j == searchLength)
			    {
				    sourceOffset = position;
				    return true;
			    }
		    }

		    return false;
		}

		/// <summary>
		/// This method takes the passed in source and determines the begining
		/// offset and the ending offset.  The method will use the beginningOffset as the
		/// place to start checking for the strSearch being present.  The method will also 
		/// count line feed \n's and decriment the count if the are any in the source.  This
		//  will make sure that any \n's in the sourse dont screw up the result.
		/// </summary>
		/// <param name="strSearch">The string to search for.</param>
		/// <param name="strSource">The strSource to search into.</param>
		/// <param name="sourceBeginningOffset">A reference to an int, that will hold the begining offset.</param>
		/// <param name="sourceOffset">A reference to an int, that will hold the ending offset.</param>
		/// <returns>Returns true if a match is found.</returns>
		public static bool FindBackward(string strSearch, string strSource, ref int sourceBeginningOffset, ref int sourceOffset)
		{
		    // Mirror of FindForward, matching the pattern right to left from sourceOffset
		    // downward. Here sourceBeginningOffset is the index of the match's last (highest)
		    // character, and sourceOffset ends one below its first character, which is -1 for a
		    // match at the start.
		    char source, search;
		    int searchLength = strSearch.Length;
		    int sourceLength = strSource.Length;

		    // sourceOffset must be below strSource.Length, because the indexer is not
		    // range-checked against the end here.
		    for(int i = (int)sourceOffset; i >= 0; i--)
		    {
			    int j = searchLength - 1;
			    int position = (int)i;
			    sourceBeginningOffset = -1;

			    for(; j >= 0 && position != -1; j--)
			    {
				    try
				    {
					    source = strSource[position];
					    search = strSearch[j];

					    if(source == '\n')
					    {
						    position--;
						    // j++ cancels the loop's j--, so a skipped newline uses no pattern
						    // character.
						    j++;
						    continue;
					    }
					    else if(source != search)
					    {
						    break;
					    }
					    else
					    {
						    if(-1 == sourceBeginningOffset)
						    {
							    sourceBeginningOffset = position;
						    }

						    position--;
					    }
				    }
				    catch(ArgumentOutOfRangeException)
				    {
				    }
			    }

			    if(-1 == j)
			    {
				    sourceOffset = position;
				    return true;
			    }
		    }

		    return false;
		}
		/// <summary>
		/// This method determines if the strSearch is present in the strSource at the searchOffset
		/// This method requires that the characters at both ends of strSearch can 
		/// not be apart of any other word.  This method will look in the strSource directly
		/// before searchOffset for the strSearch to determine if strSearch is present.  This
		/// method uses the implicit ' ', ',', ':', and ';' as the delimiters.
		/// </summary>
		/// <param name="strSearch">The string to search for.</param>
		/// <param name="strSource">The strSource to search into.</param>
		/// <param name="searchOffset">the offset to look into for the strSearch.</param>
		/// <returns>Returns true if the word is present, false otherwise.</returns>
		public static bool IsWholeWordEnd(string strSearch, string strSource, int searchOffset)
		{
		    // searchOffset is the end offset that FindForward produces, one past the match.
		    // previousPosition is the character just before the match. For "cat" in "a cat," the
		    // offset is 5, so previousPosition is 5-3-1=1, which is the space.
		    int position = searchOffset;
		    int previousPosition = (int)searchOffset - strSearch.Length - 1;

		    bool pass1 = false;
		    if(position < strSource.Length)
		    {
			    // Only space, comma, colon and semicolon count as boundaries. Newline, tab and
			    // other punctuation make the check fail.
			    pass1 = (strSource[position] == ' ' || strSource[position] == ',' || strSource[position] == ':' || strSource[position] == ';');
		    }
		    else if(position == strSource.Length)
		    {
			    // The end of the source counts as a boundary. An offset past the end leaves pass1
			    // false.
			    pass1 = true;
		    }

		    bool pass2 = false;
		    if(previousPosition >= 0)
		    {
			    pass2 = (strSource[previousPosition] == ' ' || strSource[previousPosition] == ',' || strSource[previousPosition] == ':' || strSource[previousPosition] == ';');
		    }
		    else if(previousPosition < 0)
		    {
			    pass2 = true;
		    }

		    if(pass1 && pass2)
		    {
			    return true;
		    }
    		
		    return false;
		}
		/// <summary>
		/// This method determines if the strSearch is present in the strSource at the searchOffset
		/// This method requires that the characters at both ends of strSearch can 
		/// not be apart of any other word.  This method will look in the strSource directly
		/// after searchOffset for the strSearch to determine if strSearch is present.  This
		/// method uses the implicit ' ', ',', ':', and ';' as the delimiters.
		/// </summary>
		/// <param name="strSearch">The string to search for.</param>
		/// <param name="strSource">The strSource to search into.</param>
		/// <param name="searchOffset">the offset to look into for the strSearch.</param>
		/// <returns>Returns true if the word is present, false otherwise.</returns>
		public static bool IsWholeWordStart(string strSearch, string strSource, int searchOffset)
		{
		    bool pass = false;

		    // searchOffset is the offset one before the match, as FindBackward produces, so this
		    // is the character just after it. For "cat" starting at 2, the offset is 1 and the
		    // position is 1+3+1=5.
		    int position = (int)searchOffset + strSearch.Length + 1;

		    bool pass1 = false;
		    int start = (int)searchOffset;

		    // An offset of -1, meaning the match starts at index 0, counts as a boundary.
		    if(start < 0)
		    {
			    pass1 = true;
		    }
		    else
		    {
			    pass1 = (strSource[start] == ' ' || strSource[start] == ',' || strSource[start] == ':' || strSource[start] == ';');
		    }

		    // Running past the end of the source counts as a boundary.
		    if(position >= strSource.Length)
		    {
			    pass = true;
		    }
		    else
		    {
			    pass = (strSource[position] == ' ' || strSource[position] == ',' || strSource[position] == ':' || strSource[position] == ';');
		    }

		    if(pass && pass1)
		    {
			    return true;
		    }

		    return false;
		}
	}
#endregion
}

namespace DataDynamics.ActiveReports
{
#region Class VariantValue
	//============================================================
	// Type: VariantValue
	//
	// Contains the value of a concrete property value.  This means
	// that it is the actual value of a property.  This class can be
	// though of as a box type.
	//============================================================
	internal class VariantValue : ICloneable
	{
		// The actual value of the property.
		public object Value;

		public VariantValue()
		{
		}

		internal void Reset()
		{
			Value = null;
		}


		/// <summary>
		/// This method reads the contents of the PropertyValue from the binary reader.
		/// </summary>
		/// <param name="reader">The binary reader to read the PropertyValue from.</param>
		/// <param name="fileVersion">The file version that the report was save in.</param>
		/// <returns>Returns true if the value could be successfully read, false otherwise.</returns>
		public bool ReadValue(BinaryReader reader, short fileVersion)
		{
		    int length;
		    char[] buf;

		    // read back in and initialize the type
		    ushort type = reader.ReadUInt16();
		    // The tags are read as ValueKind codes. An unknown code, including Empty (0) written
		    // for a null Value, reaches default and leaves Value as it was, not reset, and still
		    // returns true.
		    ValueKind valueType = (ValueKind) type;

		    // based on the type, read back in the value correctly and set it
		    switch(valueType)
		    {
			    case ValueKind.String:
				    // read back in a string based on its length
				    if(fileVersion < 3)
				    {
					    // read back in the size of the string
					    length = (int)reader.ReadInt16();

					    // read back in the string
					    buf = reader.ReadChars(length);
					    this.Value = new String(buf);
				    }
				    else
				    {
					    // From version 3 strings carry BinaryWriter's length prefix and must be
					    // written with Write(string).
					    this.Value = reader.ReadString();
				    }
				    break;

			    case ValueKind.Boolean:
				    // read back in a boolean value
				    length = (int) reader.ReadInt16();
				    this.Value = (length == 0) ? false : true;
				    break;

			    case ValueKind.Int16:
				    // Read the Int16 and box it.
				    this.Value = reader.ReadInt16();
				    break;
				
			    case ValueKind.Int32:
				    // Read the Int32 and box it.
				    this.Value = reader.ReadInt32();
				    break;

			    case ValueKind.Double:
				    // Read the Double and box it
				    this.Value = reader.ReadDouble();
				    break;

			    case ValueKind.Decimal:
				    // Read the Decimal and box it
				    this.Value = reader.ReadDecimal();
				    break;

			    default:
				    break;
		    }

		    return true;
		}


		/// <summary>
		/// This method writes the contents of the PropertyValue out to a binary writer.
		/// </summary>
		/// <param name="writer">The binary writer to write the PropertyValue out to.</param>
		/// <returns>Returns true if the value can be successfully written, false otherwise.</returns>
		public bool WriteValue(BinaryWriter writer, short fileVersion)
		{
		    if(this.Value is short)
		    {
			    // write out the type
			    writer.Write((ushort)ValueKind.Int16);

			    // write out the value
			    writer.Write((short) this.Value);
		    }
		    else if(this.Value is int)
		    {
			    // write out the type
			    writer.Write((ushort)ValueKind.Int32);

			    // write out the value
			    writer.Write((int) this.Value);
		    }
		    else if(this.Value is double)
		    {
			    // write out the type
			    writer.Write((ushort)ValueKind.Double);

			    // write out the value
			    writer.Write((double) this.Value);
		    }
		    else if(this.Value is bool)
		    {
			    // write out the type
			    writer.Write((ushort)ValueKind.Boolean);

			    // write out the value
			    writer.Write((short)(((bool) this.Value) ? 1 : 0));
		    }
		    else if(this.Value is String)
		    {
			    // write out the type
			    writer.Write((ushort)ValueKind.String);

			    // write out the value
			    if(fileVersion < 3)
			    {
				    short length = (short) ((String) this.Value).Length;
				    writer.Write(length);
				    writer.Write(((String) this.Value).ToCharArray());
			    }
			    else
			    {
				    writer.Write((String) this.Value);
			    }
		    }
            else if(this.Value is decimal)
            {
                // write out the type
                writer.Write((ushort)ValueKind.Decimal);

                // write out the value
                writer.Write((decimal) this.Value);
            }
		    // else write out a zero for empty, the reader will leave the value unset
		    else
		    {
			    // Value null or of an unlisted type is stored as the Empty tag with no payload.
			    writer.Write((ushort)0);
		    }

		    return true;
		}


		/// <summary>
		/// The copy shares the same Value reference. Boxed numbers, bools and strings cannot be
		/// changed, so the two instances cannot affect each other.
		/// </summary>
		public object Clone()
		{
			// Clone manually.
			VariantValue p = new VariantValue();
			p.Value = this.Value;
			
			// Return it.
			return p;
		}

		/// <summary>
		/// These numbers are the type tags stored in report files, so changing one breaks reading
		/// existing files. Single and Currency have no read or write branch.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification="<Pending>")]
		private enum ValueKind
		{
			Int16 = 0x02,
			Int32 = 0x03,
			Single = 0x04,
			Double = 0x05,
			Currency = 0x06,
			String = 0x08,
			Boolean = 0x0B,

			Empty = 0x00,
			Decimal = 0x01,
		}
	}
#endregion
}

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>
	/// Provides data for the HTML export filter OutputStreamReady event.
	/// </summary>
	public class HtmlOutputInfoArgs
	{
		private HtmlOutputKind m_outputKind;
		private Stream m_outputStream;

		/// <summary>
		/// Initializes a new instance of the <see cref="HtmlOutputInfoArgs"/> class.
		/// </summary>
		/// <param name="outputKind">A <see cref="HtmlOutputKind"/> object describing the relation of the output to the entire export process.</param>
		/// <param name="outputStream">The stream ready for writing</param>
		public HtmlOutputInfoArgs(HtmlOutputKind outputKind, Stream outputStream)
		{
			// The stream is stored as given, and the event handler writes to or wraps this same
			// instance.
			m_outputKind = outputKind;
			m_outputStream = outputStream;
		}

		/// <summary>
		/// Provides detailed information about the current moment of the export process.
		/// </summary>
		public HtmlOutputKind OutputKind
		{
			get { return m_outputKind; }
		}

		/// <summary>
		/// Illuminates the <see cref="Stream"/> and gives the opportunity to do something additional with the output stream.
		/// </summary>
		public Stream OutputStream
		{
			get { return m_outputStream; }
		}
	}
}

namespace DataDynamics.ActiveReports.Viewer
{
#region Class PropertyGroup
	/// <summary>
	/// Collects the properties of one category across several selected objects. A name added more
	/// than once is recorded as a conflict. RemoveUnconflicted then keeps only those names, so a
	/// property reported by two or more objects survives.
	/// </summary>
	internal class PropertyGroup : IComparable
	{
		private string m_category;
		private object[] m_objects;
		private Hashtable m_properties = new Hashtable();
		private Hashtable m_conflicts = new Hashtable();

		public PropertyGroup(string category, object[] objectsToChange)
		{
			m_category = category;
			m_objects = objectsToChange;
		}

		public object[] Objects
		{
			get
			{
				return m_objects;
			}
		}

		/// <summary>
		/// Every object must expose a property with pd's name, because a missing one makes subPd
		/// null. Null values match anything, since a null first value is replaced by the next one.
		/// The result is null both when values differ and when there are no objects.
		/// </summary>
		public object GetCommonValue(PropertyDescriptor pd)
		{
			PropertyDescriptor subPd;
			bool matchingValues = true;
			object value = null, subValue = null;

			foreach(object obj in m_objects)
			{
				subPd = TypeDescriptor.GetProperties(obj)[((MemberDescriptor)pd).Name];
				subValue = subPd.GetValue(obj);
				
				if(value == null)
				{
					value = subValue;
				}
				else if(!value.Equals(subValue))
				{
					matchingValues = false;
					break;
				}
			}

			if(matchingValues)
				return value;
			else
				return null;
		}

		public void AddProperty(PropertyDescriptor pd)
		{
			if(m_properties.Contains(((MemberDescriptor)pd).Name))
			{
				// A later add of the same name replaces the existing conflict entry.
				m_conflicts[((MemberDescriptor)pd).Name] = pd;
			}
			else
			{
				m_properties.Add(((MemberDescriptor)pd).Name, pd);
			}
		}

		public void ClearConflicts()
		{
			m_conflicts.Clear();
		}

		public void RemoveUnconflicted()
		{
			// copy because we will be modifying during iteraion
			ICollection keys = m_properties.Values;
			// The values are copied because a Hashtable cannot be changed while it is being
			// enumerated.
			PropertyDescriptor[] arr = new PropertyDescriptor[keys.Count];
			keys.CopyTo(arr, 0);

			foreach(PropertyDescriptor pd in arr)
			{
				if(!m_conflicts.Contains(((MemberDescriptor)pd).Name))
				{
					m_properties.Remove(((MemberDescriptor)pd).Name);
				}
			}
		}

		public string Category
		{
			get
			{
				return m_category;
			}
		}

		public ICollection Properties
		{
			get
			{
				return m_properties.Values;
			}
		}
		#region IComparable Members

		/// <summary>
		/// Compares the category to that of another group.
		/// </summary>
		public int CompareTo(object obj)
		{
			// Sorting orders groups by category with culture-aware string comparison. Comparing
			// against anything that is not a PropertyGroup throws NullReferenceException.
			PropertyGroup cp = obj as PropertyGroup;
			return m_category.CompareTo(cp.m_category);
		}

		#endregion
	}
#endregion
}
