/*
 * Stores the connection string, SQL text and command timeout of a SQL Server source, and saves
 * them to or loads them from a SqlDbDataSource element of a report layout XML document. Both
 * methods use the same attribute names, so a saved element reloads into the same property values.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DataDynamics.ActiveReports.DataSources
{
	/// <summary>
	/// Data source with data provided by a <see cref="System.Data.SqlClient.SqlCommand"/>.
	/// </summary>
	public class SqlDBDataSource : IDataSourceInfo
	{
		private string connectionString;
		/// <summary>
		/// The connect string for the data source.
		/// </summary>
		public string ConnectionString
		{
			get { return this.connectionString; }
			set { this.connectionString = value; }
		}
        private int commandTimeout = 30;
		/// <summary>
		/// The command timeout. Default is 30.
		/// </summary>
		[DefaultValue(30)]
		public int CommandTimeout
		{
			get { return this.commandTimeout; }
			set { this.commandTimeout = value; }
		}

        private string sql;
		/// <summary>
		/// The SQL for the data source.
		/// </summary>
		public string SQL
        {
            get { return this.sql; }
            set { this.sql = value; }
        }

        /// <summary>
        /// The interface name is taken from the SQL text and is null while no SQL has been
        /// assigned.
        /// </summary>
        string IDataSourceInfo.Name
        {
            get { return this.sql; }
        }

        internal void SaveToXml(XmlDocument layoutDoc, XmlElement node)
		{
            XmlElement d = layoutDoc.CreateElement("SqlDbDataSource");
            node.AppendChild(d);
            string connectE = null;
            // An exception from Encrypt is ignored, which leaves connectE null; the connection
            // string is then stored unencrypted in a Connect attribute instead of ConnectE.
            try
            {
                connectE = DataCursor.Encrypt(this.ConnectionString);
            }
            catch (Exception)
            {
            }
            XmlAttribute a; 
            if (connectE == null)
            {
                a = layoutDoc.CreateAttribute("Connect");
                a.Value = this.ConnectionString;
            }
            else
            {
                a = layoutDoc.CreateAttribute("ConnectE");
                a.Value = connectE;
            }
            d.Attributes.Append(a);
            a = layoutDoc.CreateAttribute("SQL");
            a.Value = SQL;
            d.Attributes.Append(a);
            // The attribute is omitted at the default of 30: a timeout of 45 saves
            // CommandTimeout="45", and loading an element without it keeps whatever value the
            // instance already holds.
            if (this.CommandTimeout != 30)
            {
                a = layoutDoc.CreateAttribute("CommandTimeout");
                a.Value = this.CommandTimeout.ToString();
                d.Attributes.Append(a);
            }
        }

        internal void LoadFromXml(XmlNode node)
		{
			// When both forms are present, Connect is used and ConnectE is ignored; errors from
			// Decrypt propagate to the caller.
			XmlAttribute a = node.Attributes["Connect"];
			if (a != null)
			{
				this.ConnectionString = a.Value;
			}
            else
            {
                a = node.Attributes["ConnectE"];
                if (a != null)
                {
                    this.ConnectionString = DataCursor.Decrypt(a.Value);
                }
            }
			a = node.Attributes["SQL"];
			if (a != null)
			{
                this.SQL = a.Value;
			}
			a = node.Attributes["CommandTimeout"];
			if (a != null)
			{
				// int.Parse throws on a non-integer attribute value.
				this.CommandTimeout = int.Parse(a.Value);
			}
		}
	}
}
