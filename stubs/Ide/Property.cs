// IDE stand-in: one named property of a project or project item (EnvDTE.Property).
namespace Ide
{
	public partial class Property : IdeObject<EnvDTE.Property>
	{
		public string Name { get; }
		public object Value { get; set; }

		internal Property(string name, object value)
		{
			Name = name;
			Value = value;
		}
	}
}
