/*
 * Holds one line segment, with its dash style, thickness, colour and start and end points, and
 * stores it in a fixed binary layout. WriteTo and ReadFrom must keep the same field order, because
 * nothing in the stream marks where one value ends and the next begins.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DataDynamics.ActiveReports 
{
	public class BorderLine 
	{
		private System.Drawing.Drawing2D.DashStyle m_aDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
		private System.Drawing.PointF m_aPtStart = System.Drawing.PointF.Empty;
		private System.Drawing.PointF m_aPtEnd = System.Drawing.PointF.Empty;
		private float m_dThickness = 1.0f;
		private System.Drawing.Color m_aColor = System.Drawing.Color.Black;

		/// <summary>
		/// Starts as a solid black line of thickness 1, with both points at PointF.Empty.
		/// </summary>
		public BorderLine() 
		{
		}

		public BorderLine(System.Drawing.Drawing2D.DashStyle style, float thickness, System.Drawing.Color color,  	
			System.Drawing.PointF ptStart, System.Drawing.PointF ptEnd) 
		{
			m_aPtStart = ptStart;
			m_aPtEnd = ptEnd;
			m_dThickness = thickness;
			m_aColor = color;
			m_aDashStyle = style;
		}

		public System.Drawing.PointF StartPoint 
		{
			get 
			{
				return m_aPtStart;
			}
			set 
			{
				m_aPtStart = value;
			}
		}

		public System.Drawing.PointF EndPoint 
		{
			get 
			{
				return m_aPtEnd;
			}
			set 
			{
				m_aPtEnd = value;
			}
		}

		[DefaultValue(1)]
		public float Thickness 
		{
			get 
			{
				return m_dThickness;
			}
			set 
			{
				m_dThickness = value;
			}
		}

		[DefaultValue(typeof(Color),"Black")]
		public System.Drawing.Color Color 
		{
			get 
			{
				return m_aColor;
			}
			set 
			{
				m_aColor = value;
			}
		}

		public System.Drawing.Drawing2D.DashStyle Style 
		{
			get 
			{
				return m_aDashStyle;
			}
			set 
			{
				m_aDashStyle = value;
			}
		}		

		/// <summary>
		/// The colour is not part of this text.
		/// </summary>
		public override string ToString() 
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.AppendFormat("Thickness {0} Style {1} Start Point {2} End Point {3}",this.m_dThickness ,this.m_aDashStyle,this.m_aPtStart,this.m_aPtEnd);
			return str.ToString();
		}

		/// <summary>
		/// Reads 28 bytes: an Int32 dash style, four Singles for start X, start Y, end X and end Y,
		/// a Single for thickness, and an Int32 ARGB colour.
		/// </summary>
		internal void ReadFrom(System.IO.BinaryReader reader, short fileVersion)
		{
			m_aDashStyle = (System.Drawing.Drawing2D.DashStyle) reader.ReadInt32();
			m_aPtStart.X = reader.ReadSingle();
			m_aPtStart.Y = reader.ReadSingle();
			m_aPtEnd.X = reader.ReadSingle();
			m_aPtEnd.Y = reader.ReadSingle();
			m_dThickness = reader.ReadSingle();
			// Color.FromArgb returns an unnamed colour, so a line read back compares unequal to a
			// named colour such as Color.Black even when the ARGB value is the same.
			int c = reader.ReadInt32();
			m_aColor = Color.FromArgb(c);
		}


		internal void WriteTo(System.IO.BinaryWriter write, short fileVersion)
		{
			write.Write((System.Int32)m_aDashStyle);
			write.Write((System.Single)(m_aPtStart.X));
			write.Write((System.Single)(m_aPtStart.Y));
			write.Write((System.Single)(m_aPtEnd.X));
			write.Write((System.Single)(m_aPtEnd.Y));
			write.Write((System.Single)(m_dThickness));
			// ToArgb packs alpha with the RGB channels, so transparency survives the round trip.
			write.Write((System.Int32)(m_aColor.ToArgb()));
		}		
	}
}
