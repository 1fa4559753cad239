/*
 * Wraps each property that the base expandable converter reports in a ComponentPropertyDescriptor
 * bound to an owner object, or returns them unchanged when no owner is found. The owner is the
 * context's instance unless that instance is an IGraphItem; then it is the graph of the root item,
 * reached through Parent, if that root is a SharpGraphPropertyHolder.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Drawing.Text;

namespace DataDynamics.ActiveReports.Chart 
{
	#region TxExpandableObjectConverter
	[Browsable(false)]
	public class TxExpandableObjectConverter : ExpandableObjectConverter 
	{
		public override PropertyDescriptorCollection GetProperties( ITypeDescriptorContext context, object value, Attribute[] attributes )
		{
			object owner = (context.Instance is IGraphItem) ? null : context.Instance;
			if( owner == null )
			{
				IGraphItem gi = ( IGraphItem ) context.Instance;
				// The loop body is empty on purpose: it stops at the topmost item, whose Parent is
				// null.
				for( ; gi.Parent != null; gi = gi.Parent ){}
				if( gi is SharpGraphPropertyHolder )
					owner = ( ( SharpGraphPropertyHolder ) gi ).graph;
			}
		
			PropertyDescriptorCollection props = base.GetProperties( context, value, attributes );
			if( owner != null )
			{
				ArrayList newProps = new ArrayList( props.Count );
				foreach( PropertyDescriptor pd in props )
					newProps.Add( new ComponentPropertyDescriptor( pd, owner ) );
				return new PropertyDescriptorCollection( ( PropertyDescriptor[] ) 
					newProps.ToArray( typeof( PropertyDescriptor ) ) );
			}
			
			return props;
		}
	}
	#endregion
}
