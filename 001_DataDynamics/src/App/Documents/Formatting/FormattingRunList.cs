/*
 * Keeps formatting runs ordered by character position and encodes formatting changes as compact
 * byte entries. ModifierList holds one buffer of entries. Each entry is a 2-byte little-endian
 * code and an operand whose size GetSprmSize derives from the code's top nibble. Entries stay in
 * ascending code order, so FindSprm can find or place one in a single pass. FormattingRunList
 * finds runs by binary search on CharPosition, moves positions as text is inserted or deleted, and
 * copies or merges modifier lists onto the runs a span reaches. EmitTabChanges packs a tab-stop
 * difference into one array entry, which ApplyToParagraph later unpacks onto a ParaFormat.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App.Documents.Formatting
{
    using cp = System.Int32;

	/// <summary>
	/// Holds FormattingRun objects in ascending CharPosition order, which FindRun, FindRunIndex and
	/// InsertRun rely on. For a non-negative count, ShiftRunsAfter and DeleteRange keep that order
	/// by moving every later run by the same amount.
	/// </summary>
	class FormattingRunList
	{
        /// <summary>
        /// One run. The lookups compare a queried character position against CharPosition, and
        /// StyleIndex is stored as given. Every method here that fills Modifiers copies bytes into
        /// it rather than storing the caller's list.
        /// </summary>
        public class FormattingRun
        {
            /// <summary>
            /// Ascending across the list; lookups return the first run whose CharPosition is at or
            /// past the queried position.
            /// </summary>
            public int CharPosition; // a cp
            public int StyleIndex; // an istd
            /// <summary>
            /// Null until something writes to it; SetModifiers, AppendModifiers and EmitTabChanges
            /// create the list on demand.
            /// </summary>
            public ModifierList Modifiers; //리스트가 없는 경우도 있음.
        }

        /// <summary>
        /// Only InsertRun adds to this untyped list, and it always adds a FormattingRun, which is
        /// the type the casts in RunAt, GetRun and the searches expect.
        /// </summary>
        private System.Collections.ArrayList runs;

        public FormattingRunList()
        {
            runs = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Drops every run, together with the references to their ModifierLists held here.
        /// </summary>
        public void Clear() // DeleteStore
        {
            runs.Clear();
        }

        /// <summary>
        /// Binary search for the first run whose CharPosition is at or past cp, falling back to the
        /// last run when cp lies beyond all of them; null on an empty list. Example with positions
        /// 10, 20, 30: cp 15 tests 20 (end becomes 1), then tests 10 (begin becomes 1), and returns
        /// the run at 20. cp 35 returns the run at 30, and cp 5 returns the run at 10.
        /// </summary>
        public FormattingRun FindRun(cp cp) // GetEndPos
        {
            int n = RunCount;

            if (n == 0)
                return null;

            int m;
            FormattingRun item;

            // 二分探索
            int begin = 0;
            int end = n - 1;
            for (;;)
            {
                m = (begin + end) / 2;

                item = (FormattingRun)runs[m];

                // The range has shrunk to a single index, so the item just read is the answer.
                if (begin == end)
                    break;

                // When cp is below the run at m, end becomes m rather than m-1, because that run
                // may itself be the first one at or past cp.
                if (cp > item.CharPosition)
                {
                    if (m != (n - 1))
                        begin = m + 1;
                    else
                        begin = m;
                }

                else if (cp == item.CharPosition)
                    break;

                else
                    end = m;
            }

            return item;
        }

        /// <summary>
        /// Same search as FindRun but returns the index. An empty list gives 0, which is the right
        /// insertion index for InsertRun and makes the modifier loops run zero times.
        /// </summary>
        public int FindRunIndex(cp cp) // GetEndPosIndex
        {
            int n = RunCount;

            if (n == 0)
                return 0;

            int m;
            FormattingRun item;

            // 二分探索
            int begin = 0;
            int end = n - 1;
            for (;;)
            {
                m = (begin + end) / 2;

                item = (FormattingRun)runs[m];

                if (begin == end)
                    break;

                if (cp > item.CharPosition)
                {
                    if (m != (n - 1))
                        begin = m + 1;
                    else
                        begin = m;
                }

                else if (cp == item.CharPosition)
                    break;

                else
                    end = m;
            }

            // For cp past every run this is n-1, not n; InsertRun checks for that case.
            return m;
        }

        /// <summary>
        /// Overwrites the modifier list of each run, from the first run at or past cp, stopping
        /// after the first run whose CharPosition exceeds cp+len. With runs at 10, 20, 30, cp 12
        /// and len 5, only the run at 20 changes. With len 8 the sum 20 is not below 20, so the
        /// runs at 20 and 30 both change. pList must not be null, because CopyFrom reads its
        /// buffer.
        /// </summary>
        public void SetModifiers(cp cp, int len, ModifierList pList) // AddSprm
        {
            int n = RunCount;

            for (int i = FindRunIndex(cp); i < n; i++)
            {
                FormattingRun item = (FormattingRun)runs[i];

                if (item.Modifiers == null)
                    item.Modifiers = new ModifierList();

                // CopyFrom discards the run's previous entries first, so earlier codes absent from
                // pList are lost; AppendModifiers is the variant that keeps them.
                item.Modifiers.CopyFrom(pList);

                if (cp + len < item.CharPosition)
                    break;
            }
        }

        /// <summary>
        /// Like SetModifiers, but an existing list keeps its own codes and only takes on or
        /// replaces the codes in pList. A run with no list gets a full copy. It stops after the run
        /// that holds the last character of the span, so the paragraphs after it keep their lists.
        /// </summary>
        public void AppendModifiers(cp cp, int len, ModifierList pList) // ReplaceSprm
        {
            int n = RunCount;

            for (int i = FindRunIndex(cp); i < n; i++)
            {
                FormattingRun item = (FormattingRun)runs[i];

                if (item.Modifiers == null)
                {
                    item.Modifiers = new ModifierList();
                    // A fresh list takes pList whole. MergeFrom on an existing list only
                    // overwrites or inserts the codes pList has, leaving all other entries in
                    // place.
                    item.Modifiers.CopyFrom(pList);
                }
                else
                    item.Modifiers.MergeFrom(pList);

                // With runs at 10, 20, 30, cp 12 and len 8, the last character is 19, and 19 <= 20
                // stops the loop after the run at 20.
                if (cp + len - 1 <= item.CharPosition)
                    break;

            }
        }

        /// <summary>
        /// Inserts the new run at the index FindRunIndex returns for cp, or after the last run when
        /// cp lies past every run. A copy of pInitList is
        /// stored, so later changes to the caller's list do not reach the run. A null pInitList
        /// leaves Modifiers null.
        /// </summary>
        public void InsertRun(cp cp, int styleIndex, ModifierList pInitList) // AddEP
        {
            // InsertRun always stores a new FormattingRun built from the arguments.
            int n = RunCount;

            // FindRunIndex gives the first run at or past cp. It gives a run below cp only when cp
            // is past every run, and the increment then turns the insert into an append. An
            // existing run with the same CharPosition ends up after the new one.
            int i = FindRunIndex(cp);
            if (i < n && RunAt(i).CharPosition < cp)
                i++;

            FormattingRun epItem = new FormattingRun();
            epItem.CharPosition = cp; // a cp
            epItem.StyleIndex = styleIndex; // an istd

            if (pInitList != null)
            {
                epItem.Modifiers = new ModifierList();
                epItem.Modifiers.CopyFrom(pInitList);
            }

            // ArrayList.Insert at index n appends, so the ascending order holds in every case.
            runs.Insert(i, epItem);
        }

        /// <summary>
        /// Linear scan that removes only the first run whose CharPosition equals cp exactly; if no
        /// run matches, the list is unchanged.
        /// </summary>
        public void RemoveRun(cp cp) // RemoveEP
        {
            int n = RunCount;

            for (int i = 0; i < n; i++)
            {
                if (cp == RunAt(i).CharPosition)
                {
                    runs.RemoveAt(i);
                    break;
                }
            } // end_of_for
        }

        /// <summary>
        /// Adds nChars to every run whose CharPosition is at or past cp, for text inserted at cp.
        /// Example: runs 10, 20, 30, cp 20, nChars 5. The backward scan stops at index 0 (10 &lt;
        /// 20), i becomes 1, and the runs become 10, 25, 35.
        /// </summary>
        public void ShiftRunsAfter(cp cp, int nChars) // InsertPadding
        {
            int n = RunCount;

            int i = n - 1;
            for (; i >= 0; i--)
            {
                if (cp > RunAt(i).CharPosition) // cp is a CHAR offset
                    break;
            }

            // If no run lies below cp, the scan leaves i at -1 and this makes it 0, so every run
            // shifts.
            i++;
            for (; i < n; i++)
            {
                RunAt(i).CharPosition += nChars;
            }
        }

        /// <summary>
        /// Removes the runs whose CharPosition falls in [cp, cp+nChars) and pulls every later run
        /// back by nChars. Example: runs 10, 20, 30, cp 15, nChars 10. i starts at 1, the run at 20
        /// is removed because 20 &lt; 25, the run at 30 is kept, and it becomes 20.
        /// </summary>
        public void DeleteRange(cp cp, int nChars) // DeletePadding
        {
            int n = RunCount;

            int i;
            for (i = 0; i < n; i++)
            {
                if (cp <= RunAt(i).CharPosition)
                    break;
            }

            // Removal shifts the next run into index i, so i must stay put while n shrinks to
            // match.
            while (i < n)
            {
                if (RunAt(i).CharPosition < (cp + nChars))
                {
                    runs.RemoveAt(i);
                    // The decrement and the increment below cancel, leaving i on the run that
                    // moved into the removed slot.
                    i--;
                    n--;
                    i++; // 可读性考虑，故意这样写的
                    continue;
                }
                break;
            }

            // Runs before cp are untouched. Every remaining run from here lay at or past
            // cp+nChars, so the subtraction cannot bring them below cp and the order holds.
            for (; i < n; i++)
            {
                RunAt(i).CharPosition -= nChars;
            }
        }

        /// <summary>
        /// Builds the tab-change operand that turns pBase's tab stops into the destination lists
        /// and stores it on the run FindRun picks for cp. A tab counts as present on both sides
        /// only when position and kind both match, so a stop whose kind changed is both deleted and
        /// added. destTabPos must hold boxed short values and destTabDesc boxed byte values, or the
        /// unboxing casts throw InvalidCastException. A null destTabPos counts as empty.
        /// </summary>
        public void EmitTabChanges(ParaFormat pBase, cp cp, System.Collections.ArrayList destTabPos, System.Collections.ArrayList destTabDesc)
        {
            FormattingRun sourceRun = FindRun(cp);

            // 1、得到源文档和目标文档中的制表符相关信息
            int n;
            int tempInt;
            byte nSrcTab = 0;
            short[] buf = new short[64];
            short[] dbuf = new short[64];
            byte nDestTab = 0;
            short[] dbuf2 = new short[64];
            byte[] dbuf3 = new byte[64];
            bool bExistsFlag;

            int nDestCount = destTabPos == null ? 0 : destTabPos.Count;
            // pBase.m_tabKinds is read with the same index as m_tabPositions, so the two lists
            // must have equal length.
            int nPappTabCount = pBase.m_tabPositions==null ? 0 : pBase.m_tabPositions.Count;

            // Base tabs with no matching position-and-kind pair in the destination become
            // deletions.
            for (n = 0; n < nPappTabCount; n++)
            {
                bExistsFlag = false;
                for (tempInt = 0; tempInt < nDestCount; tempInt++)
                {
                    if (((short)destTabPos[tempInt] ==
                        (short)pBase.m_tabPositions[n]) &&
                        ((byte)destTabDesc[tempInt] ==
                        (byte)pBase.m_tabKinds[n]))
                    {
                        bExistsFlag = true;
                        break;
                    }
                }

                if (bExistsFlag == true)
                    continue;

                buf[nSrcTab] = (short)pBase.m_tabPositions[n];
                // Each deletion carries a second short, which is written as 0 here.
                dbuf[nSrcTab] = 0;
                ++nSrcTab;
            }

            // 2、找出在 _pDestTabPos 和 _pDestTabDesc 存在的而在 _papx 不存在的

            for (n = 0; n < nDestCount; n++)
            {
                // Destination tabs with no matching pair in the base become additions, recording
                // both position and kind.
                bExistsFlag = false;
                for (tempInt = 0; tempInt < nPappTabCount; tempInt++)
                {
                    if (((short)destTabPos[n] ==
                        (short)pBase.m_tabPositions[tempInt]) &&
                        ((byte)destTabDesc[n] ==
                        (byte)pBase.m_tabKinds[tempInt]))
                    {
                        bExistsFlag = true;
                        break;
                    }
                }

                if (bExistsFlag == true)
                    continue;

                dbuf2[nDestTab] = (short)((short)destTabPos[n] & 0x0ffff);
                dbuf3[nDestTab] = (byte)((byte)destTabDesc[n] & 0x0ff);  // 類型（0~4/6）
                ++nDestTab;
            }

            // When nothing differs nothing is written, and any tab-change entry already on the run
            // stays as it was.
            if (nDestTab == 0 &&
                nSrcTab == 0)
                return;

            // 3、数据生成
            int nSize = 2 + nSrcTab * 4 + 1 + nDestTab * 3;
            // Layout: byte 0 is the count of following bytes, byte 1 the deletion count, then the
            // deletion positions, the zero shorts, the addition count, the addition positions and
            // the addition kinds. Example: one deletion and two additions give nSize 2+4+1+6 = 13
            // and pData[0] = 12.
            byte[] pData = new byte[nSize];

            // Above 256 the length byte cannot hold nSize-1, so 0xFF is written, and GetSprmSize
            // then rebuilds the size from the two counts.
            if (nSize > 256)
                pData[0] = (byte)0xff;
            else
                pData[0] = (byte)(nSize - 1); //  cb
            pData[1] = nSrcTab; //  itbdelMac

            // 往sprmPChgTabsDel列表中添加
            if (nSrcTab != 0)
            {
                for (tempInt = 0; tempInt < nSrcTab; tempInt++)
                    BitConverter.GetBytes(buf[tempInt]).CopyTo(pData, 2 + tempInt * 2);

                for (tempInt = 0; tempInt < nSrcTab; tempInt++)
                    BitConverter.GetBytes(dbuf[tempInt]).CopyTo(pData, 2 + nSrcTab * 2 + tempInt * 2);
            }

            // 往sprmPChgTabs列表中添加
            int start = 2 + nSrcTab * 4;
            // The addition count sits right after the 4*nSrcTab deletion bytes. Once the length
            // byte is stripped, ApplyTabChanges reads it as data[1 + cDel*4].
            pData[start] = nDestTab; // itbdelMac
            if (nDestTab != 0)
            {
                for (int i = 0; i < nDestTab; i++)
                {
                    BitConverter.GetBytes(dbuf2[i]).CopyTo(pData, start + 1 + i * 2);//  rgdxaAdd
                }

                // The kinds follow the 2*nDestTab bytes of addition positions.
                Array.Copy(dbuf3, 0, pData, start + 1 + nDestTab * 2, nDestTab);
            }

            // 6 最终生成PList并与runs的epx.Modifiers连接
            if (sourceRun.Modifiers == null)
                sourceRun.Modifiers = new ModifierList();

            // FindRun returns null on an empty list, so the list must hold at least one run here.
            // SetTabChanges replaces any earlier tab-change entry, so the run carries only the
            // latest difference.
            sourceRun.Modifiers.SetTabChanges(pData);
        }

        /////////////////////
        // Access
        /////////////////////

        public int GetRunCount() // EpNum
        {
            return runs.Count;
        }

        public FormattingRun GetRun(int index)
        {
            // The index is not checked here; outside 0 to count-1, ArrayList throws
            // ArgumentOutOfRangeException.
            return (FormattingRun)runs[index];
        }

        /////////////////////
        // Private Access
        /////////////////////

        private int RunCount // EpNum
        {
            get { return runs.Count; }
        }

        // GetEP
        private FormattingRun RunAt(int index)
        {
            return (FormattingRun)runs[index];
        }
    };
}

namespace App.Documents.Formatting
{
    using short16 = Int16;
    using ushort16 = UInt16;
    using byte8 = Byte;
    using int32 = Int32;

    /// <summary>
    /// Holds formatting changes as one byte array of entries, each a 2-byte little-endian code
    /// followed by its operand; a null buffer means no entries. Entries stay in ascending code
    /// order because every setter places a new entry at the spot FindSprm reports.
    /// </summary>
    class ModifierList // SprmList
    {
        /// <summary>
        /// Bits that CollectFlags ORs in for each recognized code. Each Alt member has the same
        /// numeric value as the matching member of the first group, so the two names test the same
        /// bit.
        /// </summary>
        public enum ModifierFlags : uint
        {
            ///////////////////
            // オンオフsprmフラグ
            ///////////////////

            BoldFlag = 0x00000001u,
            ItalicFlag = 0x00000002u,
            UnderlineFlag = 0x00000004u,
            StrikeFlag = 0x00000008u,

            ColorFlag = 0x00000010u,
            FontSizeFlag = 0x00000020u,
            FontFlag = 0x00000040u,
            FontIndexFlag = 0x00000080u,

            SpecialFlag = 0x00000100u,
            TableFlag = 0x00000200u,
            ParaFlag = 0x00000400u,
            ParaIndentFlag = 0x00000800u,

            SpacingFlag = 0x00001000u,
            AlignFlag = 0x00002000u,

            AltBold = 0x00000001u,
            AltItalic = 0x00000002u,
            AltUnderline = 0x00000004u,
            AltStrike = 0x00000008u,

            AltColor = 0x00000010u,
            AltFontSize = 0x00000020u,
            AltFont = 0x00000040u,

            AltFontIndex = 0x00000080u,

            AltSpecial = 0x00000100u,
            AltTable = 0x00000200u,
            AltPara = 0x00000400u,

            AltParaIndent = 0x00000800u,

            AltSpacing = 0x00001000u,
            AltAlign = 0x00002000u,
        };

        /// <summary>
        /// Null when empty. RemoveSpace also sets it back to null when the last bytes go, so for
        /// lists built by these methods a DataLength of 0 and a null buffer coincide.
        /// </summary>
        byte8[] buffer;

        /////////////////////
        // Access
        /////////////////////

        public byte8[] GetData() // GetData
        {
            // Returns the live array, not a copy, so writing into it changes this list.
            return buffer;
        }

        public void ClearData() // Reset
        {
            buffer = null;
        }

        public int DataLength // Length
        {
            get
            {
                if (buffer != null)
                    return buffer.Length;
                return 0;
            }
        }

        public void CopyFrom(ModifierList sourceList) // 与えられた以前のSprm効果を継承し、新しいSprmを追加するために使用されます。
        {
            ClearData(); // 现SPRM列表被删除

            // 与えられたpchpxはnullであり、sprm効果を追加する必要はありません。
            if (sourceList.buffer == null)
                return;

            // A null source buffer leaves this list empty; otherwise the bytes are copied, so the
            // two lists do not share an array afterwards. A null sourceList throws
            // NullReferenceException.
            buffer = new byte8[sourceList.DataLength];
            Array.Copy(sourceList.GetData(), buffer, sourceList.DataLength);
        }

        /// <summary>
        /// Little-endian readers over this list's own buffer; MergeFrom calls them on the source
        /// list.
        /// </summary>
        ushort16 ReadUInt16(int pos)
        {
            return (ushort16)(buffer[pos] | (Convert.ToUInt16(buffer[pos + 1]) << 8));
        }
        int32 ReadInt32(int pos)
        {
            // The top byte shifts into the sign bit, so the result equals the signed 32-bit value
            // without a cast.
            return buffer[pos] | (buffer[pos + 1] << 8) | (buffer[pos + 2] << 16) | (buffer[pos + 3] << 24);
        }
        short16 ReadInt16(int pos)
        {
            return (short16)(buffer[pos] | (Convert.ToUInt16(buffer[pos + 1]) << 8));
        }
        byte8 ReadByte(int pos)
        {
            return buffer[pos];
        }

        /// <summary>
        /// Copies each entry of sourceList into this list through the typed setters, overwriting an
        /// entry with the same code and inserting others in order. Only entries of size 6, 4 or 3
        /// are copied; any other size, such as the tab-change array, is stepped over. Example: a
        /// source holding codes 2101 and 18499 gives sizes 3 and 4, so i visits 0 and 3 and stops
        /// at 7.
        /// </summary>
        public void MergeFrom(ModifierList sourceList) // SetModList
        {
            for (int n = sourceList.DataLength, i = 0; i < n; )
            {
                int length = sourceList.GetSprmSize(i);
                switch (length)
                {
                    case 6: // 四字节
                        SetIntSprm(sourceList.ReadUInt16(i), sourceList.ReadInt32(i + 2));
                        break;
                    case 4: // 二字节
                        // Codes with a 0x8000 or 0xA000 top nibble are also size 4 and go through
                        // SetShortSprm, which stores the same bytes SetUShortSprm would.
                        SetShortSprm(sourceList.ReadUInt16(i), sourceList.ReadInt16(i + 2));
                        break;
                    case 3: // 単一バイト
                        SetByteSprm(sourceList.ReadUInt16(i), sourceList.ReadByte(i + 2));
                        break;
                }
                i += length;
            } // end_of_while
        }

        /// <summary>
        /// Walks the entries in order and copies the recognized ones onto targetObject; other codes
        /// are skipped by their size. Flag codes count as true only when the operand byte is
        /// exactly 1, so 0, 128 and 129 all give false.
        /// </summary>
        public void ApplyToCharacter(CharFormat targetObject)
        {
            if (buffer == null)
                return;

            int pos;
            for (pos = 0; pos < buffer.Length; )
            {
                // Code bytes are little-endian, low byte first.
                ushort sprm = (ushort)(buffer[pos] + (buffer[pos + 1] << 8));
                switch (sprm)
                {
                    case 2048:
                        targetObject.m_deleted = (buffer[pos + 2] == 1) ? true : false;
                        break;
                    case 2101: // FBold
                        targetObject.m_bold = (buffer[pos + 2] == 1) ? true : false;
                        break;
                    case 2102: // FItalic
                        targetObject.m_italic = (buffer[pos + 2] == 1) ? true : false;
                        break;
                    case 2103: // FStrike
                        targetObject.m_strikeout = (buffer[pos + 2] == 1) ? true : false;
                        break;
                    case 2108:
                        targetObject.m_hidden = (buffer[pos + 2] == 1) ? true: false;
                        break;
                    case 2133:
                        targetObject.m_pictureRun = buffer[pos + 2];
                        break;
                    case 2176:
                        targetObject.m_protected = (buffer[pos + 2] == 1) ? true : false;
                        break;
                    case 2177:
                        targetObject.m_allCaps = (buffer[pos + 2] == 1) ? true : false;
                        break;

                    case 10814:
                        targetObject.m_underline = buffer[pos + 2];
                        break;
                    case 10824:
                        targetObject.m_vertAdjustment = buffer[pos + 2];
                        break;
                    case 18498:
                        targetObject.m_color = ReadInt16(pos + 2);
                        break;
                    case 18499:
                        targetObject.m_fontSize = ReadInt16(pos + 2);
                        break;
                    case 18501:
                        targetObject.m_verticalOffset = ReadInt16(pos + 2);
                        break;
                    case 18956:
                        targetObject.m_highlightIndex = ReadInt16(pos + 2);
                        break;
                    case 19023:
                        targetObject.m_fontTableIndex = ReadInt16(pos + 2);
                        break;
                }

                // The step comes from the code's top nibble, not from which case matched, so
                // unknown codes are skipped whole.
                int length = GetSprmSize(pos);
                if (length < 0)
                {
                    return;
                }
                pos += length;
            } // end_of_while
        }

        /// <summary>
        /// Same walk as ApplyToCharacter, but for paragraph fields; here any non-zero flag byte
        /// means true.
        /// </summary>
        public void ApplyToParagraph(ParaFormat targetObject)
        {
            if (buffer == null)
                return;

            int pos;
            for (pos = 0; pos < buffer.Length; )
            {
                ushort sprm = (ushort)(buffer[pos] + (buffer[pos + 1] << 8));
                switch (sprm)
                {
                    // 4 byte
                    case 25618:
                        {
                            // The operand packs a flag in bit 0 and the spacing in the high 16
                            // bits. Example: SetLineSpacing with m_type true and m_iSpacing 240
                            // stores 1 + (240 << 16) = 15728641, which reads back as true and 240.
                            int fontType = ReadInt32(pos + 2);
                            short fontCode = (short)((fontType >> 16) & 0xffff);
                            targetObject.m_lineSpacing.m_type = ((fontType & 0x00000001) != 0) ? true : false;
                            targetObject.m_lineSpacing.m_iSpacing = fontCode;
                            } break;

                    // 2 byte
                    case 33807:
                        targetObject.m_leftIndent = ReadInt16(pos + 2);
                        break;
                    case 33806:
                        targetObject.m_rightIndent = ReadInt16(pos + 2);
                        break;
                    case 33809:
                        targetObject.m_firstLineIndent = ReadInt16(pos + 2);
                        break;
                    case 42003:
                        targetObject.m_spaceBefore = ReadInt16(pos + 2);
                        break;
                    case 42004:
                        targetObject.m_spaceAfter = ReadInt16(pos + 2);
                        break;
                    case 33859:
                        targetObject.m_language = ReadInt16(pos + 2);
                        break;

                    // 1 byte
                    case 9219:
                        targetObject.m_alignment = buffer[pos + 2];
                        break;
                    case 9268:
                        targetObject.m_keepTogether = (buffer[pos + 2] == 0) ? false : true;
                        break;
                    case 9269:
                        targetObject.m_keepWithNext = (buffer[pos + 2] == 0) ? false : true;
                        break;
                    case 9281:
                        targetObject.m_rtl = (buffer[pos + 2] == 0) ? false : true;
                        break;
                    case 9344:
                        targetObject.m_widowControl = (buffer[pos + 2] == 0) ? false : true;
                        break;

                    // sprmPChgTabs
                    case 50709:
                        {
                            // The byte after the code counts the bytes that follow it, so tabData
                            // is the operand without that count byte and starts at the deletion
                            // count.
                            int tabLength = buffer[pos + 2];
                            byte8[] tabData = new byte8[tabLength];
                            Array.Copy(buffer, pos + 3, tabData, 0, tabLength);
                            ApplyTabChanges(targetObject, tabData);
                            } break;
                }

                int length = GetSprmSize(pos);
                if (length < 0)
                {
                    return;
                }
                pos += length;
            } // end_of_while

        }

        /// <summary>
        /// ORs one ModifierFlags bit into flags1 for each recognized code present, keeping bits
        /// already set; an empty list changes nothing.
        /// </summary>
        public void CollectFlags(ref ModifierFlags flags1)
        {
            if (buffer == null)
                return;

            int pos;
            for (pos = 0; pos < buffer.Length; )
            {
                ushort sprm = (ushort)(buffer[pos] + (buffer[pos + 1] << 8));
                switch (sprm)
                {
                    case 2048:
                        flags1 |= ModifierFlags.ParaIndentFlag;
                        break;
                    case 2101:
                        flags1 |= ModifierFlags.BoldFlag;
                        break;
                    case 2102:
                        flags1 |= ModifierFlags.UnderlineFlag;
                        break;
                    case 2103:
                        flags1 |= ModifierFlags.StrikeFlag;
                        break;
                    case 2108:
                        flags1 |= ModifierFlags.ParaFlag;
                        break;
                    case 2133:
                        flags1 |= ModifierFlags.AltItalic;
                        break;
                    case 2176:
                        flags1 |= ModifierFlags.SpacingFlag;
                        break;
                    case 2177:
                        flags1 |= ModifierFlags.ItalicFlag;
                        break;
                    case 10814:
                        flags1 |= ModifierFlags.ColorFlag;
                        break;
                    case 10824:
                        flags1 |= ModifierFlags.AlignFlag;
                        break;
                    case 18498:
                        flags1 |= ModifierFlags.FontSizeFlag;
                        break;
                    case 18499:
                        flags1 |= ModifierFlags.SpecialFlag;
                        break;
                    case 18501:
                        flags1 |= ModifierFlags.TableFlag;
                        break;
                    case 18956:
                        flags1 |= ModifierFlags.FontFlag;
                        break;
                    case 19023:
                        flags1 |= ModifierFlags.FontIndexFlag;
                        break;
                    case 25618:
                        flags1 |= ModifierFlags.AltUnderline;
                        break;
                    case 33806:
                        flags1 |= ModifierFlags.AltFontSize;
                        break;
                    case 33807:
                        flags1 |= ModifierFlags.AltStrike;
                        break;
                    case 33809:
                        flags1 |= ModifierFlags.AltFont;
                        break;
                    case 42003:
                        flags1 |= ModifierFlags.AltFontIndex;
                        break;
                    case 42004:
                        flags1 |= ModifierFlags.AltSpecial;
                        break;
                    case 9219:
                        flags1 |= ModifierFlags.AltBold;
                        break;
                    case 9268:
                        flags1 |= ModifierFlags.AltParaIndent;
                        break;
                    case 9269:
                        flags1 |= ModifierFlags.AltSpacing;
                        break;
                    case 9281:
                        flags1 |= ModifierFlags.AltColor;
                        break;
                    case 9344:
                        flags1 |= ModifierFlags.AltPara;
                        break;
                    case 50709:
                        flags1 |= ModifierFlags.AltTable;
                        break;
                    case 33859:
                        flags1 |= ModifierFlags.AltAlign;
                        break;
                }

                int length = GetSprmSize(pos);
                if (length < 0)
                {
                    return;
                }
                pos += length;
            } // end_of_while

        }

        /// <summary>
        /// The plain flag setters store 1 or 0. The Inverse variants store 129 or 128 under the
        /// same code, so they replace any plain value.
        /// </summary>
        public void SetCharBold(bool flag)
        {
            SetByteSprm(2101, (flag ? (byte8)1 : (byte8)0));
        }
        public void SetCharBoldInverse(bool inverse)
        {
            SetByteSprm(2101, (inverse) ? (byte8)129 : (byte8)128);
        }
        public void SetCharItalic(bool flag) // FItalic
        {
            // Convert.ToByte(bool) gives 1 for true and 0 for false, the same bytes the
            // conditional expressions elsewhere produce.
            SetByteSprm(2102, Convert.ToByte(flag));
        }
        public void SetCharItalicInverse(bool inverse)
        {
            SetByteSprm(2102, (inverse) ? (byte8)129 : (byte8)128);
        }
        public void SetCharRevisionMarkFlag(bool flag)
        {
            SetByteSprm(2177, Convert.ToByte(flag));
        }
        public void SetCharStrike(bool flag) // FStrike
        {
            SetByteSprm(2103, (flag) ? (byte8)1 : (byte8)0);
        }
        public void SetCharStrikeInverse(bool inverse)
        {
            SetByteSprm(2103, (inverse) ? (byte8)129 : (byte8)128);
        }
        public void SetCharUnderline(byte8 style)
        {
            SetByteSprm(10814, style);
        }
        public void SetCharHiddenFlag(bool flag)
        {
            SetByteSprm(2108, (flag) ? (byte8)1 : (byte8)0);
        }
        public void SetCharFontIndex(short16 index)
        {
            SetShortSprm(19023, index);
        }
        public void SetCharFontSize(short16 fontSizeH) // FontSize
        {
            SetShortSprm(18499, fontSizeH);
        }
        public void SetCharColor(short16 colorIndex) // Color
        {
            SetShortSprm(18498, colorIndex);
        }
        public void SetCharHighlight(short16 colorIndex) // BackColor
        {
            SetShortSprm(18956, colorIndex);
        }
        public void SetCharDoubleStrike(bool flag)
        {
            SetByteSprm(2048, (flag) ? (byte8)1 : (byte8)0);
        }
        public void SetCharEmbossFlag(bool flag)
        {
            SetByteSprm(2176, (flag) ? (byte8)1 : (byte8)0);
        }
        public void SetCharSpacingCode(byte8 val)
        {
            SetByteSprm(10824, val);
        }
        public void SetCharSpecialFlag(bool val)
        {
            SetByteSprm(2133, (val) ? (byte8)1 : (byte8)0);
        }

        /// <summary>
        /// Codes with a 0x6000 top nibble take a 4-byte operand, so ptr is stored little-endian in
        /// four bytes.
        /// </summary>
        public void SetPictureLocation(int32 ptr)
        {
            SetIntSprm(27139, ptr);
        }

        public void SetObjectLocation(int32 ptr)
        {
            SetIntSprm(27140, ptr);
        }

        public void SetCharVerticalPosition(short16 vpos)
        {
            SetShortSprm(18501, vpos);
        }

        /// <summary>
        /// Stored through SetUShortSprm; ApplyToParagraph reads the same two bytes back as a signed
        /// short.
        /// </summary>
        public void SetParaSpaceBefore(ushort16 val)
        {
            SetUShortSprm(42003, val);
        }

        public void SetParaSpaceAfter(ushort16 val)
        {
            SetUShortSprm(42004, val);
        }

        public void SetParaJustification(byte8 jc)
        {
            SetByteSprm(9219, jc);
        }

        public void SetParaRightIndent(short16 val)
        {
            SetShortSprm(33807, val);
        }

        public void SetParaRightToLeft(bool val)
        {
            SetByteSprm(9281, (val) ? (byte8)1 : (byte8)0);
        }

        public void SetParaFirstLine(short16 val)
        {
            SetShortSprm(33809, val);
        }

        public void SetParaLeftIndent(short16 val)
        {
            SetShortSprm(33806, val);
        }

        public void SetParaWidowControl(bool flag)
        {
            SetByteSprm(9344, (flag) ? (byte8)1 : (byte8)0);
        }
        public void SetParaKeepLines(bool flag)
        {
            SetByteSprm(9268, (flag) ? (byte8)1 : (byte8)0);
        }
        public void SetParaKeepNext(bool flag)
        {
            SetByteSprm(9269, (flag) ? (byte8)1 : (byte8)0);
        }

        /// <summary>
        /// data is the whole operand including its leading length byte, as EmitTabChanges builds
        /// it, so the entry becomes 2 + data.Length bytes.
        /// </summary>
        public void SetTabChanges(byte8[] data)
        {
            SetArraySprm(50709, data);
        }

        public void SetLineSpacing(LineSpacing ls)
        {
            // The shift puts the spacing in the high 16 bits and the type flag in bit 0, the
            // layout ApplyToParagraph unpacks.
            int32 fontCode = (ls.m_type ? 1 : 0) + (ls.m_iSpacing << 16);
            SetIntSprm(25618, fontCode);
        }

        public void SetParaLanguage(short16 language)
        {
            SetShortSprm(33859, language);
        }

        ///////////////////
        // Private Access
        ///////////////////

        // CheckSPRM
        private int FindSprm(ushort findCode, ref bool bExists)
        {
            // Returns the offset of the entry with findCode and sets bExists. Otherwise it returns
            // the offset where that entry belongs: the first entry with a larger code, or the end.
            // Example: entries 2101 and 18499 sit at offsets 0 and 3, so looking for 10814 returns
            // 3 with bExists false. A null buffer gives 0.
            if (buffer == null)
            {
                bExists = false;
                return 0;
            }

            int insertPos = -1;
            int pos;
            for (pos = 0; pos < buffer.Length; )
            {
                ushort val = (ushort)(buffer[pos] | (buffer[pos + 1] << 8));
                // Only the first larger code is remembered, which keeps the list ascending when
                // the caller inserts there.
                if (insertPos == -1 && val > findCode)
                    insertPos = pos; // 按代码升序插入
                if (val == findCode)
                {
                    bExists = true; // 找到
                    return pos;
                }

                int length = GetSprmSize(pos);
                if (length < 0)
                {
                    return -1;
                }
                pos += length;
            } // end_of_while

            bExists = false;

            if (insertPos == -1)
                insertPos = pos;

            return insertPos;
        }

        // GetSPRMSize
        private int GetSprmSize(int offset)
        {
            // Returns an entry's full size including its 2-byte code, chosen by the top nibble of
            // the code. Examples: 2101 is 0x0835, nibble 0, size 3; 18499 is 0x4843, size 4; 25618
            // is 0x6412, size 6; 33807 is 0x840F, size 4.
            int operand = (ushort)((Convert.ToUInt32(buffer[offset + 1]) << 8) + buffer[offset]);
            int size;
            byte n;
            byte m;

            int spra = (operand & 0xF000);

            switch (spra)
            {
                case 0xE000:
                    size = 5;
                    break;
                // Codes in the 0xC000 group carry their own length, in most cases as a 2-byte
                // count right after the code.
                case 0xC000:
                    switch (operand)
                    {
                        case 0xD606:
                        case 0xD608:
                            size = 4 + (((int)Convert.ToUInt32(buffer[offset + 3]) << 8) + buffer[offset + 2]) - 1;
                            break;
                        case 0xD607:
                            size = 4 + ((int)Convert.ToUInt32(buffer[offset + 3]) << 8) + buffer[offset + 2];
                            break;

                        case 0xC615: // sprmPChgTabs
                            // The tab-change code has a 1-byte count, so its size is that count
                            // plus the code and the count byte. Example: pData[0] of 12 gives 15,
                            // matching the 2 + 13 bytes SetArraySprm inserted.
                            size = buffer[offset + 2];
                            // With the 0xFF marker the size is rebuilt from the deletion count n
                            // and from the addition count m, which is read after the 4*n deletion
                            // bytes.
                            if (size == 0xff)
                            {
                                n = buffer[offset + 3];
                                m = buffer[offset + 4 + 4 * n];
                                size = 2 + n * 4 + m * 3;
                            }
                            size = 3 + size;
                            break;
                        default:
                            size = 4 + ((int)Convert.ToUInt32(buffer[offset + 3]) << 8) + buffer[offset + 2];
                            break;
                    }
                    break;
                case 0xA000:
                    size = 4;
                    break;
                case 0x8000:
                    size = 4;
                    break;
                case 0x6000:
                    size = 6;
                    break;
                case 0x4000:
                    size = 4;
                    break;
                case 0x2000: // bool (byte8)
                    size = 3;
                    break;
                default:
                    size = 3;
                    break;
            }

            return size;

        }

        /// <summary>
        /// Overwrites the operand of an existing entry, or opens 3 bytes at the ordered spot and
        /// writes code and value. Callers pass codes whose top nibble is 0 or 0x2000, for which
        /// GetSprmSize also gives 3, and every walk over the buffer relies on that agreement.
        /// </summary>
        private void SetByteSprm(ushort code, byte data)
        {
            bool bExists = false;
            int pos = FindSprm(code, ref bExists);
            if (!bExists)
                InsertSpace(pos, 3);

            buffer[pos] = (byte)(code & 0xff); // low
            buffer[pos + 1] = (byte)((code >> 8) & 0xff); // high
            buffer[pos + 2] = data;
        }

        /// <summary>
        /// Same pattern with a 4-byte entry, the value written low byte first.
        /// </summary>
        private void SetShortSprm(ushort code, short16 data)
        {
            bool bExists = false;
            int pos = FindSprm(code, ref bExists);
            if (!bExists)
                InsertSpace(pos, 4);

            buffer[pos] = (byte)(code & 0xff); // low
            buffer[pos + 1] = (byte)((code >> 8) & 0xff); // high
            buffer[pos + 2] = (byte)(data & 0xff); // low
            buffer[pos + 3] = (byte)((data >> 8) & 0xff); // high
        }

        private void SetUShortSprm(ushort code, ushort data)
        {
            bool bExists = false;
            int pos = FindSprm(code, ref bExists);
            if (!bExists)
                InsertSpace(pos, 4);

            buffer[pos] = (byte)(code & 0xff); // low
            buffer[pos + 1] = (byte)((code >> 8) & 0xff); // high
            buffer[pos + 2] = (byte)(data & 0xff); // low
            buffer[pos + 3] = (byte)((data >> 8) & 0xff); // high
        }

        /// <summary>
        /// Same pattern with a 6-byte entry; the four value bytes go lowest first.
        /// </summary>
        private void SetIntSprm(ushort code, int data)
        {
            bool bExists = false;
            int pos = FindSprm(code, ref bExists);
            if (!bExists)
                InsertSpace(pos, 6);

            buffer[pos] = (byte)(code & 0xff); // low
            buffer[pos + 1] = (byte)((code >> 8) & 0xff); // high
            buffer[pos + 2] = (byte)(data & 0xff); // low
            buffer[pos + 3] = (byte)((data >> 8) & 0xff); // high
            buffer[pos + 4] = (byte)((data >> 16) & 0xff); // high
            buffer[pos + 5] = (byte)((data >> 24) & 0xff); // high
        }

        /// <summary>
        /// Resizes an existing entry to 2 + data.Length bytes by the difference, then overwrites it
        /// whole. Example: an existing 15-byte entry replaced by 7 bytes of data gives rest -6, so
        /// RemoveSpace cuts 6 bytes at pos and the 9 bytes left are rewritten.
        /// </summary>
        private void SetArraySprm(ushort code, byte8[] data)
        {
            bool bExists = false;
            int n = data.Length;
            int pos = FindSprm(code, ref bExists);
            if (bExists)
            {
                int size = GetSprmSize(pos);
                if (size != n + 2)
                {
                    int rest = n + 2 - size; // sprm size + cb
                    if (rest > 0)
                    {
                        InsertSpace(pos, rest);
                    }
                    else
                    {
                        RemoveSpace(pos, -rest);
                    }
                }
            }
            else
                InsertSpace(pos, 2 + n);

            buffer[pos] = (byte)(code & 0xff); // low
            buffer[pos + 1] = (byte)((code >> 8) & 0xff); // high
            data.CopyTo(buffer, pos + 2);
        }

        /// <summary>
        /// Grows the buffer by incr bytes and moves the bytes from pos onward right by incr,
        /// leaving a gap for the caller to fill. Example: size 6, pos 3, incr 4 gives a new size of
        /// 10, and old bytes 3 to 5 move to 7 to 9. Array.Copy handles the overlapping source and
        /// destination.
        /// </summary>
        private void InsertSpace(int pos, int incr) // InsertSPRMEntry
        {
            int oldSize = (buffer == null) ? 0 : buffer.Length;
            int newSize = oldSize + incr;

            // An empty list gets a fresh array; FindSprm returned 0 for it, so pos is 0.
            if (buffer == null)
            {
                buffer = new byte8[incr];
                return;
            }

            byte8[] byte8s = new byte8[newSize];
            Array.Copy(buffer, 0, byte8s, 0, buffer.Length);
            buffer = byte8s;

            if (pos != oldSize)
                Array.Copy(buffer, pos, buffer, pos + incr, oldSize - pos);

        }

        /// <summary>
        /// Cuts size bytes starting at pos by copying the parts before and after them into a
        /// smaller array.
        /// </summary>
        private void RemoveSpace(int pos, int size) // DeleteSPRMEntry
        {
            int oldSize = (buffer == null) ? 0 : buffer.Length;

            // 只有一项数据，remove掉，之后的list为空
            if (pos == 0 && size == oldSize)
            {
                buffer = null;
                return;
            }

            byte8[] byte8s = new byte8[oldSize - size];

            if (pos != 0)
                Array.Copy(buffer, 0, byte8s, 0, pos);

            if (pos + size != oldSize)
                Array.Copy(buffer, pos + size, byte8s, pos, oldSize - pos - size);

            buffer = byte8s;
        }

        /// <summary>
        /// Decodes a tab-change operand without its count byte: deletion count, deletion positions,
        /// the second shorts, addition count, addition positions, addition kinds. Deleted stops are
        /// matched on position only, and additions are appended to the end of both lists without
        /// sorting.
        /// </summary>
        private void ApplyTabChanges(ParaFormat pap, byte8[] data)
        {
            if (data.Length == 0)
                return;

            byte8 cDel = data[0];
            // The addition count follows 1 + 4*cDel bytes. Example: with cDel 1 it sits at index
            // 5, two additions put their positions at 6 to 9, and their kinds sit at 10 and 11.
            byte8 cAdd = data[1 + cDel * 4];

            short16[] pDel = new short16[cDel];
            short16[] pDel2 = new short16[cDel];
            short16[] pAdd = new short16[cAdd];
            byte8[] pAdd2 = new byte8[cAdd];

            int i;
            int pos;
            for (pos = 1, i = 0; i < cDel; i++)
            {
                pDel[i] = BitConverter.ToInt16(data, pos + i * 2);
            }
            pos += cDel * 2;

            for (i = 0; i < cDel; i++)
            {
                pDel2[i] = BitConverter.ToInt16(data, pos + i * 2);
            }
            // After the second shorts, pos also skips the addition count byte, landing on the
            // first addition position.
            pos += cDel * 2 + 1;

            for (i = 0; i < cAdd; i++)
            {
                pAdd[i] = BitConverter.ToInt16(data, pos + i * 2);
            }

            // The kinds start after the addition positions, at 1 + 4*cDel + 1 + 2*cAdd.
            Array.Copy(data, 1 + cDel * 4 + cAdd * 2 + 1, pAdd2, 0, cAdd);

            // 删除制表符（这里假设每种都只删除一次，不做计数;也假设删除的在PAP中存在）。

            if (cDel != 0)
            {
                if (pap.m_tabPositions != null)
                {
                    for (i = 0; i < pap.m_tabPositions.Count; i++)
                    {
                        for (int n = 0; n < cDel; n++)
                        {
                            if (pDel[n] == (short16)pap.m_tabPositions[i])
                            {
                                // m_tabKinds is removed at the same index so the two lists stay
                                // paired; it must not be null when m_tabPositions holds a match.
                                pap.m_tabPositions.RemoveAt(i);
                                pap.m_tabKinds.RemoveAt(i);
                                // the next tab has moved to index i: look at it again
                                i--;
                                break;
                            }
                        } // end_of_for
                    } // end_of_for
                } // end_of_if
            } // end_of_if

            // Add制表符. (每种都只加入一次，不做计数；also该字符没有在以前存在过，因为delete掉了)

            if (cAdd != 0)
            {
                if (pap.m_tabPositions == null)
                    pap.m_tabPositions = new System.Collections.ArrayList();

                if (pap.m_tabKinds == null)
                    pap.m_tabKinds = new System.Collections.ArrayList();

                for (i = 0; i < cAdd; i++)
                {
                    // Positions are boxed as short and kinds as byte, the types EmitTabChanges
                    // unboxes when it compares.
                    pap.m_tabPositions.Add(pAdd[i]);
                    pap.m_tabKinds.Add(pAdd2[i]);
                }
            } // end_of_if

        }
    };
}

namespace App.Documents.Formatting
{
    using cp = Int32;

    /// <summary>
    /// Pairs a character range with a ModifierList so callers can compare a stored list with a new
    /// one.
    /// </summary>
    class ModifierEntry
    {
        public int RangeStart; // a cp
        public int RangeEnd; // an istd
        public ModifierList Modifiers; // a std.grupx

        // 这个扩展节点与sprmset是否相同

        public bool HasSameModifiers(ModifierList modList)
        {
            // A missing list counts as equal to any empty one; modList itself must not be null.
            if (Modifiers == null)
                return modList.DataLength == 0;
            if (Modifiers.DataLength != modList.DataLength)
                return false;
            if (Modifiers.DataLength == 0)
                return true; // 式里有Modifiers和modList的指针保护。
            // The lengths match and are non-zero here, so both arrays exist. The comparison is
            // byte by byte, so entry order counts as well.
            return System.Linq.Enumerable.SequenceEqual(modList.GetData(), Modifiers.GetData());
        }
    };
}
