/*
 * Compiles one VB source string in memory with Roslyn and returns the result as CodeDom
 * CompilerResults. References come from the core library, the VB runtime and the parameters'
 * referenced assemblies. Error diagnostics become CompilerErrors, and the assembly is loaded from
 * the emitted bytes only when emission succeeds.
 */
namespace ReportScripting
{
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using Microsoft.CodeAnalysis;
	using Microsoft.CodeAnalysis.VisualBasic;

	/// <summary>
	/// Compiles VB.NET report scripts in memory with the Roslyn compiler package, in place of the
	/// CodeDom VB provider, whose command-line compiler Mono does not ship. Takes and gives the
	/// CodeDom types EventScriptHost uses for C#.
	/// </summary>
	internal static class VisualBasicCompiler
	{
		public static CompilerResults Compile(CompilerParameters parameters, string code)
		{
			string frameworkDir = Path.GetDirectoryName(typeof(object).Assembly.Location);
			List<MetadataReference> references = new List<MetadataReference>();
			List<string> files = new List<string>();
			files.Add(typeof(object).Assembly.Location);
			files.Add(typeof(Microsoft.VisualBasic.Constants).Assembly.Location);
			// A reference that is not an existing file path is looked up by name in the core
			// library's directory, e.g. "System.Data.dll".
			foreach (string reference in parameters.ReferencedAssemblies)
				files.Add(File.Exists(reference) ? reference : Path.Combine(frameworkDir, reference));
			HashSet<string> added = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
			foreach (string file in files)
			{
				// Files that do not exist are skipped without an error, and the case-insensitive
				// set drops duplicates such as a second listing of the core library.
				if (File.Exists(file) && added.Add(file))
					references.Add(MetadataReference.CreateFromFile(file));
			}
			VisualBasicCompilation compilation = VisualBasicCompilation.Create(
				"ReportScript" + System.Guid.NewGuid().ToString("N"),
				new SyntaxTree[] { VisualBasicSyntaxTree.ParseText(code) },
				references,
				new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
			CompilerResults results = new CompilerResults(new TempFileCollection());
			using (MemoryStream image = new MemoryStream())
			{
				Microsoft.CodeAnalysis.Emit.EmitResult emitted = compilation.Emit(image);
				foreach (Diagnostic diagnostic in emitted.Diagnostics)
				{
					// Warnings and informational diagnostics are dropped, so Errors holds only
					// errors.
					if (diagnostic.Severity != DiagnosticSeverity.Error)
						continue;
					FileLinePositionSpan span = diagnostic.Location.GetLineSpan();
					// Roslyn positions are zero-based; adding one gives CodeDom's one-based line
					// and column.
					results.Errors.Add(new CompilerError(span.Path, span.StartLinePosition.Line + 1, span.StartLinePosition.Character + 1, diagnostic.Id, diagnostic.GetMessage()));
				}
				// On failure CompiledAssembly is left unset.
				if (emitted.Success)
					results.CompiledAssembly = Assembly.Load(image.ToArray());
			}
			return results;
		}
	}
}
