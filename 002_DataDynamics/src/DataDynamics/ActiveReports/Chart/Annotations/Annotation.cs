/*
 * Abstract base for chart annotations; subclasses report their kind through AnnotationClass.
 */
namespace DataDynamics.ActiveReports.Chart.Annotations
{
	public abstract class Annotation:MouseEnabledComponent
	{
		protected Annotation()
		{
		}

		public abstract string AnnotationClass
		{
			get;
		}
	}
}
