#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Collections;
using System.IO;
using DataDynamics.ActiveReports.Design;
using DataDynamics.ActiveReports.DataSources;

#endregion

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// SubReport control
	/// </summary>
	[DefaultSize(3.0f, 1.0f)]
	[DefaultProperty("ReportName")]
    public sealed class SubReport : ARControl, IPersistControl, IControlLayout
	{
        #region Constructs

        /// <summary>
        /// Constructor
        /// </summary>
        public SubReport()
        {
            disposed = false;
            AllowGrow = true;
            mCanShrink = true;
            mReportName = null;
            mReport = null;
            mCloseBorder = false;
            mPropertyDic = new Hashtable();

            // Matches the DefaultSize attribute on the class, 3.0 by 1.0.
            controlSize = SizeF.Empty;
            controlSize.Width = 3.0f;
            controlSize.Height = 1.0f;
        }

        #endregion //Construct

        #region Dispose

        private bool disposed = false;

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">true: safe to free other objects</param>
        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless, and the base class is released only
            // once.
            if (!disposed)
            {
                if (disposing)
                {
                    if (mReport != null &&
                        mReport is IDisposable &&
                        mReport != null)
                    {
                        (mReport as IDisposable).Dispose();
                        // Cleared so the disposed report cannot be reached again through the
                        // Report property.
                        mReport = null;
                    }
                }
                base.Dispose(disposing);
                disposed = true;
            }
        }

        #endregion Dispose

        /// <summary>
        /// Indicates that the SubReport control expands to fit its
        /// content.
        /// </summary>
		[DefaultValue(true)]
        [Category("Behavior")]
		public bool CanGrow 
        {
            get { return AllowGrow; }
            set 
            { 
                AllowGrow = value;
                // Marks the layout as changed so the new value is persisted; the same is done for
                // CanShrink and ReportName.
                MarkDirty(true);
            }
        }

        /// <summary>
        /// Indicates that the SubReport shrinks to conserve space when
        /// the report content is too short for the size of the control.
        /// </summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		public bool CanShrink 
        { 
            get { return mCanShrink; }
            set 
            { 
                mCanShrink = value;
                MarkDirty(true);
            }
        }

        /// <summary>
        /// The name of the report to use.
        /// </summary>
		[DefaultValue((string)null)]
		[Category("Data")]
		public string ReportName 
        {
            get { return mReportName; }
            set
            {
                mReportName = value;
                MarkDirty(true);
            }
        }
        
        /// <summary>
        /// Object representing the ActiveReport to use.
        /// </summary>
		[Category("Data")]
		[Browsable(false)]
        public ActiveReport Report 
		{ 
            get { return mReport; }
            set 
            { 
                // Setting the report consumes any XML node list that was stored before a report
                // existed, so data loaded first still reaches the child report. The pending value
                // is cleared once any non-null report is assigned.
                mReport = value;
                // set the data source if the load was before setting the report source
                if (PendingNodeList != null && mReport != null)
                {
                    // Only an XmlNodeList is handed on; any other pending object is dropped
                    // without being applied.
                    if (PendingNodeList is XmlNodeList)
                    {
                        // An existing data source is kept and is cast to XMLDataSource, so it must
                        // already be that type or the cast throws.
                        if (mReport.DataSource == null)
                        {
                            // create an instance of XMLDataSource
                            mReport.DataSource = new XMLDataSource();                                
                        }
                        ((XMLDataSource)mReport.DataSource).NodeList = PendingNodeList as XmlNodeList;
                    }
                    PendingNodeList = null;  // clear the stored datasource
                }
            }
		}

        /// <summary>
        /// Indicates wether the top border when printed should be closed.
        /// </summary>
        [Browsable(false)]
        public bool CloseBorder 
        {
            get { return mCloseBorder; }
            // Unlike the other settings, this flag does not mark the control dirty and is not
            // written to XML.
            set { mCloseBorder = value; }
        }

        bool IPersistControl.WriteXml(XmlElement controlNode)
        {
            ReportFormatHelper.AppendStringAttribute(controlNode, "Type", "AR.Subreport");
            WriteXmlNode(controlNode);

            ReportFormatHelper.AppendBoundsAttributes(controlNode, controlLocation, controlSize);

            // Only non-default flags are written, which keeps the saved XML short and matches the
            // defaults restored in ReadXml.
            if (!AllowGrow)
                ReportFormatHelper.AppendBoolAttribute(controlNode, "CanGrow", false);

            if (!mCanShrink)
                ReportFormatHelper.AppendBoolAttribute(controlNode, "CanShrink", false);

            if (mReportName != null)
                ReportFormatHelper.AppendStringAttribute(controlNode, "ReportName", mReportName);

            return true;
        }

        bool IPersistControl.ReadXml(XmlNode controlNode) 
        {
            // A failure in the shared base attributes stops the read before any SubReport settings
            // are touched.
            if (!ReadXmlNode(controlNode)) return false;

            // Each value is reset to its default before reading, because WriteXml omits attributes
            // that hold the default (CanGrow and CanShrink true, ReportName null). A missing
            // attribute therefore means the default.
            AllowGrow = true;
            XmlAttributeReader.ReadBoolAttribute(controlNode,"CanGrow", ref AllowGrow);    
        
            mCanShrink = true;
            XmlAttributeReader.ReadBoolAttribute(controlNode,"CanShrink", ref mCanShrink);

            mReportName = null;
            XmlAttributeReader.ReadStringAttribute(controlNode,"ReportName", ref mReportName);

            return true;
        }

        internal void UpdateBounds()
        {
            // Captures the current bounds so the printed height can be queried later through
            // GetBoundsHeight.
            this.mSizeRecord = GetBounds();
        }

        internal float GetBoundsHeight()
        {
            // Returns zero until UpdateBounds has been called at least once, since the record
            // starts out empty.
            return mSizeRecord.Height;
        }

        void IControlLayout.QuickSave(BinaryWriter binWriter)
        {
            WriteState(binWriter);
        }

        void IControlLayout.QuickLoad(BinaryReader binReader)
        {
            ReadState(binReader);
        }
        
        /// <summary>
        /// Object store the subreport infomation.
        /// </summary>
        internal object PendingNodeList;
        /// <summary>
        /// Indicates the property if expands to fit its content or not
        /// </summary>
        internal bool AllowGrow;

        private bool mCanShrink;
        private string mReportName;
        private ActiveReport mReport;
        private bool mCloseBorder;
        private Hashtable mPropertyDic;
        private RectangleF mSizeRecord;
        private static int ControlItem = 0;
    }
}
