/*
 * Plain data types with no methods: enums of values and bits, and structs that only hold fields
 * for other code to fill and read. Several enums give two names to one number: Value4106 and
 * Value4106b, CursorShape 11, 3 and 1, ModifierFlag 32 and 512, and Marker 2. Converting such a
 * number back to a name returns only one of the pair, and .NET does not define which. No enum here
 * carries a Flags attribute, so a combined bit value prints as a plain number. Structs without a
 * StructLayout attribute still lay out sequentially, as C# structs do by default. Only Color4
 * fixes its packing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Native
{
	/// <summary>
	/// Handle, Left and Top are pointer-sized and sit among 32-bit ints, so the struct's size
	/// differs between 32-bit and 64-bit processes.
	/// </summary>
	internal struct WindowInfo
	{
		internal IntPtr Handle;
		internal int Flags;
		internal IntPtr Left;
		internal IntPtr Top;
		internal int Width;
		internal int Height;
		internal int Extra;
	}

	/// <summary>
	/// Bold 2, Italic 1 and Underline 4 are distinct bits, so they combine with | into values from
	/// 0 to 7; Bold | Italic gives 3.
	/// </summary>
	internal enum WindowStyle : int
	{
		Bold = 2,
		Italic = 1,
		Underline = 4,
	}

	/// <summary>
	/// Every code is negative and none is zero, so default(ScrollCode) matches no named member.
	/// </summary>
	internal enum ScrollCode : int
	{
		PageTop = -20,
		LineDown = -6,
		LineUp = -8,
		PageDown = -12,
		ThumbTrack = -16,
		EndScroll = -21,
		Top2 = -4,
	}

	/// <summary>
	/// Each name repeats its number. Value4106b, Value4107b and Value97b equal Value4106, Value4107
	/// and Value97, so each of those pairs compares equal.
	/// </summary>
	internal enum Value : int
	{
		Value60 = 60,
		Value4096 = 4096,
		Value8194 = 8194,
		Value4108 = 4108,
		Value72 = 72,
		Value1 = 1,
		Value5 = 5,
		Value8198 = 8198,
		Value4100 = 4100,
		Value4122 = 4122,
		Value89 = 89,
		Value115 = 115,
		Value38 = 38,
		Value4132 = 4132,
		Value35 = 35,
		Value50 = 50,
		Value4130 = 4130,
		Value8208 = 8208,
		Value8206 = 8206,
		Value74 = 74,
		Value8204 = 8204,
		Value8202 = 8202,
		Value8196 = 8196,
		Value8192 = 8192,
		Value4104 = 4104,
		Value18 = 18,
		Value66 = 66,
		Value4110 = 4110,
		Value45 = 45,
		Value31 = 31,
		Value25 = 25,
		Value4106 = 4106,
		Value22 = 22,
		Value68 = 68,
		Value10 = 10,
		Value4102 = 4102,
		Value83 = 83,
		Value79 = 79,
		Value4098 = 4098,
		Value27 = 27,
		Value4114 = 4114,
		Value106 = 106,
		Value4106b = 4106,
		Value43 = 43,
		Value3 = 3,
		Value4126 = 4126,
		Value8200 = 8200,
		Value100 = 100,
		Value102 = 102,
		Value98 = 98,
		Value54 = 54,
		Value4124 = 4124,
		Value112 = 112,
		Value94 = 94,
		Value4128 = 4128,
		Value41 = 41,
		Value84 = 84,
		Value80 = 80,
		Value70 = 70,
		Value16 = 16,
		Value114 = 114,
		Value14 = 14,
		Value4116 = 4116,
		Value62 = 62,
		Value110 = 110,
		Value56 = 56,
		Value95 = 95,
		Value64 = 64,
		Value58 = 58,
		Value52 = 52,
		Value4118 = 4118,
		Value4120 = 4120,
		Value4158 = 4158,
		Value104 = 104,
		Value92 = 92,
		Value48 = 48,
		Value13 = 13,
		Value24 = 24,
		Value12 = 12,
		Value97 = 97,
		Value61 = 61,
		Value4097 = 4097,
		Value8195 = 8195,
		Value4109 = 4109,
		Value73 = 73,
		Value2 = 2,
		Value6 = 6,
		Value8199 = 8199,
		Value4101 = 4101,
		Value87 = 87,
		Value4123 = 4123,
		Value90 = 90,
		Value21 = 21,
		Value20 = 20,
		Value32 = 32,
		Value30 = 30,
		Value29 = 29,
		Value37 = 37,
		Value77 = 77,
		Value76 = 76,
		Value4133 = 4133,
		Value36 = 36,
		Value51 = 51,
		Value4131 = 4131,
		Value8209 = 8209,
		Value8207 = 8207,
		Value75 = 75,
		Value8205 = 8205,
		Value8203 = 8203,
		Value8197 = 8197,
		Value8193 = 8193,
		Value4105 = 4105,
		Value19 = 19,
		Value78 = 78,
		Value67 = 67,
		Value4111 = 4111,
		Value46 = 46,
		Value88 = 88,
		Value34 = 34,
		Value26 = 26,
		Value4107 = 4107,
		Value23 = 23,
		Value69 = 69,
		Value11 = 11,
		Value91 = 91,
		Value4103 = 4103,
		Value85 = 85,
		Value81 = 81,
		Value4099 = 4099,
		Value28 = 28,
		Value4115 = 4115,
		Value107 = 107,
		Value4107b = 4107,
		Value44 = 44,
		Value4 = 4,
		Value33 = 33,
		Value4127 = 4127,
		Value8201 = 8201,
		Value101 = 101,
		Value103 = 103,
		Value99 = 99,
		Value55 = 55,
		Value4125 = 4125,
		Value113 = 113,
		Value93 = 93,
		Value4129 = 4129,
		Value42 = 42,
		Value49 = 49,
		Value86 = 86,
		Value82 = 82,
		Value71 = 71,
		Value17 = 17,
		Value97b = 97,
		Value15 = 15,
		Value4117 = 4117,
		Value63 = 63,
		Value111 = 111,
		Value57 = 57,
		Value96 = 96,
		Value65 = 65,
		Value59 = 59,
		Value53 = 53,
		Value4119 = 4119,
		Value4121 = 4121,
		Value4159 = 4159,
		Value105 = 105,
		Value47 = 47,
	}

	/// <summary>
	/// Backed by short. Value11a and Value11b, Value3a and Value3b, and One and One2 are equal
	/// pairs, and Zero is the default.
	/// </summary>
	internal enum CursorShape : short
	{
		Value11a = 11,
		Zero = 0,
		Value11b = 11,
		Value3a = 3,
		Value6a = 6,
		One = 1,
		Value9 = 9,
		Value5a = 5,
		Value10 = 10,
		Value3b = 3,
		Two = 2,
		Value7 = 7,
		Value8 = 8,
		Value4 = 4,
		One2 = 1,
	}

	/// <summary>
	/// A byte-sized switch; default(Flag) is Off2, because Off2 is 0.
	/// </summary>
	internal enum Flag : byte
	{
		On = 1,
		Off2 = 0,
	}

	/// <summary>
	/// Single-bit masks from 1 to 16384, stored as uint. Flag32a and Flag32b are the same bit, as
	/// are Flag512a and Flag512b, and the bits 2048 and 4096 have no name.
	/// </summary>
	internal enum ModifierFlag : uint
	{
		Flag16384 = 16384u,
		Flag8192 = 8192u,
		Flag32a = 32u,
		Flag32b = 32u,
		Flag128 = 128u,
		Flag16 = 16u,
		Flag256a = 256u,
		Flag2 = 2u,
		Flag512a = 512u,
		Flag8 = 8u,
		Flag512b = 512u,
		Flag1024 = 1024u,
		Flag1 = 1u,
		Flag4 = 4u,
		Flag64 = 64u,
	}

	/// <summary>
	/// Bounds is a System.Drawing.Rectangle of four ints, so the struct holds a pointer-sized
	/// Handle2 followed by fifteen ints.
	/// </summary>
	internal struct WindowPlacement
	{
		internal IntPtr Handle2;
		internal int Flags2;
		internal Rectangle Bounds;
		internal int Field1;
		internal int Field2;
		internal int Field3;
		internal int Field4;
		internal int Field5;
		internal int Field6;
		internal int Field7;
		internal int Field8;
		internal int Field9;
		internal int Field10;
	}

	/// <summary>
	/// The IntPtr is aligned to its own size, so the struct takes 16 bytes in a 32-bit process and
	/// 24 in a 64-bit one.
	/// </summary>
	internal struct MessageHeader
	{
		internal uint Type;
		internal uint Size;
		internal IntPtr Owner;
		internal uint Id;
	}

	/// <summary>
	/// Pack = 1 with four byte fields gives exactly 4 bytes in the order Blue, Green, Red, Alpha.
	/// Read as a little-endian uint, Alpha is the top byte and Blue the bottom.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct Color4
	{
		internal byte Blue;
		internal byte Green;
		internal byte Red;
		internal byte Alpha;
	}

	/// <summary>
	/// Unsigned values from 32512 to 32651, each used only once.
	/// </summary>
	internal enum CursorId : uint
	{
		Arrow = 32650u,
		Normal2 = 32512u,
		IBeam = 32515u,
		NoDrop = 32649u,
		Help2 = 32651u,
		Wait = 32513u,
		Cross = 32641u,
		SizeAll = 32648u,
		SizeNESW = 32640u,
		SizeNS = 32646u,
		SizeNWSE = 32643u,
		SizeWE = 32645u,
		UpArrow = 32642u,
		HandPointer = 32644u,
		AppStarting = 32516u,
		No = 32514u,
	}

	/// <summary>
	/// Two ints only, so the struct is 8 bytes in any process.
	/// </summary>
	internal struct Size2
	{
		internal int Width2;
		internal int Height2;
	}

	/// <summary>
	/// Primary and Secondary are both 2, so a Marker value cannot tell them apart. Tertiary is 1,
	/// and default(Marker), which is 0, has no name.
	/// </summary>
	internal enum Marker : int
	{
		Primary = 2,
		Secondary = 2,
		Tertiary = 1,
	}
}
