/*
 * Field holds one named column of a DataCursor and reads its value lazily. FieldCollection owns
 * these fields, finds them by name without regard to case, and clears their loaded flags. A field
 * reads from the cursor only the first time Value is read after ResetValueLoaded. An assigned
 * value is kept until the next reset.
 */
using System;
using System.Data;
using System.Globalization;

namespace DataDynamics.ActiveReports
{
	public class Field: IDisposable
	{
		private DataCursor dataLayer;
		private bool disposed = false;//Boolean flagging if disposing of resources has been completed
		/// <summary>
		/// This is the column position in the cursor. It stays -1 from the constructor until set,
		/// and at -1 Value returns the stored value without reading the cursor.
		/// </summary>
		internal int dataIndex;
		private object fieldValue;
		
		internal string name;
		private object tag = null;
		/// <summary>
		/// While this is true, Value returns the cached value without asking the cursor.
		/// </summary>
		internal bool valueLoaded = false;
		internal Field( DataCursor dataLayer, string Name )
		{
			name = Name;
			this.dataLayer = dataLayer;
			dataIndex = -1;
		}

		//Summary 
		//called to release resources used by the dispose of the object
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only drops the cursor reference, whether it is called from Dispose or from the
		/// finalizer.
		/// </summary>
		protected virtual void Dispose( bool bdisposing )
		{
			if(!disposed)
			{
				dataLayer = null;
			}
			disposed = true;
		}

		~Field()
		{
			Dispose(false);
		}

		public string Name 
		{
			get { return name; }
			set { name = value; }
		}
		public object Value 
		{
			get
			{
				if ( !valueLoaded ) 
				{
					if ( dataIndex != -1 ) 
						fieldValue = dataLayer.GetCurrentValue( dataIndex );
					valueLoaded = true;
				}
				return fieldValue;
			}
			set
			{
				valueLoaded = true;
				fieldValue = value;
			}
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
	}

	public class FieldCollection : System.Collections.CollectionBase, IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Fields are disposed and removed only on the Dispose path. The finalizer only sets the
		/// flag.
		/// </summary>
		protected virtual void Dispose( bool bdisposing )
		{
			if(!disposed)
			{
				if(bdisposing)
				{					
					int count=this.Count;
					for (int i=0; i < count; ++i)
					{
						this[i].Dispose();
					}
					this.Clear();
					dataLayer=null;
				}
			}
			disposed = true;
		}

		~FieldCollection()
		{
			Dispose(false);
		}

		private DataCursor dataLayer = null;
		private bool disposed = false;
		
		
		internal FieldCollection( DataCursor dataLayer )
		{
			this.dataLayer = dataLayer;
		}

		public Field this[int index]
		{
			get { return (Field) this.List[index]; }
		}
		public void Insert( int index, Field field )
		{
			this.List.Insert( index, field );
		}

		public void CopyTo(Field[] fields,int index)
		{
			this.List.CopyTo(fields,index);
		}
		
		/// <summary>
		/// Searches in order with an invariant, case-insensitive compare, so "Amount" finds
		/// "AMOUNT", and the first match wins.
		/// </summary>
		internal int FindIndex( string fieldName )
		{
			for( int i=0; i<this.List.Count; i++ ) 
			{
				Field fld = (Field) this.List[i];
				if ( String.Compare( fld.name, fieldName, true, CultureInfo.InvariantCulture ) == 0 ) 
				{
					return i;
				}
			}
			return -1;
		}

		public bool Contains( string fieldName )
		{
			return FindIndex( fieldName ) != -1;
		}

		/// <summary>
		/// An unknown name throws ArgumentException instead of returning null.
		/// </summary>
		public Field this[string fieldName]
		{
			get 
			{ 
				int i = FindIndex( fieldName );
				if ( i == -1 )
					throw new ArgumentException( Localization.ResourceStrings.GetText("RptFieldsException1", "Field name does not exist"));
				return (Field) this.List[i];
			}
		}

		/// <summary>
		/// A name that already exists, ignoring case, returns the existing index and adds nothing.
		/// A new field shares the collection's cursor.
		/// </summary>
		public int Add( string fieldName )
		{
			int idx = FindIndex( fieldName );
			if ( idx != -1 )
				return idx;

			this.List.Add( new Field( dataLayer, fieldName ) );
			return this.List.Count - 1;
		}

		public void Remove( string fieldName )
		{
			int idx = FindIndex( fieldName );
			if ( idx == -1 )
				throw new ArgumentException( Localization.ResourceStrings.GetText("RptFieldsException2", "Can't remove field. Field does not exist.") );
			this.List.RemoveAt( idx );
		}
	
		public void Remove( int index )
		{
			if ( index < 0 || index >= this.List.Count )
				throw new ArgumentOutOfRangeException( Localization.ResourceStrings.GetText("RptFieldsException3", "Index") );
			this.List.RemoveAt( index );
		}

		/// <summary>
		/// The next read of each field's Value fetches it again from the cursor.
		/// </summary>
		internal void ResetValueLoaded()
		{
			for( int i=0; i<this.List.Count; i++ ) 
			{
				Field fld = (Field) this.List[i];
				fld.valueLoaded = false;
			}
		}
	}
}
