/*
 * Stores the connection string, SQL text and command timeout of an OLE DB source, and writes them
 * to or reads them from an OleDbDataSource element of a report layout XML document. SaveToXml and
 * LoadFromXml must agree on the attribute names Connect, ConnectE, SQL and CommandTimeout.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DataDynamics.ActiveReports.DataSources
{
	/// <summary>
	/// Data source with data provided by a <see cref="System.Data.OleDb.OleDbCommand"/>.
	/// </summary>
	public class OleDBDataSource : IDataSourceInfo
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
        /// The name this source reports through the interface is its SQL text, so it is null until
        /// SQL is set.
        /// </summary>
        string IDataSourceInfo.Name
        {
            get { return this.sql; }
        }

        internal void SaveToXml(XmlDocument layoutDoc, XmlElement node)
		{
            XmlElement d = layoutDoc.CreateElement("OleDbDataSource");
            node.AppendChild(d);

            string connectE = null;
            // If Encrypt throws, the exception is swallowed and connectE stays null; like a null
            // result, this falls back to writing the plain connection string under Connect.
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
            // The timeout is written only when it is not 30: a value of 60 gives
            // CommandTimeout="60", while 30 writes nothing and a new instance keeps its default on
            // load.
            if (this.CommandTimeout != 30)
            {
                a = layoutDoc.CreateAttribute("CommandTimeout");
                a.Value = this.CommandTimeout.ToString();
                d.Attributes.Append(a);
            }
        }

        internal void LoadFromXml(XmlNode node)
		{
			// A plain Connect attribute wins over ConnectE, which is decrypted only when Connect
			// is absent; a failing Decrypt is not caught here.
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
                SQL = a.Value;
            }
            // A missing attribute leaves the current value unchanged, and int.Parse throws if the
            // stored timeout is not an integer.
            a = node.Attributes["CommandTimeout"];
            if (a != null)
            {
                this.CommandTimeout = int.Parse(a.Value);
            }
        }
	}
}
