/*
 * Supplies a property-grid drop-down of report class names for a string property.
 * GetStandardValues asks the design host for the current project item and a type resolution
 * service. It then walks every item of the containing project and every code element in their code
 * models, keeping classes that the code model reports as derived from ActiveReport. The static
 * seenList is cleared at the start of each query and stops a class that is reached twice from
 * being listed twice. Values convert to text with ToString, and null becomes an empty string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

namespace DataDynamics.ActiveReports.Web.Design
{
	public class WebReportObjectConverter : StringConverter
	{
		/// <summary>
		/// Full names already collected in the current query; it is shared by all instances and is
		/// how getCodeElements drops repeats of the same class name.
		/// </summary>
		private static ArrayList seenList = new ArrayList();

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Any failure while walking the project is written to the console and null is returned, so
		/// the grid shows no list.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			string[] standardValues = null;
			try
			{
				standardValues = GetStandardValuesHelper( context );
				if ( standardValues != null )
				{
					return new StandardValuesCollection(standardValues);
				}
			}
			catch ( Exception ex )
			{
				System.Console.WriteLine(ex.ToString());
			}

			return null;
		}
		/// <summary>
		/// Collects the full names of the report classes found in the containing project.
		/// </summary>
		private string[] GetStandardValuesHelper( ITypeDescriptorContext context )
		{

			EnvDTE.ProjectItem projectItem = context.GetService( typeof( EnvDTE.ProjectItem ) ) as EnvDTE.ProjectItem;
			if ( projectItem == null )
			{
				return null;
			}

			ITypeResolutionService ts = context.GetService( typeof( ITypeResolutionService ) ) as ITypeResolutionService;
			if ( ts == null )
			{
				return null;
			}

			EnvDTE.Project containingProject = projectItem.ContainingProject;

			string reportType = typeof( ActiveReport ).FullName;

			seenList.Clear();

			// The type resolution service is only passed along; the recursion does not use it.
			ArrayList pList = CollectMatchingItems( ts, containingProject.ProjectItems, new ArrayList(), new DerivedTypeFilter( reportType ) );

			int count = pList.Count;
			if ( count > 0 )
			{
				// The collector only adds CodeElement objects, so each slot of names gets that
				// element's full name, in the order the walk found them.
				string[] names = new string[count];
				EnvDTE.CodeElement codeElement = null;
				for ( int i = 0; i < count; i++ )
				{
					codeElement = pList[i] as EnvDTE.CodeElement;
					if ( codeElement != null )
					{
						names[i] = codeElement.FullName;
					}
				}
				return names;
			}
			return null;
		}
		/// <summary>
		/// Recursively figures out all CodeClass children under a ProjectItem
		/// </summary>
		internal static System.Collections.ArrayList CollectMatchingItems( ITypeResolutionService typeResolutionService, EnvDTE.ProjectItems projectItems, ArrayList itemList, ICodeElementFilter filter )
		{
			// DTE collections are 1-based, so i runs from 1 to Count. Items with a code model add
			// their matching elements, and each item's child items, such as folder contents, are
			// searched recursively into the same list.
			for ( int i = 1; i <= projectItems.Count; i++ )
			{
				EnvDTE.ProjectItem projectItem = projectItems.Item( i );

				EnvDTE.FileCodeModel fcm = projectItem.FileCodeModel;
				EnvDTE.CodeElements codeElements = null;
				if ( fcm != null )
				{
					codeElements = fcm.CodeElements;
					if ( codeElements != null )
					{
						getCodeElements( codeElements, itemList, filter );
					}
				}

				EnvDTE.ProjectItems childProjectItems = projectItem.ProjectItems;
				if ( childProjectItems != null )
				{
					CollectMatchingItems( typeResolutionService, childProjectItems, itemList, filter );
				}

			}
			return itemList;
		}
		/// <summary>
		/// Recursively figures out all CodeElement children under a CodeElement
		/// </summary>
		private static void getCodeElements( EnvDTE.CodeElements codeElements, ArrayList itemList, ICodeElementFilter filter )
		{
			for ( int i = 1; i <= codeElements.Count; i++ )
			{
				EnvDTE.CodeElement codeElement = codeElements.Item( i );
				// An element is kept only if it passes the filter and its full name has not been
				// seen yet in this query.
				if ( codeElement != null && filter.MatchFilter( codeElement ) )
				{
					string fullName = codeElement.FullName;
					if ( !seenList.Contains( fullName ) )
					{
						seenList.Add( fullName );
						if ( !itemList.Contains( codeElement ) )
							itemList.Add( codeElement );
					}
				}
				// Namespaces expose their contents through Members and other elements through
				// Children, so classes inside namespaces and inside other classes are reached.
				EnvDTE.CodeElements childCodeElements = null;
				try
				{
					EnvDTE.CodeNamespace codeNamespace = null;
					codeNamespace = codeElement as EnvDTE.CodeNamespace;
					if ( codeNamespace != null )
					{
						childCodeElements = codeNamespace.Members;
					}
					else
					{
						childCodeElements = codeElement.Children;
					}
				}
				catch ( Exception )
				{
					// CodeElement.Children doesn't work for enums
					// so we just ignore this. But we want to move to 
					// the other code elements so we continue
				}
				if ( childCodeElements != null )
				{
					getCodeElements( childCodeElements, itemList, filter );
				}
			}
		}
		public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
		{
			return true;
		}
		/// <summary>
		/// Accepts every destination type, and always returns a string.
		/// </summary>
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object val, Type destinationType )
		{
			if ( val == null )
			{
				return string.Empty;
			}
			return val.ToString();
		}
	}

	internal class DerivedTypeFilter : ICodeElementFilter
	{
		private string _extends;

		public DerivedTypeFilter( string fullTypeName )
		{
			_extends = fullTypeName;
		}

		#region ICodeElementFilter Members

		/// <summary>
		/// Only class elements can match; the code model's IsDerivedFrom check against the full
		/// base type name decides the result.
		/// </summary>
		public virtual bool MatchFilter( EnvDTE.CodeElement codeElement )
		{
			if ( codeElement.Kind == EnvDTE.vsCMElement.vsCMElementClass )
			{
				EnvDTE.CodeClass codeClass = ( EnvDTE.CodeClass ) codeElement;
				EnvDTE.CodeType codeType = null;
				codeType = ( EnvDTE.CodeType ) codeElement;
				if ( codeType != null )
				{
					return codeType.get_IsDerivedFrom( _extends );
				}
			}
			return false;
		}

		#endregion
	}

	internal interface ICodeElementFilter
	{
		bool MatchFilter( EnvDTE.CodeElement codeElement );
	}
}
