using System;
using System.Collections;
using System.IO;
namespace Rallador.SourceCode
{
/// <summary>
/// loads language definitions from all definition files at startup
/// </summary>
internal class LanguageRegistry
{	private ArrayList languages=null;
	public LanguageRegistry()
	{	
		languages = new ArrayList();

                // Searches only the working folder, not subfolders, with a fresh parser for each
                // file.
                string[] files = System.IO.Directory.GetFiles(".", "*.syn");

				SynParser parser;
				foreach(string file in files)
				{
					parser = new SynParser();
					languages.Add(parser.Parse(file));
				}
	}


/// <summary>
/// get a syntax lexer class for a file depending on the extention (cs for c# etc)
/// </summary>
/// <param name="path"></param>
	public SyntaxLanguage FindLanguage(string path)
	{	string type = Path.GetExtension(path);

		// Path.GetExtension keeps the leading dot, so stored extensions need it. The first
		// matching language wins.
		foreach (SyntaxLanguage v in languages)
		{	foreach (FileType v2 in v.FileTypes)
			{	if (type.ToLower()==v2.Extension.ToLower())
				{	return v;
				}
			}
		}
		return null;
	}

	public ArrayList GetLanguages()
	{
		return languages;
	}
}
}
