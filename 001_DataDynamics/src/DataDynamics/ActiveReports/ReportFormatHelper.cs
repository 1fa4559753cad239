/*
 * Reads and writes report attributes on XML elements: colors as integers, booleans as "1" or "0",
 * bounds scaled by 1440, fonts as name, point size and style flags, and CDATA payloads as text or
 * UTF-8 bytes. TryParsePageRange turns a page-range text such as "1,3-5" into a list of page
 * numbers. The nested HexDecoder converts between hexadecimal text and bytes, using a lookup table
 * that either decode method builds on first use. Every member is static apart from an empty
 * constructor, and the Append methods need an element that belongs to a document because they
 * create attributes through OwnerDocument.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// レポートのXML属性の読み書きを補助するメソッドを提供します。
	/// </summary>
	internal class ReportFormatHelper
	{
		/// <summary>
		/// Empty; callers use the static members directly.
		/// </summary>
		public ReportFormatHelper()
        {
		}

        /// <summary>
        /// 32ビットのRGB値から色情報を作成し、返します。
        /// </summary>
        /// <param name="val">32ビットの色情報</param>
        /// <returns>色情報が入ったColorオブジェクト</returns>
        internal static System.Drawing.Color IntToColor (int val)
        {
            //返します。
            return System.Drawing.Color.FromArgb (val & 0xFF , (val >> 8) & 0xFF , (val >> 16) & 0xFF);
        }

        /// <summary>
        /// Colorオブジェクトからプロパティを取り出し、RGB情報を返します。
        /// 引数:色が指定されていない場合は、白色を返します。
        /// </summary>
        /// <param name="color">Colorオブジェクト</param>
        /// <returns>32ビットのRGB情報</returns>
        internal static int ColorToInt (System.Drawing.Color color)
        {
            // Empty and Transparent are both stored as white (0xFFFFFF); any other color drops its
            // alpha and packs red into the low byte, green into the next and blue into the third,
            // so pure blue (0,0,255) becomes 0xFF0000, which IntToColor reads back as blue with
            // full alpha.
            if(color == System.Drawing.Color.Empty || color == System.Drawing.Color.Transparent)
            {
                //処理を中止し、白色を返します。
                return 0xFFFFFF;

            }

            //返します。
            return (color.R) + (color.G << 8) + (color.B << 16);
        }

        /// <summary>
        /// 値を属性に変換し、
        /// 引数で受け取った要素に追加します。
        /// </summary>
        /// <param name="elm">属性を追加する要素</param>
        /// <param name="name">属性名</param>
        /// <param name="flag">1と0のではなくて true Falseの形で受け取った値</param>
        public static void AppendBoolAttribute (System.Xml.XmlElement elm , string name , bool flag)
        {
            //属性の要素の宣言
            XmlAttribute attr;

            //属性の要素の作成
            attr = elm.OwnerDocument.CreateAttribute(name);

            //bool→Stringへ変換
            attr.Value = flag?"1":"0";

            //属性の要素をXMLの要素に追加
            elm.Attributes.Append(attr);
        }

        /// <summary>
        /// 値を属性に変換し、
        /// 引数で受け取った要素に追加します。
        /// </summary>
        /// <param name="elm">属性を追加する要素</param>
        /// <param name="name">属性名</param>
        /// <param name="val">値</param>
        public static void AppendStringAttribute (System.Xml.XmlElement elm , string name , string val)
        {
            //属性の要素の宣言
            XmlAttribute attr;

            //属性の要素の作成
            attr = elm.OwnerDocument.CreateAttribute(name);

            //値の変換
            attr.Value = val;

            //属性の要素をXMLの要素に追加
            elm.Attributes.Append(attr);
        }

        /// <summary>
        /// 値を属性に変換し、
        /// 引数で受け取った要素に追加します。
        /// </summary>
        /// <param name="elm">属性を追加する要素</param>
        /// <param name="name">属性名</param>
        /// <param name="val">整数値</param>
        public static void AppendIntAttribute (System.Xml.XmlElement elm , string name , int val)
        {
            //属性の要素の宣言
            XmlAttribute attr;

            //属性の要素の作成
            attr = elm.OwnerDocument.CreateAttribute(name);

            //int→Stringへ変換
            attr.Value = val.ToString();

            //属性の要素をXMLの要素に追加
            elm.Attributes.Append(attr);
        }

        /// <summary>
        /// 値を属性に変換し、
        /// 引数で受け取った要素に追加します。
        /// </summary>
        /// <param name="elm">属性を追加する要素</param>
        /// <param name="name">属性名</param>
        /// <param name="val">数値</param>
        public static void AppendFloatAttribute (System.Xml.XmlElement elm , string name , float val)
        {
            //属性の要素の宣言
            XmlAttribute attr;

            //属性の要素の作成
            attr = elm.OwnerDocument.CreateAttribute(name);

            //float→Stringへ変換
            attr.Value = val.ToString();

            //属性の要素をXMLの要素に追加
            elm.Attributes.Append(attr);
        }

        /// <summary>
        /// 色を属性に変換し、
        /// 引数で受け取った要素に追加します。
        /// </summary>
        /// <param name="elm">属性を追加する要素</param>
        /// <param name="name">属性名</param>
        /// <param name="color">色データ</param>
        public static void AppendColorAttribute (System.Xml.XmlElement elm , string name , System.Drawing.Color color)
        {
            // Goes through ColorToInt, so an empty or transparent color is written as white and
            // alpha never reaches the attribute.
            AppendIntAttribute(elm, name, ColorToInt(color));
        }

        /// <summary>
        /// 座標とサイズを属性に変換し、
        /// 引数で受け取った要素に追加します。
        /// </summary>
        /// <param name="elm">属性を追加する要素</param>
        /// <param name="loc">座標データ</param>
        /// <param name="size">サイズの情報</param>
        public static void AppendBoundsAttributes (System.Xml.XmlElement elm , System.Drawing.PointF loc ,System.Drawing.SizeF size)
        {
        		//属性の要素の宣言、作成
            XmlAttribute attr = elm.OwnerDocument.CreateAttribute("Left");

            //PointFの要素はFloat型なので、Stringへ変換
            attr.Value = (loc.X * 1440).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Left, Top, Width and Height are each multiplied by 1440 and written with the
            // invariant culture, so a Left of 0.5 becomes "720" whatever the machine's decimal
            // separator.
            elm.Attributes.Append(attr);

            //属性の要素(座標情報)をXMLの要素に追加
            attr = elm.OwnerDocument.CreateAttribute("Top");
            attr.Value = (loc.Y * 1440).ToString(System.Globalization.CultureInfo.InvariantCulture);
            elm.Attributes.Append(attr);

            //属性の要素(width)をXMLの要素に追加
            attr = elm.OwnerDocument.CreateAttribute("Width");
            attr.Value = (size.Width * 1440).ToString(System.Globalization.CultureInfo.InvariantCulture);
            elm.Attributes.Append(attr);

            //属性の要素(height)をXMLの要素に追加
            attr = elm.OwnerDocument.CreateAttribute("Height");
            attr.Value = (size.Height * 1440).ToString(System.Globalization.CultureInfo.InvariantCulture);
            elm.Attributes.Append(attr);
        }

        /// <summary>
        /// フォント情報を属性に変換し、
        /// 引数で受け取った要素に追加します。
        /// </summary>
        /// <param name="elm">属性を追加する要素</param>
        /// <param name="font">Fontオブジェクト</param>
        public static void AppendFontAttributes (System.Xml.XmlElement elm , System.Drawing.Font font)
        {
            //属性の要素の宣言
            XmlAttribute attr;

            //属性の要素(フォント)をXMLの要素に追加
            attr = elm.OwnerDocument.CreateAttribute("Font");
            // Only the family name, point size and non-regular style are stored, so the Font that
            // TryReadFont rebuilds is always measured in points.
            attr.Value = font.Name;
            elm.Attributes.Append(attr);

            //属性の要素(フォントサイズ)をXMLの要素に追加 ポイントにする
            attr = elm.OwnerDocument.CreateAttribute("FontSize");
            // SizeInPoints converts from whatever unit the font uses; ToString here uses the
            // current culture, as does the Convert.ToSingle that reads it back.
            attr.Value = font.SizeInPoints.ToString();
            elm.Attributes.Append(attr);

            //属性の要素(スタイル)をXMLの要素に追加
            if(font.Style != System.Drawing.FontStyle.Regular)
            {
                //スタイル
                attr = elm.OwnerDocument.CreateAttribute("FontStyle");
                // FontStyle flags combine bitwise, so Bold plus Italic is written as 3; a Regular
                // font writes no FontStyle attribute, which TryReadFont reads as Regular.
                attr.Value = ((int)font.Style).ToString();
                elm.Attributes.Append(attr);
            }
        }

        /// <summary>
        /// XMLの属性から値を取り出し、
        /// Font要素 に変換して返します。
        /// </summary>
        /// <param name="controlNode">フォントの属性を持つノード</param>
        /// <param name="font">返却先の参照</param>
        /// <returns>成否</returns>
        public static bool TryReadFont (System.Xml.XmlNode controlNode , ref System.Drawing.Font font)
        {
            //各要素の変数作成
            System.Xml.XmlNode nameNode;
            System.Xml.XmlNode sizeNode;
            System.Xml.XmlNode styleNode;
            string fname;
            float fsize;
            System.Drawing.FontStyle fstyle;

            //フォント情報を取り出す
            nameNode = controlNode.Attributes.GetNamedItem("Font");
            // A missing Font or FontSize attribute returns false and leaves the font argument as
            // it was.
            if(null == nameNode)
            {
                return false;
            }
            fname = nameNode.Value;


            //フォントのサイズを取り出す
            sizeNode = controlNode.Attributes.GetNamedItem("FontSize");
            if(null == sizeNode)
            {
                return false;
            }
            // A malformed size here, or a malformed style below, throws from the conversion;
            // nothing in this method catches it.
            fsize = System.Convert.ToSingle(sizeNode.Value);

            //StyleのAttributeがnull(設定されていない場合)
            styleNode = controlNode.Attributes.GetNamedItem("FontStyle");
            if(null == styleNode)
            {   //初期値を設定
                fstyle = System.Drawing.FontStyle.Regular;
            }
            else
            {   //設定されている場合
                fstyle = (System.Drawing.FontStyle)int.Parse(styleNode.Value);
            }

            //Fontクラスを作って返す
            font = new System.Drawing.Font(fname, fsize, fstyle);
            // True only after a new Font has been built and stored in the reference.
            return true;
        }

        /// <summary>
        /// Returns the index of the first character of searchStr that is absent from
        /// setOfCharacters, or -1 when every character is allowed, which includes an empty string.
        /// </summary>
        private static int FindFirstInvalidChar (string searchStr,string setOfCharacters)
		{
			for(int j=0; j<searchStr.Length; j++)
				if(setOfCharacters.IndexOf(searchStr[j])==-1) return j;
			return -1;
		}

        /// <summary>
        /// PrintRange/PageRange文字列よりページ番号を抽出し、ArrayListに格納します。
        /// </summary>
        /// <param name="rangeStr">抽出元の文字列</param>
        /// <param name="pagelist">ページリスト配列</param>
        /// <returns>１文字でもミスした場合:false 成功:true</returns>
		public static bool TryParsePageRange (string rangeStr , System.Collections.ArrayList pagelist)
		{
            //文字列のnullチェック
            if(null == rangeStr)
            {
                // A null range fails before the list is touched.
                return false;
            }

            //文字列の複写・空白と数字で使う文字の宣言
			string tempStr1, setOfChar = " 0123456789,-";
            //引数のArrayListのクリアー
			pagelist.Clear();

            //tempStr1にrangeStrの複写
            tempStr1 = rangeStr;

            //許可されていない文字が1文字でもあれば処理を止め、falseを返す
			if (-1 != FindFirstInvalidChar(tempStr1, setOfChar))
            {
                // The list has already been cleared, so a rejected string leaves it empty; later
                // parse failures return false with any numbers already added still in the list.
                return false;
            }

			string currStr=null;
			string restStr=null;

            //残りの文字列をrestStrへ格納
			restStr=tempStr1;

			// Each pass takes the text up to the next comma as currStr; for "1,3-5" the passes see
			// "1" and then "3-5", adding 1, 3, 4 and 5.
			int iv;
			do
				{
				iv=restStr.IndexOf((char)',');

				if(iv!=-1)
					{
					// A leading or doubled comma is skipped; continue jumps to the while test,
					// where iv is 0, so the loop goes on.
					if(iv==0)	// check  ",`3"
						{
						restStr=restStr.Substring(iv+1);
						continue;
						}
					else	// "1,`3"
						{
						currStr=restStr.Substring(0, iv);
						restStr=restStr.Substring(iv+1);
						if(restStr.Length==0)
							{
							// A trailing comma ends the loop after this piece, so "1," gives just
							// 1.
							restStr=null;
							iv=-1;
							}	// "1,"
						}
					}
				else
					currStr=restStr;

                //currStrに-が入っている場合は範囲として処理されます。
				int jv=currStr.IndexOf((char)'-');
				// A piece without '-' must be one whole number; an empty piece, as left by "" or
				// ",", or an overflowing one makes Convert.ToInt32 throw and the method return
				// false.
				if(jv==-1)
					{
					int currInt;
					try
						{
						currInt=System.Convert.ToInt32(currStr);
						}
					catch(System.Exception)
						{
						return false;
						}

					if(currInt >= 0)
						pagelist.Add(currInt);
					}
				else if(jv!=0)	// "1-`3"
					{
					// A range adds every page between its two ends inclusive in ascending order,
					// so "5-3" adds 3, 4, 5; a piece starting with '-' matches neither branch and
					// adds nothing.
					string firstStr=null;
					string lastStr=null;

					firstStr=currStr.Substring(0, jv);
					// Text after the first '-' must parse as one number, so "1-2-3" fails and
					// returns false.
					lastStr=currStr.Substring(jv+1);
					int firstInt=0;
					int lastInt=0;

					try
						{
						firstInt=System.Convert.ToInt32(firstStr);
						lastInt=System.Convert.ToInt32(lastStr);
						}
					catch(System.Exception)
						{
						return false;
						}

					int li=System.Math.Min(firstInt, lastInt);
					for(int lk=li; lk <= System.Math.Max(firstInt, lastInt); lk++)
						{
						// Duplicates are kept; "2,1-3" yields 2, 1, 2, 3.
						pagelist.Add(lk);
						}
					}
				}
			while(iv!=-1);

			// True once every piece has parsed; the list may still be empty, as for "-3".
			return true;
		}

        /// <summary>
        /// XMLのCDATAセクションから文字列を抽出・返却します。
        /// </summary>
        /// <param name="node">CDATAセクションを持つノード</param>
        /// <returns></returns>
        public static string ReadCDataString (System.Xml.XmlNode node)
        {
            //中身がなかったら処理中止
            if(node.ChildNodes.Count == 0)
            {
                // Null when the node has no children or its first child is not a CDATA section;
                // later children are never read.
                return null;
            }

            //CDATAセクションの取り出し
            System.Xml.XmlCDataSection cdSection = node.ChildNodes[0] as System.Xml.XmlCDataSection;
            if(null != cdSection)
            {

                try
                {
                    //String → UTF8のバイト配列 → StringへのEncording
                    byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(cdSection.Data);
                    // The CDATA text passes through UTF-8 bytes and back before it is returned.
                    string str = new string(System.Text.Encoding.UTF8.GetChars(utf8));
                    return str;
                }
                catch(System.Exception)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// CDATAセクションの文字列をUTF-8のバイト配列へ変換します。
        /// </summary>
        /// <param name="node">CDATAセクションを持つノード</param>
        /// <returns></returns>
        public static byte[] ReadCDataBytes (System.Xml.XmlNode node)
        {
            //中身がなかったら処理中止
            if(node.ChildNodes.Count == 0)
            {
                return null;
            }

            //CDATAセクションの取り出し
            System.Xml.XmlCDataSection cdSection = node.ChildNodes[0] as System.Xml.XmlCDataSection;
            if(null != cdSection)
            {

                try
                {
                    //String → UTF8のバイト配列
                    byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(cdSection.Data);
                    // Returns the UTF-8 encoding of the CDATA text, or null under the same
                    // conditions as ReadCDataString.
                    return utf8;
                }
                catch(System.Exception)
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts hexadecimal text to bytes and bytes to hex text; both decode methods share the
        /// static table and flag below.
        /// </summary>
        internal class HexDecoder
        {
            /// <summary>
            /// 初期化フラグ
            /// </summary>
            private static bool initialized = false;

            /// <summary>
            /// 16進文字の値の表
            /// </summary>
            private static int[] hexTable = new int[256];

            /// <summary>
            /// Fills all 256 slots with 255, the marker for a non-hex character, then maps '0'-'9'
            /// to 0-9 and both 'a'-'f' and 'A'-'F' to 10-15.
            /// </summary>
            private static void InitializeTable()
            {
                //初期化メソッド
                int i;

                //全ての文字を初期化
                for(i = 0; i < 256; i++)
                {
                    //無効な文字を表す255を設定
                    hexTable[i] = 255;
                }

                //数字
                for (i = '0'; i <= '9'; i++)
                {
                    hexTable[i] = i - '0';
                }

                //小文字
                for (i = 'a'; i <= 'f'; i++)
                {
                    hexTable[i] = i - 'a' + 10;
                }

                //大文字
                for (i = 'A'; i <= 'F'; i++)
                {
                    hexTable[i] = i - 'A' + 10;
                }

            }

            /// <summary>
            /// 16進文字列をbyte配列に変換します
            /// </summary>
            /// <param name="buffer">文字列</param>
            /// <returns>Byte配列</returns>
            public static byte[] DecodeHex(string buffer)
            {
                //初期化
                if (!initialized)
                {
                    //初期化メソッドの起動
                    InitializeTable();
                    initialized = true;
                }

                //byte型変数・配列の宣言
                byte[] result = new byte[buffer.Length / 2];
                // The array holds buffer.Length / 2 bytes, one per digit pair when there is no
                // whitespace; "1A ff" fills both of its two slots, while "1A  " with two trailing
                // spaces returns { 0x1A, 0x00 }.
                byte ch;
                byte value;
                int low;
                int index = 0;
                int length = buffer.Length;
                int count = 0;
                //更新処理
                while (index < length)
                {
                    // The cast keeps only the low byte of the char, so the table index always
                    // stays within 0-255.
                    ch = (byte)buffer[index];
                    value = (byte)hexTable[ch];

                    if (value == 255)
                    {
                        switch (ch)
                        {
                            //空白文字は読み飛ばす
                            case (byte)'\t':
                            case (byte)'\r':
                            case (byte)'\n':
                            case (byte)' ':
                                index++;
                                break;
                            // Any other non-hex character ends decoding and returns the bytes so
                            // far, with unfilled slots left zero.
                            default:
                                //配列の返却
                                return result;
                        }
                    }
                    else
                    {
                        value <<= 4;
                        // The second digit must follow at once; a non-hex character there returns
                        // null, and a lone digit at the end of the text indexes past the buffer
                        // and throws.
                        ch = (byte)buffer[++index];
                        low = hexTable[ch];
                        if (low == 255)
                        {
                            return null;
                        }

                        value = (byte)(value + (byte)low);
                        result[count++] = value;
                        index++;
                    }
                }
                //配列の返却
                return result;
            }

            /// <summary>
            /// 16進文字列をメモリストリームに変換します。
            /// </summary>
            /// <param name="buffer">文字列</param>
            /// <returns>ストリーム</returns>
            public static System.IO.MemoryStream DecodeHexToStream(string buffer)
            {
                //初期化処理 初期化処理が行われていなかったら行う
                if (!initialized)
                {
                    InitializeTable();
                    initialized = true;
                }

                //System.IO.MemoryStreamクラス
                System.IO.MemoryStream memstream = new System.IO.MemoryStream();
                // Same parsing as DecodeHex, but each byte is written to a MemoryStream, so
                // whitespace leaves no zero bytes behind.
                byte ch;
                byte value;
                int low;

                //カウント用の変数宣言 文字の長さ
                int index = 0;
                int length = buffer.Length;

                //更新処理
                while (index < length)
                {
                    ch = (byte)buffer[index];
                    value = (byte)hexTable[ch];

                    if (value == 255)
                    {
                        switch (ch)
                        {
                            //空白文字は読み飛ばす
                            case (byte)'\t':
                            case (byte)'\r':
                            case (byte)'\n':
                            case (byte)' ':
                                index++;
                                break;
                            default:
                                //不正な文字で処理を終了
                                memstream.Seek(0, System.IO.SeekOrigin.Begin);
                                return memstream;
                        }
                    }
                    else
                    {
                        value <<= 4;
                        ch = (byte)buffer[++index];
                        low = hexTable[ch];
                        if (low == 255)
                        {
                            // A bad second digit returns null and drops the bytes decoded so far.
                            return null;
                        }

                        value = (byte)(value + (byte)low);
                        memstream.WriteByte(value);
                        index++;
                    }
                }
                memstream.Seek(0, System.IO.SeekOrigin.Begin);
                return memstream;
            }
            /// <summary>
            /// Writes bytes as two hex digits each, the form the Decode methods read back. A
            /// count of -1 takes the stream to its end.
            /// </summary>
            public static char[] EncodeToChars(System.IO.Stream stream, long count)
            {
                // count is tested before each read, so 0 reads nothing, and the loop also stops at
                // end of stream; each byte becomes two uppercase digits, 10 giving "0A".
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                int b;
                while (count-- != 0 && (b = stream.ReadByte()) != -1)
                    sb.Append(b.ToString("X2"));
                return sb.ToString().ToCharArray();
            }
            public static char[] EncodeToChars(byte[] data)
            {
                // Passing -1 encodes the whole array.
                return EncodeToChars(new System.IO.MemoryStream(data), -1L);
            }
            /// <summary>The first count characters of a text (-1: all of it) as hex, one byte a character as the reader widens them.</summary>
            public static char[] EncodeAsciiToHex(string text, int count)
            {
                // A negative count takes the whole text; otherwise Substring throws when count
                // exceeds the text's length. "AB" with -1 gives "4142".
                byte[] data = System.Text.Encoding.GetEncoding(28591).GetBytes(count < 0 ? text : text.Substring(0, count));
                return EncodeToChars(data);
            }
        }
    }
}
