/*
 * Design-time collection editor for toolbar tools that offers five item types in its add list and
 * builds each new item through the base editor.
 */
namespace DataDynamics.ActiveReports.Toolbar.Internal
{
	public class ToolsTypeEditor : System.ComponentModel.Design.CollectionEditor
	{
		private System.Type[] itemTypes = new System.Type[] {
				typeof( Button ),
				typeof( CheckButton ) ,
				typeof ( Separator ),
				typeof ( PlaceHolder ),
				typeof ( ab )
				};
		public ToolsTypeEditor( System.Type theType ) : base (  theType )
		{
		}
		protected override System.Type[] CreateNewItemTypes()
		{
			return itemTypes;
		}	
		protected override object CreateInstance( System.Type itemType )
		{
			object o = base.CreateInstance ( itemType );
			return o;
		}
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Without a context or its instance, the base editor's default edit style is returned
			// instead of modal.
			if( null != context && null != context.Instance )
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			return base.GetEditStyle (context);
		}
	}
}
