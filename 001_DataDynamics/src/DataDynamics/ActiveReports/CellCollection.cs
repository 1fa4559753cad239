/*
 * Holds the cells of one table row in a typed list built on CollectionBase, and keeps each cell
 * tied to the owning table. Inserting a cell gives it a TableCellContext container and tells the
 * table about it, unless the table's suppressEvents flag is set. It also subscribes to the cell's
 * PropertyChanged, so that cell changes come out through CollectionChanged. The Owner and OwnerRow
 * setters push the table into every existing cell context. Binary, quick and XML persistence all
 * write a count, then each cell's full type name and data, and loading recreates each cell by that
 * name from this collection's own assembly. Dispose disposes each cell and clears the list while
 * isDisposing is set, so the clear hooks stay silent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO; 
using System.Xml;
using System.Reflection; 
 
namespace DataDynamics.ActiveReports {
	[Editor("DataDynamics.ActiveReports.InternalC.CellsTypeEditor, ActiveReports.Design", typeof(UITypeEditor))]	
	internal class CellCollection : CollectionBase, IQuickPersist, IDisposable {
		/// <summary>
		/// Raised with "Insert", "Remove" or "Clear" for list changes, and with the cell's own
		/// sender and arguments when a cell property changes.
		/// </summary>
		internal PropertyChangedEventHandler CollectionChanged;
		private Table table;
		/// <summary>
		/// Source of the row border that Add and Insert copy into cells that have no border of
		/// their own.
		/// </summary>
		private TableRow ownerRow;
		protected bool isDisposed=false;
		/// <summary>
		/// True only while Dispose(bool) runs, so that OnClear and OnClearComplete return early.
		/// </summary>
		protected bool isDisposing=false;
		/// <summary>
		/// Looked up on the first load and then reused to create cells from their stored type
		/// names.
		/// </summary>
		private Assembly typeAssembly;
		
		public CellCollection(){
		}

		~CellCollection(){
			// The finalizer also disposes the cells, because it passes true.
			Dispose(true);
		}

		protected virtual  void Dispose(bool disposing){ 

			// isDisposed turns a second call into a no-op.
			if(disposing&&!isDisposed){
				isDisposing=true;
				ITableCell aa;
				for(int i=0;i<List.Count;i++){
					aa=List[i] as ITableCell;
					aa.Dispose();
					aa=null;
				}
				// Clearing triggers OnClear and OnClearComplete, which return at once because
				// isDisposing is still true.
				List.Clear();
				isDisposed=true;
				isDisposing=false;

			}
		}
		#region IDisposable 成员
		public void Dispose(){
			Dispose(true);
			GC.SuppressFinalize(this); 		
		}
		#endregion

		internal Table Owner{
			set{
				table=value;
				// Each Container is cast to TableCellContext, which OnInsertComplete assigned when
				// the cell was inserted.
				foreach( ILayoutItem cellWrap in List ){
					((TableCellContext)cellWrap.Container).Table=table;
				}
			}
		}
		internal TableRow OwnerRow{
			set{
				ownerRow=value;
				// The table is taken from the row, so setting OwnerRow replaces any table given
				// earlier through Owner.
				table=ownerRow.Table;
				foreach( ILayoutItem cellWrap in List ){
					((TableCellContext)cellWrap.Container).Table=table;
				}
			}
		}
		/// <summary>
		/// Writes an Int32 count, then for each cell its full type name followed by the cell's own
		/// data; Load reads back the same sequence.
		/// </summary>
		internal void Save(System.IO.BinaryWriter writer, short fileVersion) {
			int m=List.Count;
			writer.Write(m);
			for(int i=0;i<m;i++){
				ILayoutItem bb=List[i] as ILayoutItem;
				writer.Write(bb.GetType().FullName);
				bb.Save(writer,fileVersion);
			}		
		}

		internal	void Load(System.IO.BinaryReader reader, short fileVersion) {
			// Clearing first runs OnClear, which reports every existing cell as removed unless the
			// table suppresses events.
			List.Clear();
			if(typeAssembly==null){
				typeAssembly=Assembly.GetAssembly(this.GetType());
			}				
			int m=reader.ReadInt32();
			ILayoutItem aa;
			String a;
			for(int i=0;i<m;i++){
				a=reader.ReadString();
				// CreateInstance searches only the assembly that contains CellCollection and calls
				// the public parameterless constructor.
				aa=typeAssembly.CreateInstance(a) as ILayoutItem;
				aa.Load(reader,fileVersion);
				// Adding through List runs OnInsertComplete, so loaded cells get their containers
				// and event hooks just as with Add.
				this.List.Add(aa);
			}
		}
		void IQuickPersist.QuickSave(System.IO.BinaryWriter writer){
			int m=List.Count;
			writer.Write(m);
			for(int i=0;i<m;i++){
				IQuickPersist aa=List[i] as IQuickPersist;
				writer.Write(aa.GetType().FullName);
				aa.QuickSave(writer);
			}		
		}

		/// <summary>
		/// Reads the same layout as Load through IQuickPersist, without a file version.
		/// </summary>
		void IQuickPersist.QuickLoad(System.IO.BinaryReader reader){
			List.Clear();
			if(typeAssembly==null){
				typeAssembly=Assembly.GetAssembly(this.GetType());
			}				
			int m=reader.ReadInt32();
			IQuickPersist aa;
			String a;
			for(int i=0;i<m;i++){
				a=reader.ReadString();
				aa=typeAssembly.CreateInstance(a) as IQuickPersist;
				aa.QuickLoad(reader);
				this.List.Add(aa);
			}
		}

		internal bool WriteXml(System.Xml.XmlElement cellsNode) {
			int count=List.Count;
			// CellCount tells ReadXml how many child elements to read; it does not count the
			// children itself.
			DataDynamics.Utility.XmlAttributeHelper.SetIntAttribute(cellsNode,"CellCount",count);
			XmlElement cellNode;
			for(int i=0;i<count;i++){
				// Child names carry the position, so three cells produce Cell0, Cell1 and Cell2.
				cellNode=cellsNode.OwnerDocument.CreateElement("Cell"+i.ToString());
				cellsNode.AppendChild(cellNode); 
				ILayoutItem aa=List[i] as ILayoutItem;
				DataDynamics.Utility.XmlAttributeHelper.SetStringAttribute(cellNode,"CellFullName",aa.GetType().FullName);
				aa.WriteXml(cellNode);
			}
			return true;
		}
		internal bool ReadXml(System.Xml.XmlNode cellsNode) {
			String typename=string.Empty;
			List.Clear();
			if(typeAssembly==null){
				typeAssembly=Assembly.GetAssembly(this.GetType());
			}				
			ILayoutItem aa;
			int count=0;
			DataDynamics.Utility.XmlAttributeHelper.TryGetIntAttribute(cellsNode,"CellCount",ref count);
			// Children are read in sibling order starting from the first child, not looked up by
			// name.
			XmlNode cellNode=cellsNode.FirstChild;
			for(int i=0;i<count;i++){
				DataDynamics.Utility.XmlAttributeHelper.TryGetStringAttribute(cellNode,"CellFullName",ref typename);
				aa=typeAssembly.CreateInstance(typename) as ILayoutItem;
				aa.ReadXml(cellNode);
				this.List.Add(aa);
				cellNode=cellNode.NextSibling;
			}
			return true;
		}

		/// <summary>
		/// Indexer
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Cell")]
		public ITableCell this[ int index ]  {
			get{
				return ( ITableCell ) List[index];
			}
		}

		/// <summary>
		/// 包含的值吗？
		/// </summary>
		public bool Contains(ITableCell value) {
			return( List.Contains( value ) );
		}
		/// <summary>
		/// Copy
		/// </summary>
		public void CopyTo3(ITableCell[] values,int index){
			lock(List){
				((ICollection)List).CopyTo( values, index );
			}
		}
		/// <summary>
		/// indexof
		/// </summary>
		public int IndexOf(ITableCell value){
			int m=0;
			lock(List){
				m=List.IndexOf(value);
			}
			return m;
		}
		/// <summary>
		/// add 单元格
		/// </summary>
		public int Add(ITableCell value) {
			int m=-1;
			lock(List){
				// When the row has a border and the cell has none, the cell gets its own Border
				// holding a copy of the row border, not a shared instance.
				if(ownerRow!=null&&ownerRow.RowBorder!=null){
					if(value.Attributes.Border==null){
						value.Attributes.Border=new Border();
						ownerRow.RowBorder.CopyTo(value.Attributes.Border);	
					}
				} 
                m=List.Add(value);
			}
			return m;
		}
		/// <summary>
		/// add
		/// </summary>
		public void AddRange(ITableCell[] cells){
			ITableCell aa;
			int i;
			lock(List){
				for(i=0;i<cells.Length;i++){
					aa=cells[i];
					// Expects OwnerRow to have been set, and applies the same border copy rule as
					// Add.
					if (ownerRow.RowBorder!=null&&aa.Attributes.Border == null){
						aa.Attributes.Border=new Border();
						ownerRow.RowBorder.CopyTo(aa.Attributes.Border);
					}
					List.Add(aa);
				}
			}
		}
		/// <summary>
		/// add
		/// </summary>
		public void AddRange(CellCollection cells){
			ITableCell aa;
			int i;
			lock(List){
				for(i=0;i<cells.Count;i++){
					aa=cells[i];
					if (ownerRow.RowBorder!=null&&aa.Attributes.Border == null){
						aa.Attributes.Border=new Border();
						ownerRow.RowBorder.CopyTo(aa.Attributes.Border);
					}
					List.Add(aa);
				}
			}
		}
		/// <summary>
		/// insert
		/// </summary>
		public void Insert(int index, ITableCell value){
			lock(List){
				if (ownerRow.RowBorder!=null&&value.Attributes.Border == null){
					value.Attributes.Border=new Border();
					ownerRow.RowBorder.CopyTo(value.Attributes.Border);
				}
				List.Insert(index, value);
			}
		}
		/// <summary>
		/// insert
		/// </summary>
		public void InsertRange(int index, CellCollection cells){
			ITableCell aa;
			int i;
			lock(List){
				for(i=0;i<cells.Count;i++){
					aa=cells[i];
					if (ownerRow.RowBorder!=null&&aa.Attributes.Border == null){
						aa.Attributes.Border=new Border();
						ownerRow.RowBorder.CopyTo(aa.Attributes.Border);
					}
					// Advancing index keeps the source order: inserting [A,B] at 1 into [X,Y]
					// gives [X,A,B,Y].
					List.Insert(index, aa);
					index++;
				}
			}
		}
		/// <summary>
		/// insert
		/// </summary>
		public void InsertRange(int index, ITableCell[] cells){
			ITableCell aa;
			int i;
			lock(List){
				for(i=0;i<cells.Length;i++){
					aa=cells[i];
					if (ownerRow.RowBorder!=null&&aa.Attributes.Border == null){
						aa.Attributes.Border=new Border();
						ownerRow.RowBorder.CopyTo(aa.Attributes.Border);
					}
					List.Insert(index, aa);
					index++;
				}
			}
		}
		/// <summary>
		/// remove
		/// </summary>
		public void Remove(Object value) {	
			int pos=0;
			lock(List){
				pos=List.IndexOf(value);
				// A value that is not in the list is ignored, so no removal events fire.
				if(-1!=pos){
					List.Remove(value);
				}
			}
		}

		/// <summary>
		/// Runs after every insertion, including the List.Add calls in Load, QuickLoad, ReadXml and
		/// the clone methods.
		/// </summary>
		protected override void OnInsertComplete(int index, Object value) {			
			ILayoutItem aa=value as ILayoutItem;
			ITableCell aa2=value as ITableCell;
			// Any exception from OnCellAdded or from creating the container is discarded, and the
			// cell stays in the list.
			try{
				if(table!=null&&!table.suppressEvents){
					table.OnCellAdded(aa2);
				}
				aa.Container=new TableCellContext(table,aa2);
			}catch(Exception){
			}
			
			if(table!=null){
				// With events suppressed, a cell without a border shares the row's style border
				// instance and gets no PropertyChanged hook. Otherwise the cell is hooked and
				// "Insert" is raised. Without a table, neither happens.
				if(table.suppressEvents){
					if(aa2.Attributes.Border==null&&ownerRow!=null){
						aa2.Attributes.Border=ownerRow.Style.Border;
					}
				} else {
					aa2.PropertyChanged+=new PropertyChangedEventHandler(OnCellPropertyChanged);
					if(CollectionChanged!=null){
						CollectionChanged(this,new PropertyChangedEventArgs("Insert"));
					}
				}

			}
		}
		protected override void OnRemoveComplete(int index, Object value) {			
			if(table!=null&&!table.suppressEvents){
				table.OnCellRemoved((ITableCell)value);
			}
			((ITableCell)value).PropertyChanged-=new PropertyChangedEventHandler(OnCellPropertyChanged);
			if(CollectionChanged!=null){
				CollectionChanged(this,new PropertyChangedEventArgs("Remove"));
			}
		}
		/// <summary>
		/// Runs before the list empties, so each cell can still be read and reported as removed.
		/// </summary>
		protected override void OnClear() {
			if(isDisposing){
				return;
			}
			if(table!=null&&!table.suppressEvents){
				ITableCell cell;
				for(int i=0;i<List.Count;i++){
					cell=List[i] as ITableCell;
					table.OnCellRemoved(cell);
				}
			}
		}

		/// <summary>
		/// "Clear" is raised here, after the list is already empty.
		/// </summary>
		protected override void OnClearComplete() {
			if(isDisposing){
				return;
			}
			//清除事件应该在最后才发生
			if(!isDisposing&&CollectionChanged!=null){
				CollectionChanged(this,new PropertyChangedEventArgs("Clear"));
			}	
		}

		public override string ToString() {
			// Joins the text of each cell with no separator.
			string aa="";
			ITableCell cell;
			for(int i=0;i<List.Count;i++){
				cell=List[i] as ITableCell;
				aa+=cell.ToString();
			}
			return aa;
		}
		private void OnCellPropertyChanged(Object sender, PropertyChangedEventArgs e) {
			// Cell changes are forwarded only when a table is set and its layout is not suspended.
			if(CollectionChanged!=null&&table!=null&&!table.IsLayoutSuspended){
				CollectionChanged(sender,e);
			}
		}
		/// <summary>
		/// The copy shares the table but has no OwnerRow, so Add copies no row border; each cell is
		/// copied through ILayoutItem.ShallowClone.
		/// </summary>
		internal CellCollection ShallowClone() {			
			CellCollection xx =new CellCollection();
			xx.table=table;
			for(int i=0;i<List.Count;i++){
				ILayoutItem aa=List[i] as ILayoutItem;
				xx.Add(aa.ShallowClone() as ITableCell);
			}
			return xx;
		}
		/// <summary>
		/// Same as ShallowClone, except that each cell is copied through ITableCell.Clone.
		/// </summary>
		internal CellCollection Clone() {			
			CellCollection xx =new CellCollection();
			xx.table=table;
			for(int i=0;i<List.Count;i++){
				ITableCell aa=List[i] as ITableCell;
				xx.Add(aa.Clone());
			}
			return xx;
		}
	}
}
