// Stand-in for the web forms designer's base class, System.Web.UI.Design.ControlDesigner of the
// .NET Framework's System.Design: Mono's System.Design holds the class, but every member of it,
// the constructor too, throws NotImplementedException. This one keeps what the IDE's web page
// designer shows for the control (the members the web viewer's designer calls); it is compiled
// into that designer's assembly, which sees Mono's System.Design only under an alias.
extern alias SystemDesign;

using System.ComponentModel.Design;

namespace System.Web.UI.Design
{
	public class ControlDesigner : SystemDesign::System.ComponentModel.Design.ComponentDesigner
	{
		/// <summary>The HTML the page designer shows for the control, as UpdateDesignTimeHtml last made it.</summary>
		public string DesignTimeHtml { get; private set; }

		public bool IsDirty { get; set; }

		public virtual bool AllowResize
		{
			get { return false; }
		}

		public virtual void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
		}

		public virtual string GetDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml(null);
		}

		protected virtual string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml(e.Message);
		}

		/// <summary>A grey box naming the control's type and site, with the instruction under it.</summary>
		protected string CreatePlaceHolderDesignTimeHtml(string instruction)
		{
			return string.Format("<table style=\"border:1px solid buttonshadow;background-color:buttonface;font:messagebox\"><tr><td><b>{0}</b> - {1}</td></tr><tr><td>{2}</td></tr></table>",
				Component.GetType().Name, Component.Site.Name, instruction);
		}

		public virtual void UpdateDesignTimeHtml()
		{
			DesignTimeHtml = GetDesignTimeHtml();
		}

		/// <summary>The control's size changed: the page designer draws it anew.</summary>
		protected void RaiseResizeEvent()
		{
			UpdateDesignTimeHtml();
		}
	}
}
