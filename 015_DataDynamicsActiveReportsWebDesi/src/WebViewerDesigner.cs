/*
 * Designer for the WebViewer control on a web form. Initialize checks the component type and gives
 * an empty width or height a default size. It then asks WebConfigEditor to prepare the containing
 * project's web.config. GetDesignTimeHtml renders a div sized and styled like the control, holding
 * a table with the control's type and site name and a localized hint chosen by viewer type; any
 * exception yields an error placeholder instead. Each component change marks the designer dirty
 * and renders the HTML again.
 */
using System;
using System.ComponentModel.Design;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using DataDynamics.ActiveReports.Web.Design;
using EnvDTE;

namespace DataDynamics.ActiveReports.Web.Design
{
	public class WebViewerDesigner : System.Web.UI.Design.ControlDesigner
	{
		WebViewer _webViewer;
		#region Methods
		public WebViewerDesigner()
		{
		}

		public override void OnComponentChanged( object sender, ComponentChangedEventArgs ce )
		{
			// The designer is marked dirty and the design-time HTML rebuilt before the base
			// handler runs.
			this.IsDirty = true;
			this.UpdateDesignTimeHtml();
			base.OnComponentChanged( sender, ce );
		}

		/// <summary>
		/// This is essentially the HTML that will be rendered on the web form designer.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			try
			{
				StringBuilder sb = new StringBuilder();

				sb
					.Append( "<div name=\"" )
					.Append( _webViewer.ID.ToString() )
					.Append( "\" " );

				sb
					.Append( "id=\"" )
					.Append( _webViewer.ClientID.ToString() )
					.Append( "\" " );

				sb.Append( "style=\"" );

				sb
					.Append( "width: " )
					.Append( _webViewer.Width.ToString() )
					.Append( "; " );

				sb
					.Append( "height: " )
					.Append( _webViewer.Height.ToString() )
					.Append( "; " );

				// Every entry of the control's Style collection is copied into the inline style
				// after width and height, so a width or height key there appears later in the same
				// attribute.
				foreach ( string key in _webViewer.Style.Keys )
				{
					string value = _webViewer.Style[key];
					sb.Append( key + ": " + value + "; " );
				}

				sb.Append( "\">" );

				StringBuilder sb2 = new StringBuilder();
				sb2.Append( WebDesignStrings.GetString( WebDesignStrings.SpecifyReportKey ) );

				// Any viewer type other than AcrobatReader and ActiveXViewer gets the HTML viewer
				// hint.
				switch ( _webViewer.ViewerType )
				{
					case ViewerType.AcrobatReader:
						sb2.Append( "<br>" ).Append( WebDesignStrings.GetString( WebDesignStrings.HintAcrobatViewerKey ) );
						break;
					case ViewerType.ActiveXViewer:
						sb2.Append( "<br>" ).Append( WebDesignStrings.GetString( WebDesignStrings.HintActiveXViewerKey ) );
						break;
					default:
						sb2.Append( "<br>" ).Append( WebDesignStrings.GetString( WebDesignStrings.HintHtmlViewerKey ) );
						break;
				}

				// The table fills the div: the first row shows the control's type name and site
				// name in bold and plain text, the second shows the hint text built above.
				sb.AppendFormat( "<table cellpadding=4 cellspacing=0 style=\"height:100%;width:100%;font:messagebox;color:buttontext;background-color:buttonface;\">\r\n<tr><td><span style=\"font-weight:bold\">{0}</span> - {1}</td></tr>\r\n<tr style=\"height: 100%;\"><td style=\"vertical-align: top;\">{2}</td></tr>\r\n</table>", _webViewer.GetType().Name, _webViewer.Site.Name, sb2.ToString() );

				sb.Append( "</div>" );

				return sb.ToString();
			}
			catch ( Exception ex )
			{
				// They can get a better error message via Intellisense... We really don't want
				// to cause the Designer to die here.
				return GetErrorDesignTimeHtml( ex );
			}
		}

		protected override string GetErrorDesignTimeHtml( Exception exception )
		{
			// The exception text is wrapped in bold inside the base class's placeholder markup.
			return base.CreatePlaceHolderDesignTimeHtml( "<b>" + exception.ToString() + "</b>" );
		}
		#endregion

		#region Properties
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Initialize
		/// <summary>
		/// Overrides initialization of control designer.
		/// </summary>
		public override void Initialize( System.ComponentModel.IComponent component )
		{
			//
			// Input verification...
			//
			base.Initialize( component );
			// The base class is initialized first; any other component type is rejected with a
			// localized message.
			if ( !( component is WebViewer ) )
			{
				throw new ArgumentException( WebDesignStrings.GetString( WebDesignStrings.InvalidControlKey ), "component" );
			}
			this._webViewer = ( WebViewer ) component;

			// A width of 345 and a height of 46, in pixels, are applied only when unset, so sizes
			// already given in markup are kept.
			if ( _webViewer.Width.IsEmpty )
				_webViewer.Width = new Unit( 345 );

			if ( _webViewer.Height.IsEmpty )
				_webViewer.Height = new Unit( 46 );

			// Without a project item from the site's services, web.config is not touched.
			ProjectItem projectItem = _webViewer.Site.GetService( typeof( ProjectItem ) ) as ProjectItem;
			if ( projectItem != null )
			{
				WebConfigEditor.EnsureWebConfig( projectItem.ContainingProject );
			}
			// Raised after the size defaults so that the design surface picks up the new size.
			this.RaiseResizeEvent();
		}
		#endregion

		#region PropertyFilters
		/// <summary>
		/// Filters/Extends properties used by a designer.
		/// </summary>
		protected override void PreFilterProperties(
			System.Collections.IDictionary properties
			)
		{
			base.PreFilterProperties( properties );
		}
		#endregion
	}
}
