// IDE stand-in (for the web design-time part, which lists a project's report classes): a code
// file's code model (EnvDTE.FileCodeModel), read from the source text as the IDE's parser would:
// its namespaces, and in each the classes with the base class each names (C# "class A : B", VB
// "Class A ... Inherits B"). IsDerivedFrom resolves a base name through the file's namespace and
// using/Imports lines to a class of the loaded assemblies and follows its base classes. Like a COM
// code element, each element casts to CodeElement and to its own kind's interfaces.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;

namespace Ide
{
	public partial class ProjectItem
	{
		/// <summary>The code model of a .cs or .vb file, null for any other item.</summary>
		public FileCodeModel FileCodeModel
		{
			get { return Path.EndsWith(".cs") || Path.EndsWith(".vb") ? new FileCodeModel(File.ReadAllText(Path)) : null; }
		}
	}

	public class FileCodeModel : IdeObject<EnvDTE.FileCodeModel>
	{
		public CodeElements CodeElements { get; }

		internal FileCodeModel(string code)
		{
			code = Regex.Replace(code, @"//.*|/\*[\s\S]*?\*/|^\s*'.*", "", RegexOptions.Multiline);
			string[] usings = Regex.Matches(code, @"^\s*(?:using|Imports)\s+([\w.]+)\s*;?\s*$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
			List<CodeElement> top = new List<CodeElement>();
			CodeElement space = null;
			foreach (Match m in Regex.Matches(code, @"\b[Nn]amespace\s+([\w.]+)|\b(?:class|Class)\s+(\w+)(?:\s*:\s*([\w.]+)|\s+Inherits\s+([\w.]+))?"))
			{
				if (m.Groups[1].Success)
					top.Add(space = new CodeElement(EnvDTE.vsCMElement.vsCMElementNamespace, m.Groups[1].Value, null, usings));
				else
					(space?.Members.List ?? top).Add(new CodeElement(EnvDTE.vsCMElement.vsCMElementClass, (space != null ? space.FullName + "." : "") + m.Groups[2].Value,
						m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Success ? m.Groups[4].Value : null, new[] { space?.FullName }.Concat(usings).ToArray()));
			}
			CodeElements = new CodeElements(top);
		}
	}

	public class CodeElements : IdeObject<EnvDTE.CodeElements>
	{
		internal readonly List<CodeElement> List;

		internal CodeElements(List<CodeElement> list) { List = list; }

		public int Count { get { return List.Count; } }

		/// <summary>By 1-based position.</summary>
		public CodeElement Item(object index) { return List[(int)index - 1]; }

		public System.Collections.IEnumerator GetEnumerator() { return List.Select(e => e.Com).GetEnumerator(); }
	}

	/// <summary>A namespace (its classes are its Members and Children) or a class (no children here).</summary>
	public class CodeElement
	{
		public readonly EnvDTE.CodeElement Com;
		public EnvDTE.vsCMElement Kind { get; }
		public string FullName { get; }
		public string Name { get { return FullName.Substring(FullName.LastIndexOf('.') + 1); } }
		public CodeElements Members { get; } = new CodeElements(new List<CodeElement>());
		public CodeElements Children { get { return Members; } }
		private readonly string baseName;
		private readonly string[] spaces;

		internal CodeElement(EnvDTE.vsCMElement kind, string fullName, string baseName, string[] spaces)
		{
			Kind = kind;
			FullName = fullName;
			this.baseName = baseName;
			this.spaces = spaces;
			Type[] faces = kind == EnvDTE.vsCMElement.vsCMElementNamespace ? new[] { typeof(EnvDTE.CodeNamespace) } : new[] { typeof(EnvDTE.CodeClass), typeof(EnvDTE.CodeType) };
			Com = (EnvDTE.CodeElement)new CodeView(this, faces).GetTransparentProxy();
		}

		public bool get_IsDerivedFrom(string FullName)
		{
			if (baseName == null)
				return false;
			foreach (string name in new[] { baseName }.Concat(spaces.Where(s => s != null).Select(s => s + "." + baseName)))
				for (Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null); type != null; type = type.BaseType)
					if (type.FullName == FullName)
						return true;
			return false;
		}
	}

	/// <summary>A code element seen through CodeElement, which also casts to its kind's interfaces.</summary>
	internal class CodeView : Automation, IRemotingTypeInfo
	{
		private readonly Type[] faces;

		internal CodeView(object target, Type[] faces) : base(typeof(EnvDTE.CodeElement), target)
		{
			this.faces = faces;
		}

		public new bool CanCastTo(Type type, object o)
		{
			return type == typeof(EnvDTE.CodeElement) || faces.Contains(type);
		}
	}

	/// <summary>The IDE designer's type resolution (ITypeResolutionService): types of the loaded assemblies and those they reference, through the designer host.</summary>
	public class TypeResolutionService : ITypeResolutionService
	{
		private readonly DesignerHost host;

		public TypeResolutionService(DesignerHost host) { this.host = host; }

		public Assembly GetAssembly(AssemblyName name) { return Assembly.Load(name); }
		public Assembly GetAssembly(AssemblyName name, bool throwOnError) { return Assembly.Load(name); }
		public string GetPathOfAssembly(AssemblyName name) { return Assembly.Load(name).Location; }
		public Type GetType(string name) { return host.GetType(name); }
		public Type GetType(string name, bool throwOnError) { return host.GetType(name) ?? (throwOnError ? throw new TypeLoadException(name) : (Type)null); }
		public Type GetType(string name, bool throwOnError, bool ignoreCase) { return GetType(name, throwOnError); }
		public void ReferenceAssembly(AssemblyName name) { }
	}
}
