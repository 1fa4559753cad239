/*
 * Holds a table's rows in a list built on CollectionBase and keeps the owning Table informed.
 * Inserting a row reports its cells and the row to the table, sets the row's Table, fills in
 * missing borders and hooks ExternalPropertyChanged, so that row changes reach CollectionChanged.
 * Removing a row reports its cells and then the row as removed. The range methods do all their
 * inserts between one owner SuspendLayout and EndLayoutSuspend. Persistence uses the same layout
 * as CellCollection: a count, then each row's full type name and data, with each row given the
 * owner table before it reads its data.
 */
using System;
using System.Collections;
using System.ComponentModel; 
using System.Drawing.Design;
using System.IO; 
using System.Xml;
using System.Reflection;

namespace DataDynamics.ActiveReports {
	internal class RowCollection : CollectionBase, IQuickPersist, IDisposable {
		private Assembly typeAssembly;
		protected bool isDisposed=false;
		protected bool isDisposing=false;

		internal PropertyChangedEventHandler CollectionChanged;
		/// <summary>
		/// Unlike CellCollection.Owner, the setter only stores the table; it does not touch rows
		/// already in the list.
		/// </summary>
		internal Table owner;
        
		// 新的高度，若不自动增加
		private int defaultHeight=-1;

		#region 初始化和  IDisposable 接口
		public RowCollection(){
		}

		~RowCollection(){
			Dispose(true);
		}

		protected virtual  void Dispose(bool disposing){ 

			if(disposing&&!isDisposed){
				isDisposing=true;
				TableRow aa;
				for(int i=0;i<List.Count;i++){
					aa=List[i] as TableRow;
					aa.Dispose();
					aa=null;
				}
				// ReleaseRows ends with a clear, whose hooks return early because isDisposing is
				// still true.
				ReleaseRows();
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
		#endregion

		internal Table Owner{
			set{
				owner=value;
			}
		}
		internal int DefaultHeight{
			get{
				return defaultHeight;
			}
			set{
				defaultHeight=value;
			}
		}
		//清除非用户产生的的row
		public void ReleaseRows(){
			int m=List.Count;
			TableRow aa;
			for(int i=0;i<m;i++){
				aa=List[i] as TableRow;
				if(aa.isClone){
					aa.Dispose();
					aa=null;
				}
			}
			base.Clear(); 
		}
		/// <summary>
		/// Writes an Int32 count, then each row's full type name and data; Load and QuickLoad read
		/// this layout back.
		/// </summary>
		internal virtual void Save(System.IO.BinaryWriter writer, short fileVersion) {
			int m=List.Count;
			writer.Write(m);
			for(int i=0;i<m;i++){
				TableRow aa=List[i] as TableRow;
				writer.Write(aa.GetType().FullName);
				aa.Save(writer,fileVersion);
			}		
		}

		internal virtual void Load(System.IO.BinaryReader reader, short fileVersion) {
			List.Clear();
			if(typeAssembly==null){
				typeAssembly=Assembly.GetAssembly(this.GetType());
			}				
			int m=reader.ReadInt32();
			TableRow aa;
			String a;
			for(int i=0;i<m;i++){
				a=reader.ReadString();
				aa=typeAssembly.CreateInstance(a) as TableRow;
				// The row's Table is set before its data is read, and List.Add then runs
				// OnInsertComplete for it.
				aa.Table=owner;
				aa.Load(reader,fileVersion);
				this.List.Add(aa);
			}
			// One "Load" notification follows the whole batch, and only when an owner is set and
			// its layout is not suspended.
			if(CollectionChanged!=null && owner!=null && !owner.IsLayoutSuspended){
				CollectionChanged(this,new PropertyChangedEventArgs("Load"));
			}
		}
		/// <summary>
		/// Unlike Load, raises no notification once all rows are in.
		/// </summary>
		void IQuickPersist.QuickLoad(System.IO.BinaryReader reader){
			List.Clear();
			if(typeAssembly==null){
				typeAssembly=Assembly.GetAssembly(this.GetType());
			}				
			int m=reader.ReadInt32();
			TableRow aa;
			String a;
			for(int i=0;i<m;i++){
				a=reader.ReadString();
				aa=typeAssembly.CreateInstance(a) as TableRow;
				aa.Table=owner;
				((IQuickPersist)aa).QuickLoad(reader);
				this.List.Add(aa);
			}
		}
		void IQuickPersist.QuickSave(System.IO.BinaryWriter writer){
			int m=List.Count;
			writer.Write(m);
			for(int i=0;i<m;i++){
				TableRow aa=List[i] as TableRow; 
				writer.Write(aa.GetType().FullName);
				((IQuickPersist)aa).QuickSave(writer);
			}		
		}
		internal virtual bool WriteXml(XmlElement rowsNode){
			int count=List.Count;
			DataDynamics.Utility.XmlAttributeHelper.SetIntAttribute(rowsNode,"RowCount",count);
			XmlElement rowNode;
			for(int i=0;i<count;i++){
				// Rows are written as Row0, Row1 and so on, each tagged with RowType.
				rowNode=rowsNode.OwnerDocument.CreateElement("Row"+i.ToString());
				rowsNode.AppendChild(rowNode); 
				TableRow aa=(TableRow)List[i];
				DataDynamics.Utility.XmlAttributeHelper.SetStringAttribute(rowNode,"RowType",aa.GetType().FullName);
				aa.WriteXml(rowNode);
			}
			return true;
		}
		internal virtual bool ReadXml(XmlNode	rowsNode){
			// This clear goes through OnClear, which reads owner, so an owner must be set before
			// ReadXml is called.
			this.Clear();
			String typeName=string.Empty;
			int count=0;
			DataDynamics.Utility.XmlAttributeHelper.TryGetIntAttribute(rowsNode,"RowCount",ref count);
			if(typeAssembly==null){
				typeAssembly=Assembly.GetAssembly(this.GetType());
			}	
			// Rows are read by position from the first child, for RowCount siblings.
			XmlNode rowNode=rowsNode.FirstChild; 			
			TableRow aa;
			for(int i=0;i<count;i++){
				DataDynamics.Utility.XmlAttributeHelper.TryGetStringAttribute(rowNode,"RowType",ref typeName);
				aa=typeAssembly.CreateInstance(typeName) as TableRow;
				aa.Table=owner;
				aa.ReadXml(rowNode);
				this.List.Add(aa);
				rowNode=rowNode.NextSibling;
			}
			if(CollectionChanged!=null && owner!=null && !owner.IsLayoutSuspended){
				CollectionChanged(this, new PropertyChangedEventArgs("ReadXml"));
			}
			return true;
		}
		/// <summary>
		/// Indexer
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Row")]
		public TableRow this[ int index ]  {			
			get{
				return ( TableRow ) List[index];
			}
		}

		/// <summary>
		/// 包含的值吗？
		/// </summary>
		public bool Contains(TableRow value) {
		
			return( List.Contains( value ) );
		}
		/// <summary>
		/// copy
		/// </summary>
		public void CopyTo4(TableRow[]	values,int index){
			lock(List){
				((ICollection)List).CopyTo( values, index );
			}
		}
		/// <summary>
		/// indexof
		/// </summary>
		public	int IndexOf(TableRow value){
			int m=0;
			lock(List){
				m=List.IndexOf(value);
			}
			return m;
		}
		/// <summary>
		/// add
		/// </summary>
		public int Add(TableRow value) {
			int m=-1;
			lock(List){
				m=List.Add(value);
			}
			return m;
		}
		/// <summary>
		/// Add
		/// </summary>
		public void AddRange( TableRow[] rows){
			lock(List){
				// The batch is bracketed by a single SuspendLayout and EndLayoutSuspend on the
				// owner when one is set.
				if(owner!=null){
					owner.SuspendLayout();
				}
				foreach(TableRow aa in rows){
					List.Add(aa);				
				}
				if(owner!=null){
					owner.EndLayoutSuspend();
				}
			}
		}
		/// <summary>
		/// Add
		/// </summary>
		public void AddRange( RowCollection rows){
			lock(List){
				if(owner!=null){
					owner.SuspendLayout();
				}
				foreach(TableRow aa in rows){
					List.Add(aa);				
				}
				if(owner!=null){
					owner.EndLayoutSuspend();
				}
			}
		}
		/// <summary>
		/// insert
		/// </summary>
		public void Insert(int index, TableRow value){
			lock(List){
				List.Insert(index, value );
			}
		}
		/// <summary>
		/// insert
		/// </summary>
		public void InsertRange(int index, RowCollection rows){
			lock(List){
				if(owner!=null){
					owner.SuspendLayout();
				}
				foreach(TableRow aa in rows){					
					List.Insert(index, aa );
					// Advancing index keeps the source rows in their original order at the
					// insertion point.
					index++;
				}
				if(owner!=null){
					owner.EndLayoutSuspend();
				}
			}
		}
		/// <summary>
		/// Insert
		/// </summary>
		public void InsertRange(int index, TableRow[] rows){
			lock(List){
				if(owner!=null){
					owner.SuspendLayout();
				}
				foreach(TableRow aa in rows){					
					List.Insert(index, aa );
					index++;
				}
				if(owner!=null){
					owner.EndLayoutSuspend();
				}
			}
		}
		protected override void OnInsertComplete(int index, Object value) {
			TableRow aa=(TableRow)value;
			// Cells are reported as added only when the row had no Table yet; the row itself is
			// always reported while events are not suppressed.
			if(owner!=null&&!owner.suppressEvents){
				if(aa.Table==null){
					foreach(ITableCell bb in aa.Cells) {
						owner.OnCellAdded(bb);
					}
				}
				owner.OnRowAdded(aa);
			}
			// Set even when owner is null, which detaches the row from any earlier table.
			aa.Table=owner;
			if(owner!=null){
				if(defaultHeight!=-1){
					aa.DesignTypeSetter= defaultHeight;
				}
				// With events suppressed, a row without a border takes owner.InnerBorder, and its
				// cells without borders share the row's border instance. This path returns before
				// hooking ExternalPropertyChanged or raising "Insert".
				if(owner.suppressEvents){
					owner.SuspendLayout();
					if(aa.Style.Border == null) {
						aa.Style.Border=owner.InnerBorder;
					}
					CellCollection aa1=aa.Cells;
					int m=aa1.Count;
					ITableCell bb;
					for(int i=0; i<m; i++){
						bb=aa1[i];
						if(bb.Attributes.Border == null) {
							bb.Attributes.Border=aa.Style.Border;
						}
					}
					owner.EndLayoutSuspend();
					return;
				}
				// In the normal path, each missing row or cell border becomes a new Border, and
				// only then is the row hooked and "Insert" raised.
				owner.SuspendLayout();
				if(aa.Style.Border == null) {
					aa.Style.Border=new Border();
				}
				foreach(ITableCell bb in aa.Cells) {
					if(bb.Attributes.Border == null) {
						bb.Attributes.Border=new Border();
					}
				}
				owner.EndLayoutSuspend();
				aa.ExternalPropertyChanged+=new PropertyChangedEventHandler(OnRowPropertyChanged);
				if(CollectionChanged!=null){
					CollectionChanged(this,new PropertyChangedEventArgs("Insert"));
				}
			}
		}
		protected override void OnRemoveComplete(int index, Object value) {
			TableRow aa=value as TableRow;
			// Removal is reported to the row's own Table, not to owner, and is skipped when that
			// table suppresses events.
			if(aa.Table!=null&&!aa.Table.suppressEvents){
				foreach(ITableCell bb in aa.Cells) {
					aa.Table.OnCellRemoved( bb );
				}
				aa.Table.OnRowRemoved( aa );
			}
			if(CollectionChanged!=null){
				CollectionChanged(this,new PropertyChangedEventArgs("Remove"));
			}
		}
		/// <summary>
		/// Requires owner unless disposing. When events are not suppressed, it reports each
		/// attached row's cells and then the row, and raises "Clear" before the list empties;
		/// OnClearComplete raises "Clear" again afterwards.
		/// </summary>
		protected override void OnClear() {
			if(isDisposing){
				return;
			}
			if(!owner.suppressEvents){
				if(!owner.suppressEvents){
					foreach(TableRow aa in List) {
						if(aa.Table!=null) {
							foreach(ITableCell bb in aa.Cells) {
								aa.Table.OnCellRemoved( bb );
							}
							aa.Table.OnRowRemoved( aa );
						}
					}
				}
				if(CollectionChanged!=null){
					CollectionChanged(this,new PropertyChangedEventArgs("Clear"));
				}
			}
		}
		protected override void OnClearComplete() {
			if(isDisposing){
				return;
			}
			//清除事件应该在最后才发生
			if(CollectionChanged!=null){
				CollectionChanged(this,new PropertyChangedEventArgs("Clear"));
			}		
		}
		/// <summary>
		/// Remove
		/// </summary>
		public void Remove( TableRow value){
			int pos=0;
			lock(List){
				pos=List.IndexOf(value);
				// A row that is not in the list is ignored, so no removal events fire.
				if(-1!=pos){
					List.Remove(value);
				}
			}
		}
		public override string ToString(){
			// Joins the text of each row with no separator.
			string aa="";
			TableRow row;
			foreach(TableRow item in List){
				row=item;
				aa+=row.ToString();
			}
			return aa;
		}

		private void OnRowPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			// Row changes are forwarded only when an owner is set and its layout is not suspended.
			if(CollectionChanged!=null && owner!=null && !owner.IsLayoutSuspended){
				CollectionChanged(sender,e);
			}
		}
		/// <summary>
		/// The copy shares owner, and each row copy passes through OnInsertComplete. Unless events
		/// are suppressed, the owner table is therefore told about every copied row and its cells.
		/// </summary>
		internal RowCollection ShallowClone() {
			RowCollection mm =new RowCollection();
			mm.owner=owner;
			int row=this.List.Count;
			for(int i=0;i<row;i++){
				TableRow aa=List[i] as TableRow;
				TableRow ss=aa.ShallowClone();
				mm.Add(ss);
			}
			return mm;
		}
		/// <summary>
		/// Same as ShallowClone, except that each row is copied through TableRow.Clone.
		/// </summary>
		internal RowCollection Clone() {
			RowCollection mm =new RowCollection();
			mm.owner=owner;
			int row=this.List.Count;
			for(int i=0;i<row;i++){
				TableRow aa=List[i] as TableRow;
				mm.Add(aa.Clone());
			}
			return mm;
		}

	}


}
