/*
 * Lays out a section renderer's pieces of sections onto a page and its columns, then draws them.
 * InsertSection turns each visible section into a SectionPiece and calls LayoutPieces, which
 * places pieces from a resume index through LayoutPiece until the page is full. Pieces that do not
 * fit are split into continuation copies, and repeated group headers are inserted per page or per
 * column. ColumnState holds the cursor shared by these methods; CommitPendingPieces then moves
 * laid-out pieces into renderedPieces and DrawRenderedPieces draws and removes them. Each pass is
 * bracketed by BeginStateTracking and EndStateTracking, and per-piece SharedState snapshots are
 * applied around every format or draw so sections get their live state back afterwards.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports {

	/// <summary>
	/// This class represents a section layout.
	/// </summary>
	internal class LayoutEngine {
		/// <summary>
		/// Marks a piece that no execution pass has claimed. It equals uint.MaxValue, the value the
		/// SectionPiece constructor assigns. CommitPendingPieces treats it as belonging to the
		/// current pass.
		/// </summary>
		public const uint UnassignedId = 0xFFFFFFFF;
		private const float DefaultScale = 1;
		/// <summary>
		/// Supplies sections, group indexes, the current execution id, summaries and the drawing
		/// calls that this engine drives.
		/// </summary>
		SectionRenderer owner;
		public bool IsLaidOut;
		private bool dirty;
		/// <summary>
		/// Y position, relative to the printable area, where the last piece with Flags bit 2 ended;
		/// GetAvailableHeight subtracts it.
		/// </summary>
		float lastBottom;
		/// <summary>
		/// Subtracted from the printable height when a fresh layout pass initialises
		/// RemainingHeight.
		/// </summary>
		float bottomMargin;
		/// <summary>
		/// Full width given to pieces outside column flow; in column flow it is divided among the
		/// columns.
		/// </summary>
		float availableWidth;
		/// <summary>
		/// Set by StartPage or SetPage. Piece bounds are relative to its top-left corner and are
		/// shifted by Left and Top when drawn.
		/// </summary>
		RectangleF printableArea;
		/// <summary>
		/// When true, LayoutPieces skips its immediate drawing phase.
		/// </summary>
		bool suppressFlow = false;
		/// <summary>
		/// A struct held by value, so every method updates the cursor in place through this one
		/// field.
		/// </summary>
		private ColumnState state;
		/// <summary>
		/// Per group level, the most recent group header piece placed on the current page; indexed
		/// by groupLevel.
		/// </summary>
		SectionPiece[] currentGroupHeaders = null;
		/// <summary>
		/// Group headers kept across pages. InsertPageRepeatHeaders repeats these at the top of a
		/// new page, and SaveGroupHeaders refreshes them on commit.
		/// </summary>
		SectionPiece[] savedGroupHeaders = null;
		/// <summary>
		/// Cache of repeat copies built by GetRepeatPiece, reused from one layout pass to the next.
		/// Their IsClaimed flags are cleared at the start of each fresh pass.
		/// </summary>
		ArrayList repeatMappings = new ArrayList();
		/// <summary>
		/// Ordered pieces waiting for layout or commit. Split continuations sit directly after
		/// their original.
		/// </summary>
		ArrayList pieces = new ArrayList();
		Document.Page page = null;
		/// <summary>
		/// Pieces committed by CommitPendingPieces and waiting for DrawRenderedPieces.
		/// </summary>
		public ArrayList renderedPieces = new ArrayList();

		/// <summary>
		/// Seeds state.IsContinuation at the start of every fresh pass, which relaxes the
		/// page-break-before and must-fit checks.
		/// </summary>
		public bool continueOnNewPage = false;
		/// <summary>
		/// When true, LayoutPiece does not end the page for a piece that meets less than one unit
		/// of remaining height.
		/// </summary>
		public bool noPageBreak = false;
		/// <summary>
		/// Static, so the count is shared by all instances; it is bumped for each fresh pass
		/// started while the owner is not rendering.
		/// </summary>
		private static int layoutPassCount = 0;

		/// <summary>
		/// The state struct starts zeroed, so NeedsRelayout and ResumeIndex are false and 0 until a
		/// setter changes them.
		/// </summary>
		public LayoutEngine(SectionRenderer Owner) {
			dirty = false;
			owner = Owner;
			availableWidth = 0f;
		}
		public void Reset() {
		}
		
		/// <summary>
		/// A changed width forces the next LayoutPieces call to restart from the first piece rather
		/// than resume.
		/// </summary>
		public void SetAvailableWidth(float val) {
			if (availableWidth != val) {
				state.NeedsRelayout = true;
			}
			availableWidth = val;
		}
		/// <summary>
		/// A changed margin forces a fresh pass, like SetAvailableWidth.
		/// </summary>
		public void SetBottomMargin(float val) {
			if (bottomMargin != val) {
				state.NeedsRelayout = true;
			}
			bottomMargin = val;
		}
		internal void SetSuppressFlow(bool flag) {
			suppressFlow = flag;
		}
		public void SetDirty(bool flag) {
			dirty = flag;
		}
		/// <summary>
		/// With ResumeIndex 0, the next LayoutPieces call reinitialises the cursor and lays out
		/// from the first unclaimed piece.
		/// </summary>
		public void ResetResumeIndex() {
			state.ResumeIndex = 0;
		}
		/// <summary>
		/// Drops all pieces and both header arrays, so the next group header rebuilds the arrays in
		/// InsertSection.
		/// </summary>
		public void ClearAll() {
			ClearPieces();
			savedGroupHeaders = null;
			currentGroupHeaders = null;
			if( repeatMappings != null ) {
				repeatMappings.Clear();
			}
		}
		/// <summary>
		/// Emptying the list also forces a fresh pass and drops pieces waiting to be drawn.
		/// </summary>
		public void ClearPieces() {
			state.NeedsRelayout = true;
			pieces.Clear();
			ClearRenderedPieces();
		}
		/// <summary>
		/// Makes every pending piece unclaimed and unrendered, so the next pass treats all of them
		/// as new work.
		/// </summary>
		public void ResetPieceStates() {			
			int count = pieces.Count;
			int i;
			for (i = 0; i < count; i++) {
				SectionPiece piece = (SectionPiece) pieces[i];
				piece.IsRendered = false;
				piece.ExecutionId = UnassignedId;
			}
			// Rendered pieces lose only their rendered mark; their ExecutionId is left as is.
			count = renderedPieces.Count;
			for (i = 0; i < count; i++) {
				SectionPiece piece = (SectionPiece) renderedPieces[i];
				piece.IsRendered = false;
			}
			ResetResumeIndex();
		}
		/// <summary>
		/// Commits the pieces of the current execution (owner.ExecSubId): lower ids are skipped,
		/// the first higher id stops the scan. Each laid-out or finished piece has its group
		/// summaries resolved and its header and start page recorded. Its subreports are rendered
		/// with its saved state applied, and it then moves from pieces to renderedPieces. Pieces
		/// not yet laid out stay for the next page.
		/// </summary>
		public void CommitPendingPieces() {
			ResetResumeIndex();
			state.NeedsRelayout = true;
			BeginStateTracking();
			// Current headers restart from the saved set and are overwritten below as headers
			// commit.
			RestoreGroupHeaders();			
			ClearRenderedPieces();
			int i, count;
			SectionPiece _piece;
			Section section;
			ArrayList subReportSections = new ArrayList();
			ArrayList pieceIndexes = new ArrayList();
			ArrayList execids = new ArrayList();
			// count and i are both decremented when a piece is removed, so the loop continues with
			// the piece that slid into slot i.
			for (count = GetPieceCount(), i = 0; i < count; i++) {
				_piece = GetPiece(i);
				// Pieces from an earlier execution are left in place untouched.
				if( _piece.ExecutionId < owner.ExecSubId ) {
					continue;
				}
				// Pieces are ordered by execution, so the first piece owned by a later execution
				// ends the commit.
				if( _piece.ExecutionId != UnassignedId && _piece.ExecutionId > owner.ExecSubId ) {						
					break;
				}
				section = _piece.SourceSection;
				// A snapshot taken now lets later drawing reapply exactly this piece's data.
				if( ! _piece.HasSavedState)
				{
					_piece.savedState = section.CreateState();
					_piece.HasSavedState = true;
				}
				if( _piece.IsLaidOut || _piece.IsFinished )
				{
					// A group footer resolves its running summaries first with level -1, then at
					// its own group level.
					if( _piece.Kind ==  SectionType.GroupFooter ) {
						owner.ResolveRunningSummaries(_piece.SectionInstanceId, -1, true);
						owner.ResolveRunningSummaries(_piece.SectionInstanceId, _piece.SourceSection.groupLevel, false);
						// For a breaking footer below level 0, each outer level j maps to a
						// section index. Example: groupFooterStart 5 and groupCount 3 give index 4
						// for j 0 and 5 for j 1.
						if( _piece.SourceSection.canBreak && _piece.SourceSection.groupLevel > 0 ) {
							bool bVisible = false;
							for( int j = 0 ; j < _piece.SourceSection.groupLevel; j ++) {
								int index = owner.groupFooterStart + 1 - ( owner.groupCount - j - 1 );
								if( index >= 0 && index <= owner.Sections.Count ) {
									GroupHeader grphdr = ((object) owner.Sections[index]) as GroupHeader;
									// An outer level counts as visible when its header is visible
									// with nonzero height, or when the device reports its header
									// section unchanged.
									if( (grphdr != null && grphdr.Visible && grphdr.Height != 0) || !owner.report.device.HasSectionChanged(owner.groupHeaderStart + j) ) {
										bVisible = true;
										break;
									}
								}
							}
							// When no outer level qualifies, summaries are resolved at every outer
							// level, from groupLevel-1 down to 0.
							if( ! bVisible ) {
								for( int k = (_piece.SourceSection.groupLevel - 1 ) ; k >= 0 ; k -- ) {
									owner.ResolveRunningSummaries(_piece.SectionInstanceId, k, false);
								}
							}
						}
					}
					// GroupEndCount counts hidden group footers that InsertSection folded into
					// this piece. Each one resolves the summaries of the previous instance id,
					// SectionInstanceId - 1.
					if( _piece.GroupEndCount != 0) {
						for( int i1 = 0 ; i1 < _piece.GroupEndCount ; i1 ++ ) {
							int idx = owner.Sections.IndexOf(_piece.SourceSection);
							int columnIndex;
							// Level from the section's distance to groupFooterStart. Example:
							// groupCount 3 and groupFooterStart 5 give 1 for idx 6 and 2 for idx
							// 4.
							if( idx > owner.groupFooterStart ) {
								columnIndex = owner.groupCount - ( idx - owner.groupFooterStart ) - 1;
							}
							else {
								columnIndex = owner.groupCount - ( owner.groupFooterStart - idx );
							}
							if( columnIndex >= 0 && columnIndex < owner.groupCount ) {
								owner.ResolveRunningSummaries( _piece.SectionInstanceId - 1, -1, true );
								owner.ResolveRunningSummaries( _piece.SectionInstanceId - 1, _piece.SourceSection.groupLevel, false );
							}
						}
					}
					// Committed headers become the current header of their level, provided the
					// array has entries.
					if( _piece.Kind == SectionType.GroupHeader ) {
						if( currentGroupHeaders.Length != 0 ) {
							currentGroupHeaders[ section.groupLevel ] = _piece;
						}
						// Only a real header's first slice (not a repeat copy, offset 0) records
						// the page on which its group starts.
						if( owner.groupStartPages != null && ! _piece.IsRepeatCopy && _piece.StartOffset == 0 ) {
							owner.groupStartPages[_piece.SourceSection.groupLevel] = owner.report.GetPageIndex();
						}
					}
					// The section's live state is captured first so EndStateTracking can restore
					// it. The piece's state is then applied, the subreports are rendered for the
					// slice StartOffset to StartOffset+LayoutHeight, and the changed state is
					// saved back into the piece.
					if( _piece.SourceSection.HasSubReports() ) {
						bool restored = false;							
						if( _piece.HasSavedState )
						{
							CaptureSectionState(section);
							section.ApplyState(_piece.savedState);
							restored = true;
						}
						section.RenderSubReports( _piece.SectionInstanceId, _piece.SplitIndex, _piece.StartOffset, _piece.StartOffset + _piece.LayoutHeight, page);
						if( restored ) {
							_piece.savedState = section.SaveState(_piece.savedState);
						}
						// Section, list position and instance id are kept so the following split
						// pieces of the same instance get their pending subreports rendered below.
						subReportSections.Add(section);
						pieceIndexes.Add(i);
						execids.Add(_piece.SectionInstanceId);
					}
					renderedPieces.Add(_piece);
					pieces.RemoveAt(i);
					_piece.IsRendered = true;
					i --;
					count --;
				}
				else
				{
					// An unplaced piece stays for the next page with its split depth reset.
					_piece.SplitDepth = 0;
				}					
			}
			// For each subreport section, the pieces from the recorded position onward that share
			// its instance id render their pending subreports and take a fresh state snapshot. An
			// exception ends this step and the commit carries on.
			if( subReportSections.Count != 0 ) {
				try {
					for( int n = execids.Count , k = 0 ; k < n ; k ++ ) {
						Section subReportSection = (Section) subReportSections[k];
						uint execId = (uint) execids[k];
						int index = (int) pieceIndexes[k];
						for( int j = index, pieceCount = pieces.Count ; j < pieceCount ; j ++ ) {
							SectionPiece next = GetPiece(j);
							if( next.SectionInstanceId != execId ) {
								break;
							}
							subReportSection.RenderPendingSubReports(next.SectionInstanceId, next.SplitIndex, page);
							next.savedState = subReportSection.CreateState();
						}
					}
				}
				catch( System.Exception ) {
				}
			}
			// Running summaries, page summaries and the totals' page end are processed in this
			// order after all pieces are committed.
			owner.ResolveRunningSummaries( 0x70000000, -1, true );
			owner.ResolvePageSummaries();
			owner.totals.OnPageEnd();
			// Copies the current headers into the saved set so the next page can repeat them.
			SaveGroupHeaders();
			// Pairs with DrawRenderedPieces, which sets the flag back to false after drawing.
			IsLaidOut = true;
			EndStateTracking();
			// Cleared last because the steps above set it, so a finished commit does not by itself
			// force a fresh pass.
			state.NeedsRelayout = false;
		}
		/// <summary>
		/// Ignores page headers and footers; returns true for an empty list.
		/// </summary>
		public bool AllPiecesRendered() {
			int count = GetPieceCount();
			int i;
			for (i = 0; i < count; i++) {
				SectionPiece piece = GetPiece(i);
				switch (piece.SourceSection.Type)
				{
					case SectionType.PageHeader:
					case SectionType.PageFooter:
						continue;
				}
				if (!piece.IsLaidOut)
				{
					return false;
				}
			}
			return true;
		}
		public int GetPieceCount() {
			return pieces.Count;
		}
		public SectionPiece GetPiece(int index){
			return (SectionPiece) pieces[index];
		}

		public void AddPiece(SectionPiece piece){
			pieces.Add(piece);
		}
		/// <summary>
		/// Draws each laid-out, unfinished committed piece onto the page and removes every laid-out
		/// piece from renderedPieces. Returns true when a body piece with nonzero height was among
		/// them, which also marks the engine dirty.
		/// </summary>
		public bool DrawRenderedPieces() {
			int i, count;			
			SectionPiece piece;
			Section section;
			bool multiPageSection = false;
			// Set before BeginStateTracking; ResetResumeIndex at the end ensures the next
			// LayoutPieces starts from the first piece.
			state.NeedsRelayout = true;
			BeginStateTracking();
			count = renderedPieces.Count;
			var graphic = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero);
			RenderContext renderContext = new RenderContext();
			ClipRequest b = new ClipRequest();
			for (i = 0; i < count; i++) {
				piece = (SectionPiece) renderedPieces[i];
				section = piece.SourceSection;
				if (piece.IsLaidOut) {
					float pieceHeight = piece.GetLayoutHeight();
					// Any page header or footer, and any zero-height piece, does not count toward
					// the return value.
					if (piece.Kind != SectionType.PageHeader &&  piece.Kind != SectionType.PageFooter &&	pieceHeight != 0 ) {						
						multiPageSection = true;
					}
					if (!piece.IsFinished) {
						// The page footer is pinned to the bottom. Example: printableArea.Bottom
						// 10 and a piece 0.5 tall give Y 9.5, shifted right by Left only.
						if (object.ReferenceEquals(section, owner.PageFooterSection)) {
							renderContext.Bounds = piece.Bounds;
							renderContext.Bounds.Y = printableArea.Bottom - (piece.Bounds.Bottom - piece.Bounds.Top);
							renderContext.Bounds.Height = piece.Bounds.Height;
							renderContext.Bounds.Offset(printableArea.Left, 0f);
						} else {
							// Other pieces keep their laid-out position, moved from printable-area
							// coordinates to page coordinates.
							renderContext.Bounds = piece.Bounds;
							renderContext.Bounds.Offset(printableArea.Left, printableArea.Top);
						}
						System.Drawing.RectangleF area = renderContext.Bounds;
						renderContext.TargetPage = page;
						// StartY and EndY select the slice of the section to draw. Example: offset
						// 2 with layout height 3 draws 2 to 5.
						renderContext.StartY = piece.StartOffset;
						renderContext.EndY = piece.StartOffset + pieceHeight;
						// Only pieces with Flags bit 1 are drawn; the others are still removed
						// below.
						if ((piece.Flags & 1) != 0) {
							bool restored = false;
							if (piece.HasSavedState) {
								CaptureSectionState(section);
								section.ApplyState(piece.savedState);
								restored = true;
							}
							owner.report.SetCurrentSection(section);
							// Grouped sections are handed to CreateSummaryState instead of being
							// drawn here.
							if (section.isGrouped) {
								owner.CreateSummaryState( false , piece, renderContext );
							} else {
								// PrintSection runs only for the first slice, so a split section
								// fires it once, while Draw runs for every slice.
								if (piece.StartOffset == 0.0f) {
									owner.PrintSection(section, renderContext);
								}
								section.Draw(owner.graphicsCache, renderContext);						
								// Subreports are clipped to the piece area. ClipBounds takes the
								// piece's X and width, is moved down by the piece's top, and has
								// LayoutHeight as its height. The page clip is saved and restored
								// around the call so later drawing is not clipped.
								if (section.HasSubReports()) {
									b.SourceId = piece.SectionInstanceId;
									b.SectionKey = piece.SplitIndex;
									b.ClipPage = page;
									b.ClipStart = piece.StartOffset;							
									b.ClipBounds = printableArea;
									b.ClipBounds.X = renderContext.Bounds.X;
									b.ClipBounds.Width = renderContext.Bounds.Width;
									b.ClipBounds.Y += piece.Bounds.Top;
									b.ClipBounds.Height = piece.LayoutHeight;
									b.HasClip = true;
									page.SaveClip();							
									page.IntersectClip(area);
									section.RenderSubReportsInPage(b);
									page.RestoreClip();							
								}

								// Only the last slice of a split keeps NeedsEndCallback, so
								// cleanup and the deferred print happen once per section instance.
								if (piece.NeedsEndCallback)
								{
									if (section.HasSubReports())
										section.CleanupSubReports(piece.SectionInstanceId);
									owner.PrintSectionDeferred(section, renderContext);
								}
							}
							if (restored) {
								piece.savedState = section.SaveState(piece.savedState);
							}
						}
					}
					// Removing and stepping back keeps the loop on the piece that moved into slot
					// i.
					renderedPieces.RemoveAt(i);
					i--;
					count--;
				}
			}
			graphic.Dispose();
			// Flags the engine dirty when body content reached the page.
			if (multiPageSection) {
				dirty = true;
			}	
			// Cleared so the next page needs a new layout.
			IsLaidOut = false;			
			EndStateTracking();
			ResetResumeIndex();
			return multiPageSection;
		}
		/// <summary>
		/// A page starts: its pieces go to newPage, inside the margins left, top, right and bottom
		/// (inches). A changed printable area lays the pieces out again.
		/// </summary>
		internal void StartPage(Document.Page newPage, float left, float top, float right, float bottom) {
			// RectangleF equality compares values, so an unchanged area lets layout resume where
			// it stopped.
			if (RectangleF.FromLTRB(left, top, right, bottom) != printableArea) {
				state.NeedsRelayout = true;
			}
			SetPage(newPage, left, top, right, bottom);
		}
		/// <summary>
		/// The laid-out pieces are placed on newPage inside the given margins (inches).
		/// </summary>
		internal void SetPage(Document.Page newPage, float left, float top, float right, float bottom) {
			page = newPage;
			printableArea = RectangleF.FromLTRB(left, top, right, bottom);
		}
		internal System.Drawing.RectangleF GetPrintableArea() {
			return printableArea;
		}
		internal int GetDetailCount() {
			return state.DetailCount;
		}
		/// <summary>
		/// Unmarks the pieces of the given execution so CommitPendingPieces will not take them;
		/// their ExecutionId is kept.
		/// </summary>
		public void HidePiecesOfExec(uint execID2OfProcess) {
			int num;
			int count = GetPieceCount();
			for (num = 0; num < count; num++)
			{
				SectionPiece _piece = GetPiece(num);
				if (_piece.ExecutionId == execID2OfProcess)
				{
					_piece.IsLaidOut = false;
				}
			}
		}
		/// <summary>
		/// True when no body piece, pending or committed, has height and every pending body piece
		/// is laid out. Page headers and footers are ignored in both lists.
		/// </summary>
		public bool IsEmptyLayout() {
			SectionPiece _piece;
			{
				int count = GetPieceCount();
				int i;
				for (i = 0; i < count; i++) {
					_piece = GetPiece(i);
					switch (_piece.SourceSection.Type)
					{
						case SectionType.PageHeader:
						case SectionType.PageFooter:
							continue;
					}
					// A piece that is not yet laid out counts as content still to come.
					if ((_piece.LayoutHeight != 0) || !_piece.IsLaidOut)
					{
						return false;
					}
				}
			}
			{
				// Committed pieces are judged by height alone.
				int count = renderedPieces.Count;
				int i;
				for (i = 0; i < count; i++) {
					_piece = (SectionPiece) renderedPieces[i];
					switch (_piece.SourceSection.Type)
					{
						case SectionType.PageHeader:
						case SectionType.PageFooter:
							continue;
					}
					if (_piece.LayoutHeight != 0)
						return false;
				}
			}
			return true;
		}
		public bool IsPageFull()	{
			return state.PageFull;
		}
		public bool IsDirty() {
			return dirty;
		}
		/// <summary>
		/// Opens a state-tracking bracket. It bumps owner.CurrentColumn and clears every section's
		/// capture, so CaptureSectionState snapshots each section at most once per bracket. Must be
		/// paired with EndStateTracking.
		/// </summary>
		private void BeginStateTracking()		{
			owner.CurrentColumn++;
			{
				int count = owner.Sections.Count;
				int i;
				for (i = 0; i < count; i++) {
					Section grp = owner.Sections[i];
					grp.isFormatted = false;
					grp.savedState = null;
				}
			}
		}
		/// <summary>
		/// With no saved set, current headers become null too. Otherwise both arrays are expected
		/// to exist with the same length, as InsertSection allocates them together.
		/// </summary>
		private void RestoreGroupHeaders()
		{
			if (savedGroupHeaders == null)
			{
				currentGroupHeaders = null;
				return;
			}
			savedGroupHeaders.CopyTo(currentGroupHeaders, 0);
		}
		/// <summary>
		/// Mirror of RestoreGroupHeaders, copying current into saved.
		/// </summary>
		private void SaveGroupHeaders()
		{
			if (currentGroupHeaders == null)
			{
				savedGroupHeaders = null;
				return;
			}
			currentGroupHeaders.CopyTo(savedGroupHeaders, 0);
		}
		private void ClearRenderedPieces()
		{
			renderedPieces.Clear();
		}
		/// <summary>
		/// On the first call for a section in a bracket, its live state is stored so
		/// EndStateTracking can put it back. Every pending piece of that section still lacking a
		/// snapshot is also given the current state, before ApplyState overwrites it.
		/// </summary>
		private void CaptureSectionState(Section section) {
			if (!section.isFormatted)
			{
				section.savedState = section.CreateState();
				section.isFormatted = true;
			}
			{
				SectionPiece piece;
				int i;
				int count = pieces.Count;
				for (i = 0; i < count; i++) {
					piece = GetPiece(i);
					// Only pieces without a snapshot are filled; existing snapshots are kept.
					if (!piece.HasSavedState && object.ReferenceEquals(section, piece.SourceSection))
					{
						piece.savedState = piece.SourceSection.CreateState();
						piece.HasSavedState = true;
					}
				}
			}
		}
		/// <summary>
		/// Closes the bracket: undoes the CurrentColumn bump and reapplies each captured live
		/// state, reversing every ApplyState made since BeginStateTracking.
		/// </summary>
		private void EndStateTracking() {
			owner.CurrentColumn--;
			{
				int count = owner.Sections.Count;
				int i;
				for (i = 0; i < count; i++) {
					Section grp = owner.Sections[i];
					if (grp.isFormatted)
					{
						if (grp.savedState != null)
						{
							grp.ApplyState(grp.savedState);
							grp.savedState = null;
						}
						grp.isFormatted = false;
					}
				}
			}
		}
		internal bool NeedsRelayout() {
			return state.NeedsRelayout;
		}		
		/// <summary>
		/// Reloads each piece's column break from its section, undoing the marks set by
		/// MarkGroupHeadersForColumnBreak.
		/// </summary>
		internal void SyncNewColumnState()
		{
			for( int count = GetPieceCount(), i = 0; i < count ; i ++ ) {
				GetPiece(i).ColumnBreakMode = GetPiece(i).SourceSection.newColumn;
			}
		}
		/// <summary>
		/// Runs a layout pass. A fresh pass (ResumeIndex 0) resets the cursor, drops stale repeat
		/// copies and merges split continuations back into their originals. It then calls
		/// LayoutPiece from the first unclaimed piece until the page is full, restarting when
		/// LayoutPiece returns true. Afterwards it places the page footer, records lastBottom,
		/// draws ready pieces at once unless flow is suppressed, counts details and snapshots piece
		/// states.
		/// </summary>
		internal void LayoutPieces() {
			RenderContext b = new RenderContext();
			ClipRequest a = new ClipRequest();
			RenderContext c = new RenderContext();
			ClipRequest d = new ClipRequest();
			BeginStateTracking();
			SectionPiece piece;
			int i , count;
			Section section;
			// Set once LayoutPiece asks for a restart. Later passes then keep repeat claims and
			// group headers and skip the clean-up and merge steps, so the repeat copies just
			// inserted survive.
			bool sectionFirstFromablePage = false;
			int x;
			bool restart;
			do {
				restart = false;
				// A pending relayout turns this call into a fresh pass from the first piece.
				if (state.NeedsRelayout) {
					state.NeedsRelayout = false;
					state.ResumeIndex = 0;
				}
				if( state.ResumeIndex == 0 ) {
					if (!owner.IsRendering()) {
						layoutPassCount++;
					}
					if (!sectionFirstFromablePage) {
						ResetRepeatMappings();					
					}

					lastBottom = 0;
					// Cursor starts at the top of the printable area. Example: Top 1, Bottom 10
					// and bottomMargin 0.5 give RemainingHeight 8.5 with CurrentY 0.
					state.RemainingHeight = printableArea.Bottom - printableArea.Top - bottomMargin;
					state.InitialHeight = state.RemainingHeight;
					state.PageFull = false;				
					state.ColumnIndex = 0;
					state.IsContinuation = continueOnNewPage;
					state.NeedsColumnReset = true;
					state.IsInColumnFlow = false;
					state.KeepTogetherDepth = 0;
					state.KeepTogetherDetailCount = 0;
					state.KeepTogetherPending = false;
					state.ColumnTop = state.ColumnMaxY = state.TallestInRow = state.CurrentY = 0;
					state.DetailCount = 0;
					// Column settings are reloaded from the owner on every fresh pass.
					state.IsColumnLayout = owner.HasMultipleColumns();
					state.ColumnCount = owner.ColumnCount;
					state.ColumnSpacing = owner.ColumnWidth;
					state.Direction = owner.ColumnFlow;
					
					if (!sectionFirstFromablePage) {
						RestoreGroupHeaders();
					}
				}
				count = GetPieceCount();
				x = count;
				// x becomes the first piece owned by this or a later execution, or unclaimed. From
				// x on, every piece is made unclaimed and unplaced; if none qualifies, x stays at
				// count and nothing is laid out.
				if( state.ResumeIndex == 0 ) {
					for (i = 0; i < count; i++) {
						piece = GetPiece(i);
						if (piece.ExecutionId >= owner.ExecSubId || piece.ExecutionId == UnassignedId) {
							x = i;
							for (; i < count; i++) {
								GetPiece(i).IsLaidOut = false;
								GetPiece(i).ExecutionId = UnassignedId;
							}
							break;
						}
					}
					// Unfinished repeat copies and already rendered pieces are removed, since the
					// repeat-header inserts recreate what is needed.
					if (!sectionFirstFromablePage) {
						for (i = x; i < count; i++) {
							piece = GetPiece(i);
							if (piece.IsRepeatCopy || piece.IsRendered) {
								if (!piece.IsFinished) {
									pieces.RemoveAt(i);
									i--;
									count--;
								}
							}					
						}
						// Each unfinished piece that does not force a page break is reset to cover
						// the rest of its section. Example: offset 2 of a section 5 tall gives
						// LayoutHeight 3. Following pieces with the same instance id are earlier
						// continuations; they are merged back, and their end callback passes to
						// this piece.
						for (i = x; i < count; i++) {
							piece = GetPiece(i);
							if (!piece.IsFinished && !piece.ForcesPageBreak) {
								piece.LayoutHeight = piece.FullHeight - piece.StartOffset;
								if (piece.LayoutHeight < 0) {
									piece.LayoutHeight = 0;
								}
								piece.SplitPosition = -1;

								for (int j = i + 1; j < count; ) {
									if (GetPiece(j).SectionInstanceId != piece.SectionInstanceId) {
										break;
									}
									SectionPiece temp = GetPiece(j);
									piece.NeedsEndCallback = temp.NeedsEndCallback;
									pieces.RemoveAt(j);
									count--;
								}							
								// A placed zero-height piece is dropped, except a group footer,
								// which still closes its group.
								if (GetPiece(i).IsLaidOut && GetPiece(i).LayoutHeight == 0 && GetPiece(i).Kind != SectionType.GroupFooter) {
									pieces.RemoveAt(i);
									i--;
									count--;
								}							
							}
							if( ! piece.IsFinished )
							{
								piece.SplitPosition = -1;
							}						
							piece.IsLaidOut = false;
						}
					}
				}
				// A resumed pass continues at the piece that did not fit last time.
				if( state.ResumeIndex != 0 ) {
					x = state.ResumeIndex;
				}
				// count is re-read after each piece because LayoutPiece can insert continuations
				// and repeat headers.
				for (i = x; i < count; i++)
				{
					if (state.PageFull) {
						break;
					}
					bool blkRepeat = LayoutPiece(i);
					if (blkRepeat)
					{
						sectionFirstFromablePage = true;
						restart = true;
						break;
					}
					count = pieces.Count;
				}
			} while (restart);
			// The next call resumes here: the piece that filled the page, or count when all pieces
			// were placed.
			state.ResumeIndex = i;
				
			if (owner.PageFooterSection != null)
			{
				// The backward search for the page footer gives up after passing more than this
				// many laid-out pieces.
				const int maxLaidOutPieces = 3;
				int cap = 0;
				int j;
				int num = pieces.Count;
				bool found = false;
				for (j = num - 1; j >= 0 ; j--)
				{
					piece = GetPiece(j);                                        
					if (System.Object.ReferenceEquals(piece.SourceSection, owner.PageFooterSection)) 
					{
						found = true;
						break;
					}                   					                                                        
					if (piece.IsLaidOut)
					{
						cap++;
					}
					if (cap > maxLaidOutPieces)
					{
						break;
					}
				}
				// The footer spans the full width and sits at the bottom. Example: printable
				// height 9 and a footer 0.5 tall give Y 8.5.
				if (found) {
					piece = GetPiece(j);
					piece.IsLaidOut = true;
					piece.Bounds.X = 0f;
					piece.Bounds.Width = availableWidth;
					piece.Bounds.Y = printableArea.Height - piece.GetLayoutHeight();
					piece.Bounds.Height = piece.GetLayoutHeight();

					section = piece.SourceSection;
					// Pending subreports in the footer are formatted from the cursor into the
					// remaining height; a page footer also adds its own full height.
					if (section.HasPendingSubReports()) {
						LayoutRequest request = new LayoutRequest();
						request.SourceId = piece.SectionInstanceId;						
						request.SectionKey = piece.SplitIndex;
						request.TargetPage = page;						
						request.StartOffset = piece.StartOffset;
						request.Bounds = printableArea;
						request.Bounds.Y += state.CurrentY;
						request.Bounds.Height = state.RemainingHeight;
						if (section.Type == SectionType.PageFooter) {
							request.Bounds.Height += piece.FullHeight;
						}
						request.IsNewPageContinuation = state.IsContinuation || section.Type == SectionType.PageFooter;
						section.FormatSubReports(owner.report, request);
					}
				}
			}			
			// When the stopping piece was placed with Flags bit 2, lastBottom follows the cursor.
			// DownAcross flow takes the deepest column, and an unfinished AcrossDown row adds its
			// tallest cell.
			if (i != count && GetPiece(i).IsLaidOut && (GetPiece(i).Flags & 2) != 0) {
				lastBottom = state.CurrentY;
				if (state.IsInColumnFlow) {
					if (state.Direction == ColumnDirection.DownAcross) {
						if (state.ColumnMaxY > state.CurrentY) {
							lastBottom = state.ColumnMaxY;
						}
					} else if (state.ColumnIndex != 0) {
						lastBottom += state.TallestInRow;
					}
				}
			}									
			// Immediate drawing, first phase, skipping a leading page header. A piece qualifies
			// when it is placed with a snapshot, the next piece is placed, and the last piece has
			// no snapshot. Column layouts draw only in the first column, in single-column layouts,
			// or for non-repeating sections that do not follow a repeating group header.
			if (!owner.keepGoing && !suppressFlow) {
				int idx = 0;
				if( count > 0 && GetPiece(0).SourceSection.Type == SectionType.PageHeader ) {
					idx ++;
				}
				for (; idx < count - 1; idx++) {
					piece = GetPiece(idx);
					if (count > idx + 1 && piece.IsLaidOut && piece.HasSavedState && GetPiece(idx + 1).IsLaidOut && !GetPiece(count - 1).HasSavedState
						&& piece.Kind != SectionType.PageHeader && piece.Kind != SectionType.PageFooter) {

						if (state.ColumnIndex == 0 || state.ColumnCount == 1 || (piece.SourceSection.repeatStyle == RepeatStyle.None && (
							piece.SourceSection.Type != SectionType.Detail || idx == 0 ||
							GetPiece(idx - 1).SourceSection.Type != SectionType.GroupHeader ||
							GetPiece(idx - 1).SourceSection.repeatStyle == RepeatStyle.None))) {
							bool blocked = false;
							// A group header is blocked when any enclosing level with a repeat
							// style has no finished piece before it. Example: a level 2 header
							// whose level 1 repeats with nothing finished stops the loop at k 1,
							// short of 2, so it is blocked.
							if (piece.Kind == SectionType.GroupHeader) {
								int k; 
								for (k = 0; k < piece.SourceSection.groupLevel; k++) {
									Section enclosingHeader = owner.Sections[k + owner.groupHeaderStart];
									if (enclosingHeader.repeatStyle != RepeatStyle.None) {
										int l;
										for (l = 0; l < idx; l++) {
											if (object.ReferenceEquals(GetPiece(l).SourceSection, enclosingHeader) && GetPiece(l).IsFinished) {
												break;
											}
										}
										if (l == idx) {
											break;
										}
									}
								}
								blocked = k != piece.SourceSection.groupLevel;
							}
							if (!blocked && !piece.IsFinished && piece.IsLaidOut) {
								// The live state is stored, the piece's state applied, the piece
								// drawn, and the live state reapplied, so drawing leaves the
								// section as it found it.
								SharedState oldSaveState = null;
								section = piece.SourceSection;
								
								oldSaveState = section.CreateState();
								if (piece.savedState != null)
									section.ApplyState(piece.savedState);

								b.Bounds = piece.Bounds;
								b.Bounds.Offset(printableArea.Left, printableArea.Top);
								b.TargetPage = page;
								b.StartY = piece.StartOffset;
								b.EndY = piece.StartOffset + piece.GetLayoutHeight();
								// Grouped sections store their state back into the piece before
								// CreateSummaryState handles them.
								if (section.isGrouped) {
									if (piece.savedState != null)
										piece.savedState = section.SaveState(piece.savedState);
									owner.CreateSummaryState(false, piece, b);
								}
								else if ((piece.Flags & 1) != 0) {
									owner.report.SetCurrentSection(section);
									if (piece.StartOffset == 0) {
										owner.PrintSection(section, b);
									}
									// Totals are told of the placement by the section's index
									// before it is drawn.
									if (owner.totals != null && owner.Sections != null)
										owner.totals.OnSectionPlaced(owner.Sections.IndexOf(section));
									section.Draw(owner.graphicsCache, b);
									if (section.HasSubReports()) {
										a.SourceId = piece.SectionInstanceId;
										a.SectionKey = piece.SplitIndex;
										a.ClipPage = page;
										a.ClipStart = piece.StartOffset;
										a.ClipBounds = printableArea;
										a.ClipBounds.X = b.Bounds.X;
										a.ClipBounds.Width = b.Bounds.Width;
										a.ClipBounds.Y += piece.Bounds.Top;
										a.ClipBounds.Height = piece.LayoutHeight;
										a.HasClip = true;
										page.SaveClip();
										System.Drawing.RectangleF area = piece.Bounds;
										area.Offset(printableArea.Left, printableArea.Top);
										page.IntersectClip(area);
										section.RenderSubReportsInPage(a);
										page.RestoreClip();
									}
									if (piece.NeedsEndCallback)
									{
										if (section.HasSubReports())
											section.CleanupSubReports(piece.SectionInstanceId);
										owner.PrintSectionDeferred(section, b);
									}
								}
								// Marked finished so DrawRenderedPieces and later passes do not
								// draw it again.
								piece.IsFinished = true;
								if (oldSaveState != null)
								{
									section.ApplyState(oldSaveState);
								}
							}
						}
					}
				}
				// The second phase runs only when no piece before x comes from a dirty section.
				bool notFirst = false;
				for (i = 0; i < x; i++) {
					if (GetPiece(i).SourceSection.isDirty) {
						notFirst = true;
					}
				}
				if (!notFirst) {
					// Second phase: placed, unfinished pieces without a snapshot are drawn from x
					// onward. The same column and header blocking rules apply, and repeating
					// sections are drawn only in the first column.
					for (i = x; i < count; i++) {
						piece = GetPiece(i);
						if (piece.Kind == SectionType.PageHeader ||
							piece.Kind == SectionType.PageFooter) {
							continue;
						}
						if (state.ColumnIndex == 0 || state.ColumnCount == 1 || (piece.SourceSection.repeatStyle == RepeatStyle.None &&
							(piece.SourceSection.Type != SectionType.Detail || i == 0
							|| GetPiece(i - 1).SourceSection.Type != SectionType.GroupHeader ||
							GetPiece(i - 1).SourceSection.repeatStyle == RepeatStyle.None))) {
							if (piece.SourceSection.repeatStyle == RepeatStyle.None || state.ColumnIndex == 0) {
								if (piece.Kind == SectionType.GroupHeader) {
									int k;
									for (k = 0; k < piece.SourceSection.groupLevel; k++) {
										Section enclosingHeader = owner.Sections[k + owner.groupHeaderStart];
										if (enclosingHeader.repeatStyle != RepeatStyle.None) {
											int l;
											for (l = 0; l < i; l++) {
												if (object.ReferenceEquals(GetPiece(l).SourceSection, enclosingHeader) && GetPiece(l).IsFinished) {
													break;
												}
											}
											if (l == i) {
												break;
											}
										}
									}
									if (k != piece.SourceSection.groupLevel) {
										continue;
									}
								}
								if (!piece.HasSavedState && !piece.IsFinished && piece.IsLaidOut) {
									section = piece.SourceSection;
									c.Bounds = piece.Bounds;
									c.Bounds.Offset(printableArea.Left, printableArea.Top);
									c.TargetPage = page;
									c.StartY = piece.StartOffset;
									c.EndY = piece.StartOffset + piece.GetLayoutHeight();
									if (section.isGrouped) 
									{		
										owner.CreateSummaryState(false, piece, c);
									}
									else if ((piece.Flags & 1) != 0)
									{
										owner.report.SetCurrentSection(section);
										if (piece.StartOffset == 0)
										{
											owner.PrintSection(section, c);
										}
										// A zero-height slice skips Draw, but PrintSection and the
										// subreports still run.
										if (piece.LayoutHeight != 0) {
											section.Draw(owner.graphicsCache, c);
										}
										if (section.HasSubReports()) {
											d.SourceId = piece.SectionInstanceId;
											d.SectionKey = piece.SplitIndex;
											d.ClipPage = page;
											d.ClipStart = piece.StartOffset;

											d.ClipBounds = printableArea;
											d.ClipBounds.X = c.Bounds.X;
											d.ClipBounds.Width = c.Bounds.Width;
											d.ClipBounds.Y += piece.Bounds.Top;
											d.ClipBounds.Height = piece.LayoutHeight;
											d.HasClip = true;
											page.SaveClip();
											System.Drawing.RectangleF area = piece.Bounds;
											area.Offset(printableArea.Left, printableArea.Top);
											page.IntersectClip(area);
											section.RenderSubReportsInPage(d);
											page.RestoreClip();
										}
										if (piece.NeedsEndCallback)
										{
											if (section.HasSubReports())
												section.CleanupSubReports(piece.SectionInstanceId);
											owner.PrintSectionDeferred(section, c);
										}
									}
									piece.IsFinished = true;

									// Continuations of a piece just finished move one level up in
									// split depth.
									for (int l = i + 1; l < count; l++) {											
										if (GetPiece(l).SectionInstanceId != piece.SectionInstanceId) {
											break;
										}
										GetPiece(l).SplitDepth--;
									}
								}
							}
						}
					}
				}
			}
			// Placed details feed GetDetailCount. Unfinished body pieces, or pieces with
			// subreports, that lack a snapshot get one now, so commit and drawing reapply this
			// state.
			for (i = x; i < count; i++) {
				piece = GetPiece(i);
				if (piece.Kind == SectionType.Detail && piece.IsLaidOut) {
					state.DetailCount++;
				}
				if (piece.Kind != SectionType.PageHeader && piece.Kind != SectionType.PageFooter && 
					!piece.HasSavedState) {
					if (!piece.IsFinished || piece.SourceSection.HasSubReports()) {
						piece.savedState = piece.SourceSection.CreateState();
						piece.HasSavedState = true;			
					}
				}
			}
			EndStateTracking();
		}
		/// <summary>
		/// Scans pieces up to maxIndex. An unplaced, unfinished group-level header not already
		/// breaking before gets Before, or BeforeAfter when it was After. Returns true, and forces
		/// a relayout, only when a placed group header appears earlier in the scan. Example: a
		/// placed header at 0 and a marked one at 3 return true.
		/// </summary>
		private bool MarkGroupHeadersForColumnBreak(int maxIndex) {
			int i;
			int groupCount = 0;
			bool blkRepeat = false;
			for (i = 0; i <= maxIndex; i++) {
				SectionPiece piece = GetPiece(i);
				if (piece.IsLaidOut) {
					if (piece.Kind == SectionType.GroupHeader) {
						groupCount++;
					}
				} else if (piece.Kind == SectionType.GroupHeader && piece.IsGroupLevel
					&& !piece.IsFinished && piece.ColumnBreakMode != NewColumn.Before && piece.ColumnBreakMode != NewColumn.BeforeAfter) {
						if (piece.ColumnBreakMode == NewColumn.After) {
							piece.ColumnBreakMode = NewColumn.BeforeAfter;
						} else {
							piece.ColumnBreakMode = NewColumn.Before;
						}
						if (groupCount > 0) {
							blkRepeat = true;
						}
				}
			}
			if (blkRepeat) {
				state.NeedsRelayout = true;
			}
			return blkRepeat;
		}
		/// <summary>
		/// Lays out a piece of section
		/// </summary>
		/// <param name="pieceIndex">piece index in the layout collection</param>
		/// <returns>true when the layout has to be started again</returns>
		private bool LayoutPiece(int pieceIndex) {
			SectionPiece piece;
			Section section;
			SectionType typ;
			NewPage newPage;
			NewColumn newColumn;
			bool mustFit;
			GroupKeepTogether groupOption;
			float layoutSpace;
			float pieceHeight;
			bool blkRepeat;
			bool columnIncr;
			float boundary;
			bool capacityLimited = false;
			bool acrossDown;
			// Captured on entry and restored at the top of every retry, so moving to another
			// column does not count the same header twice.
			int keepTogetherDepth = state.KeepTogetherDepth;
			// Each continue retries the same piece after the cursor moved to a new column or row;
			// break ends placement.
			while (true) {
				state.KeepTogetherDepth = keepTogetherDepth;
				piece = GetPiece(pieceIndex);
				section = piece.SourceSection;
				typ = piece.Kind;
				newPage = piece.PageBreakMode;
				newColumn = piece.ColumnBreakMode;
				mustFit = piece.MustFitOnPage;
				groupOption = piece.GroupKeepMode;
				bool skip = false;
				// Inserting page repeat headers ahead of this piece makes the caller restart the
				// pass.
				skip = InsertPageRepeatHeaders();
				if (skip) {
					return true;
				}
				// Keep-together is tracked for real headers, and for repeat copies in the first
				// column of a continued page.
				if (typ == SectionType.GroupHeader) {
					if (!piece.IsRepeatCopy || (state.ColumnIndex == 0 && state.IsContinuation)) {
						if (groupOption != GroupKeepTogether.None && state.IsContinuation == false) {
							// FirstDetail keeps the header pending until the next detail. Other
							// modes deepen the keep-together on the header's first slice (offset
							// 0, or -1 when visible); group-level headers also count.
							if (groupOption == GroupKeepTogether.FirstDetail) {
								state.KeepTogetherPending = true;
							} else if ((section.IsVisible() && piece.StartOffset == -1) || piece.StartOffset == 0) {							
								state.KeepTogetherDepth++;
								if (piece.IsGroupLevel) {
									state.KeepTogetherDetailCount++;
								}
							}
						} else if (state.KeepTogetherDepth > 0) {
							if ((section.IsVisible() && piece.StartOffset == -1) || piece.StartOffset == 0) {
								state.KeepTogetherDepth++;
								if (piece.IsGroupLevel) {
									state.KeepTogetherDetailCount++;
								}
							}						
						}
					}
				}
				switch (typ) {
					case SectionType.PageHeader:
					case SectionType.PageFooter:
						break;
					default:
						// Break-before checks apply only to a section's first slice.
						if (piece.StartOffset == 0) {
							// A page break before, outside a continued page and not on a repeat
							// copy, ends the page without placing the piece, so it starts the next
							// page.
							if (newPage == NewPage.Before || newPage == NewPage.BeforeAfter) {
								if (!piece.IsRepeatCopy && state.IsContinuation == false) {
									state.PageFull = true;
									return false;
								}
							}
							// A column break before applies only after the column holds content
							// (NeedsColumnReset false). A flowing piece first enters column flow
							// at the cursor.
							if (state.IsColumnLayout) {
								if (newColumn == NewColumn.Before ||
									newColumn == NewColumn.BeforeAfter) {
									if (state.NeedsColumnReset == false) {
										if (state.IsColumnLayout && state.IsInColumnFlow == false) {
											if (typ == SectionType.Detail ||
												((typ == SectionType.GroupHeader ||
												typ == SectionType.GroupFooter) && piece.AllowsColumnFlow)) {
												state.IsInColumnFlow = true;
												state.ColumnTop = state.CurrentY;
												state.ColumnMaxY = state.CurrentY;
												state.TallestInRow = 0;
												state.ColumnIndex = 0;
											}
										}
										// DownAcross: a used column is left for the next one, or
										// the page ends on the last column. The cursor returns to
										// ColumnTop and regains the height used. Example:
										// ColumnTop 1, CurrentY 4 and RemainingHeight 5 become
										// CurrentY 1 and RemainingHeight 8.
										if (state.Direction == ColumnDirection.DownAcross) {
											if (state.CurrentY != state.ColumnTop) {
												if (state.ColumnIndex == state.ColumnCount - 1) {
													state.PageFull = true;
													return false;
												}
												state.ColumnIndex++;
												state.NeedsColumnReset = true;
												if (state.CurrentY > state.ColumnMaxY) {
													state.ColumnMaxY = state.CurrentY;
												}
												// The height given back is exactly what this column
												// consumed below ColumnTop.
												state.RemainingHeight += (state.CurrentY - state.ColumnTop);
												state.CurrentY = state.ColumnTop;											
												InsertColumnRepeatHeaders(pieceIndex);
												if (state.KeepTogetherDetailCount != 0) {
													if (MarkGroupHeadersForColumnBreak(pieceIndex)) {
														return true;
													}
												}
												continue;
											}
										} else {
											// AcrossDown: a break finishes the current row by
											// moving the cursor down by the tallest cell.
											if (state.ColumnIndex != 0) {
												state.ColumnIndex = 0;
												state.RemainingHeight -= state.TallestInRow;
												state.CurrentY += state.TallestInRow;
												state.ColumnTop = state.CurrentY;
												state.TallestInRow = 0;
												InsertColumnRepeatHeaders(pieceIndex);
												continue;
											}
										}
									}
								}
							}
						}
						break;
				}
				// A non-flowing piece ends column flow.
				if (state.IsInColumnFlow) {
					bool skipColumnIncr = false;
					if (typ != SectionType.Detail) {
						if (typ == SectionType.GroupHeader || typ == SectionType.GroupFooter) {
							if (!piece.AllowsColumnFlow) {
								skipColumnIncr = true;
							}
						} else {
							skipColumnIncr = true;
						}
					}
					if (skipColumnIncr) {
						state.IsInColumnFlow = false;
						if (state.Direction == ColumnDirection.DownAcross) {
							// DownAcross continues below the deepest column. Example: ColumnMaxY
							// 6, CurrentY 3 and RemainingHeight 7 become CurrentY 6 and
							// RemainingHeight 4.
							state.RemainingHeight += (state.CurrentY - state.ColumnMaxY);
							state.CurrentY = state.ColumnMaxY;
							state.ColumnIndex = 0;
							state.NeedsColumnReset = true;
						} else {
							// AcrossDown closes a partly filled row only when it holds a cell or
							// has height.
							if (state.ColumnIndex != 0 || state.TallestInRow != 0) {																					
								state.RemainingHeight -= state.TallestInRow;
								state.CurrentY += state.TallestInRow;
								state.ColumnIndex = 0;							
								state.NeedsColumnReset = true;
							}
						}
					}
				}
				// -1 means the subreports were not formatted; otherwise it holds the height they
				// were given, compared further on.
				layoutSpace = -1;
				piece.SplitsAcross = false;
				// Subreports are formatted into the space below the cursor; pending parts mark the
				// piece as spanning. Growth is added to LayoutHeight. Example: section height 5
				// against FullHeight 2 with LayoutHeight 2 gives 5 and 5.
				if (section.HasSubReports() && (!piece.IsFinished)) {
					bool restored = false;
					if (piece.HasSavedState) {
						CaptureSectionState(section);
						section.ApplyState(piece.savedState);
						restored = true;
					}
					if (section.HasVisibleSubReport()) {
						LayoutRequest a = new LayoutRequest();
						a.SourceId = piece.SectionInstanceId;
						a.SectionKey = piece.SplitIndex;
						a.TargetPage = page;
						a.StartOffset = piece.StartOffset;
						a.Bounds = printableArea;
						a.Bounds.Y += state.CurrentY;
						a.Bounds.Height = state.RemainingHeight;
						layoutSpace = state.RemainingHeight;
						a.IsNewPageContinuation = state.IsContinuation;
						section.FormatSubReports(owner.report, a);
						if (section.HasSubReports() && section.HasPendingSubReports()) {
							piece.SplitsAcross = true;
						}
						// The delta is taken before FullHeight is overwritten on the next line.
						piece.LayoutHeight += section.Height - piece.FullHeight;
						piece.FullHeight = section.Height;
						if (piece.LayoutHeight == 0 && (piece.FullHeight - piece.StartOffset) > 0) {
							piece.LayoutHeight = piece.FullHeight - piece.StartOffset;
						}
					}
					if (restored) {					
						piece.savedState = section.SaveState(piece.savedState);					
					}
				}
				pieceHeight = piece.GetLayoutHeight();
				// A must-fit piece that is too tall or spans subreports moves to the next
				// DownAcross column when one is free and the column holds content; otherwise the
				// page ends. Continued pages skip the check. It applies in single-column layouts,
				// in used columns, in AcrossDown, or for non-flowing headers and footers.
				if (mustFit) {
					if ((state.ColumnCount == 1 || !state.NeedsColumnReset || state.Direction != ColumnDirection.DownAcross ||
						(!piece.AllowsColumnFlow && (
						piece.Kind == SectionType.GroupHeader ||
						piece.Kind == SectionType.GroupFooter ||
						piece.Kind == SectionType.ReportFooter)))) {
						if (state.IsContinuation == false) {
							if ((pieceHeight > state.RemainingHeight) || piece.SplitsAcross) {
								if (state.IsInColumnFlow && state.Direction == ColumnDirection.DownAcross &&
									state.ColumnIndex != state.ColumnCount - 1 && state.CurrentY != state.ColumnTop) {
									state.ColumnIndex++;
									if (state.CurrentY > state.ColumnMaxY) {
										state.ColumnMaxY = state.CurrentY;
									}
									state.RemainingHeight += (state.CurrentY - state.ColumnTop);
									state.CurrentY = state.ColumnTop;
									state.NeedsColumnReset = true;
									// Marking the new column as a continuation lets the piece be
									// placed there even if still too tall, so it does not keep
									// moving.
									state.IsContinuation = true;
									if (state.KeepTogetherDetailCount != 0 && MarkGroupHeadersForColumnBreak(pieceIndex)) {
										return true;
									}
									InsertColumnRepeatHeaders(pieceIndex);
									continue;
								} else {
									state.PageFull = true;
									return false;
								}
							}
						}
					}
				}
				// The first flowing piece starts column flow at the cursor with an empty row.
				if (state.IsColumnLayout && !state.IsInColumnFlow) {
					if (typ == SectionType.Detail ||
						((typ == SectionType.GroupHeader || typ == SectionType.GroupFooter) && piece.AllowsColumnFlow)) {
						state.IsInColumnFlow = true;
						state.ColumnTop = state.CurrentY;
						state.ColumnMaxY = state.CurrentY;
						state.TallestInRow = 0;
						state.ColumnIndex = 0;
					}
				}
				blkRepeat = false;
				columnIncr = false;
				boundary = 0;
				// An already drawn piece keeps its earlier split. It still ends the page
				// (blkRepeat) or moves column when its full height exceeds the remaining space.
				if (piece.IsFinished) {
					blkRepeat = piece.SplitPosition != -1 &&
						piece.FullHeight > state.RemainingHeight;
					columnIncr = (piece.FullHeight > state.RemainingHeight &&
						state.IsInColumnFlow);
					boundary = piece.SplitPosition;
				} 
				else if (typ != SectionType.PageFooter) {
					// An unfinished piece needs a split boundary when it is too tall, spans
					// subreports, or its section lists page break positions.
					if ((pieceHeight > state.RemainingHeight) || (piece.SplitsAcross) || (section.pageBreakPositions != null && section.pageBreakPositions.Count != 0)) {
						/* the piece use the remainder space*/
						capacityLimited = false;
						section = piece.SourceSection;
						bool restored = false;
						if (piece.HasSavedState) {
							CaptureSectionState(section);
							section.ApplyState(piece.savedState);
							restored = true;
						}
						float pos = piece.StartOffset;
						capacityLimited = false;
						// The section proposes the next break from pos within the remaining height
						// and reports whether its capacity limited the choice.
						boundary = section.GetNextBreakPosition(pos, state.RemainingHeight, ref capacityLimited);
						// A capacity-limited first slice with a zero boundary on a fresh page
						// cannot start here, so the page ends.
						if( pos == 0) {
							if( capacityLimited && boundary == 0 && state.IsContinuation == false ) {							
								state.PageFull = true;
								return false;							
							}
						}

						// For spanning subreports, the boundary is limited by the section's lowest
						// content. Content taller than the space is cut at the page bottom;
						// otherwise the split lands on that content bottom.
						if (piece.SplitsAcross && section.maxContentBottom != -1 &&
							((boundary > section.maxContentBottom && section.maxContentBottom >= piece.StartOffset) || 
							boundary < 0)) {
							if (state.IsContinuation == false && section.maxContentBottom == 0) {
								state.PageFull = true;
								return false;
							}
							// Cut at the page bottom when the content below the offset exceeds the
							// space.
							if (section.maxContentBottom - piece.StartOffset > state.RemainingHeight) {
								boundary = piece.StartOffset + state.RemainingHeight;
							} else if (section.maxContentBottom > piece.StartOffset && (section.isLastBottomAbsolute || boundary < 0)) {
								boundary = section.maxContentBottom;
							}
						} else if (boundary > piece.FullHeight) {
							boundary = -1;
						}
						// A section that cannot grow never splits beyond its full height.
						if (!section.CanGrow && boundary > piece.FullHeight) {
							boundary = -1;
						}
						// -2 routes to the cut-position path below; this happens when more than
						// the fixed 2.7777777f would be left unused and the piece is taller than
						// the printable area.
						if( boundary > 0 && state.RemainingHeight - boundary > 2.7777777f && capacityLimited == false &&
							pieceHeight > printableArea.Height) {
							boundary = -2; // avoiding overhead layouting
						}
						// A cut position at the bottom of the free space is preferred over the
						// proposed boundary for pieces not required to fit.
						if (boundary > 0 && piece.MustFitOnPage == false && capacityLimited == false) {
							float nextBark = section.FindCutPosition(pos + state.RemainingHeight);
							if (nextBark != -1) {
								boundary = -2;
							}
						}
						// A positive boundary is taken as the split, and the page continues after
						// this slice.
						if (boundary > 0) {
							piece.SplitPosition = boundary;
							blkRepeat = true;
						} else {
							// Cut path: the section's cut position at the bottom of the free
							// space, clamped up to pos. The values -1 or pos mean no usable cut.
							float _bark = section.FindCutPosition(pos + state.RemainingHeight);
							if (_bark < pos) {
								_bark = pos;
							}
							if (_bark == -1 || _bark == pos) {
								// With less than one unit left on a fresh page, a piece that does
								// not fit moves to the next DownAcross column when possible;
								// otherwise the page ends. The piece's state is saved back first
								// in both cases.
								if (state.RemainingHeight < 1 && state.IsContinuation == false && noPageBreak == false && (piece.GetLayoutHeight() > state.RemainingHeight )) {
									if (state.IsInColumnFlow && state.Direction == ColumnDirection.DownAcross &&
										state.ColumnIndex != state.ColumnCount - 1 && state.CurrentY != state.ColumnTop) {
										state.ColumnIndex++;
										if (state.CurrentY > state.ColumnMaxY) {
											state.ColumnMaxY = state.CurrentY;
										}
										state.RemainingHeight += (state.CurrentY - state.ColumnTop);
										state.CurrentY = state.ColumnTop;
										state.NeedsColumnReset = true;
										InsertColumnRepeatHeaders(pieceIndex);
										if (restored) {
											piece.savedState = section.SaveState(piece.savedState);
										}
										if (state.KeepTogetherDetailCount != 0 && MarkGroupHeadersForColumnBreak(pieceIndex)) {
											return true;
										}
										continue;
									}
									state.PageFull = true;
									if (restored) {
										piece.savedState = section.SaveState(piece.savedState);
									}
									return false;
								}
								// Otherwise the slice fills the space. Example: pos 2, FullHeight
								// 10 and RemainingHeight 3 give boundary 5; a piece that fits
								// keeps -1.
								float fitHeight = piece.FullHeight - pos;
								boundary = -1;
								if (fitHeight > state.RemainingHeight) {
									fitHeight = state.RemainingHeight;
									boundary = pos + fitHeight;
								}
							} else {
								// A cut at 0 or at pos leaves an empty slice: the page ends,
								// except in DownAcross flow before the last column.
								boundary = _bark;
								if (boundary == 0 || boundary - pos == 0) {
									if (state.Direction == ColumnDirection.DownAcross) {
										if (state.ColumnIndex == state.ColumnCount - 1) {
											state.PageFull = true;
											if (restored) {
												piece.savedState = section.SaveState(piece.savedState);
											}
											return false;
										}
									} else {
										state.PageFull = true;
										if (restored) {
											piece.savedState = section.SaveState(piece.savedState);
										}
										return false;
									}
								}
							}
							piece.SplitPosition = boundary;

							// A piece still taller than the space ends the page unless DownAcross
							// columns remain; either way it is split.
							if (pieceHeight > state.RemainingHeight) {
								if (state.IsInColumnFlow == false ||
									state.Direction != ColumnDirection.DownAcross ||
									state.ColumnIndex == state.ColumnCount - 1) {
									state.PageFull = true;
								}
								blkRepeat = true;
							}
						}
						// When the slice height differs from the height the subreports were given,
						// they are reformatted into exactly the slice, and FullHeight is updated.
						if (blkRepeat && (piece.SplitPosition - piece.StartOffset != layoutSpace) &&
							section.HasSubReports() && (!piece.IsFinished) && section.HasVisibleSubReport()) {
							LayoutRequest a = new LayoutRequest();
							a.SourceId = piece.SectionInstanceId;
							a.SectionKey = piece.SplitIndex;
							a.TargetPage = page;
							a.StartOffset = piece.StartOffset;
							a.Bounds = printableArea;
							a.Bounds.Y += state.CurrentY;
							a.Bounds.Height = piece.SplitPosition - piece.StartOffset;
							a.IsNewPageContinuation = state.IsContinuation;
							section.FormatSubReports(owner.report, a);
							piece.FullHeight = section.Height;
						}
						if (restored) {
							piece.savedState = section.SaveState(piece.savedState);
						}
					}
				}

				// In column flow with columns left, the split becomes a column move. A
				// continuation copy is inserted right after: it starts at the boundary with the
				// rest of the height, while the original shrinks and hands over the end callback.
				// Example: offset 0, boundary 4 and FullHeight 10 give slices of 4 and 6.
				if (state.IsInColumnFlow && blkRepeat && state.ColumnIndex != state.ColumnCount - 1) {
					blkRepeat = false;
					columnIncr = true;

					if (piece.HasSavedState == false) {
						piece.savedState = section.CreateState();
						piece.HasSavedState = true;
					}
					if (piece.IsFinished == false) {
						SectionPiece pcecoy = new SectionPiece();
						piece.CopyTo(pcecoy);
						// A capacity-limited split also ends the page right after this slice.
						if (capacityLimited) {
							piece.ForcesPageBreak = true;
						}
						pcecoy.SplitIndex = piece.SplitIndex + 1;
						pcecoy.SplitDepth = (short) (piece.SplitDepth + 1);
						pcecoy.SplitPosition = -1;
						pcecoy.StartOffset = boundary;
						pcecoy.LayoutHeight = piece.FullHeight - boundary;
						pcecoy.IsLaidOut = false;
						piece.LayoutHeight = boundary - piece.StartOffset;
						piece.Flags |= 2;
						pcecoy.NeedsEndCallback = piece.NeedsEndCallback;
						piece.NeedsEndCallback = false;
						pieces.Insert(pieceIndex + 1, pcecoy);
					}
				} else if (blkRepeat && piece.IsFinished == false) {
					SectionPiece pcecoy = new SectionPiece();
					piece.CopyTo(pcecoy);
					if (capacityLimited) {
						piece.ForcesPageBreak = true;
					}
					pcecoy.SplitIndex = piece.SplitIndex + 1;
					pcecoy.SplitDepth = (short) (piece.SplitDepth + 1);
					pcecoy.SplitPosition = -1;
					pcecoy.StartOffset = boundary;
					pcecoy.LayoutHeight = piece.FullHeight - boundary;
					if (pcecoy.LayoutHeight < 0) {
						pcecoy.LayoutHeight = 0;
					}
					pcecoy.IsLaidOut = false;
					piece.LayoutHeight = boundary - piece.StartOffset;
					piece.Flags |= 2;
					pcecoy.NeedsEndCallback = piece.NeedsEndCallback;
					piece.NeedsEndCallback = false;
					pieces.Insert(pieceIndex + 1, pcecoy);
				}
				// Columns share the width after spacing, and the last takes what is left. Example:
				// width 7, 3 columns and spacing 0.5 give width 2 at X 0, 2.5 and 5.
				if (state.IsInColumnFlow) {
					float columnWidth = (availableWidth - (state.ColumnCount - 1) * state.ColumnSpacing) / state.ColumnCount;
					piece.Bounds.X = (columnWidth + state.ColumnSpacing) * state.ColumnIndex;
					if (state.ColumnIndex == state.ColumnCount - 1) {
						piece.Bounds.Width = availableWidth - piece.Bounds.X;
					} else {
						piece.Bounds.Width = columnWidth;
					}
				} else {
					piece.Bounds.X = 0;
					piece.Bounds.Width = availableWidth;
				}

				// Breaking sections are placed at the bottom of the remaining space. Example:
				// CurrentY 2, RemainingHeight 6 and height 1 give Y 7.
				if (piece.SourceSection.canBreak) {
					float status;
					if (piece.SplitPosition == -1) {
						status = pieceHeight;
					} else {
						status = piece.SplitPosition - piece.StartOffset;
					}
					piece.Bounds.Y = state.CurrentY + state.RemainingHeight - status;
					piece.Bounds.Height = status;
				} else {
					// Other sections sit at the cursor, with the slice height when split.
					piece.Bounds.Y = state.CurrentY;
					if (piece.SplitPosition == -1) {
						piece.Bounds.Height = pieceHeight;
					} else {
						piece.Bounds.Height = piece.SplitPosition - piece.StartOffset;
					}
				}
				// Claims the piece for this execution, which CommitPendingPieces checks.
				piece.ExecutionId = owner.ExecSubId;
				// A page footer is sized but never moves the cursor; LayoutPieces positions it at
				// the bottom.
				if (typ == SectionType.PageFooter) {					
					return false;
				}
				// The column counts as holding content once a nonzero piece lands. A group header
				// counts only when it is not a repeat and not in keep-together.
				switch (typ) {
					case SectionType.GroupHeader:
						if (piece.SkipsHeaderRepeat == false && state.KeepTogetherDepth == 0 &&
							state.KeepTogetherPending == false && piece.GroupKeepMode == GroupKeepTogether.None
							&& (piece.RepeatMode & RepeatStyle.All) == 0 && piece.GetLayoutHeight() != 0) {
							state.NeedsColumnReset = false;
						}
						break;
					case SectionType.ReportHeader:
					case SectionType.Detail:
					case SectionType.GroupFooter:
						if (piece.GetLayoutHeight() != 0) {
							state.NeedsColumnReset = false;
						}
						break;
				}
				acrossDown = false;
				// Only pieces with Flags bit 2 from a non-dirty section advance the cursor;
				// AcrossDown defers to the row handling below.
				if (!section.isDirty && (piece.Flags & 2) != 0) {
					if (state.IsInColumnFlow == false) {
						state.CurrentY += piece.GetLayoutHeight();
						state.RemainingHeight -= piece.GetLayoutHeight();
					} else if (state.Direction != ColumnDirection.DownAcross) {
						acrossDown = true;
					} else {
						state.CurrentY += piece.GetLayoutHeight();
						state.RemainingHeight -= piece.GetLayoutHeight();

						if (state.CurrentY > state.ColumnMaxY) {
							state.ColumnMaxY = state.CurrentY;
						}
						// A column move in DownAcross ends the page on the last column; otherwise
						// the cursor returns to ColumnTop and repeat headers go after this piece.
						if (columnIncr) {
							if (state.ColumnIndex == state.ColumnCount - 1) {
								state.PageFull = true;
								return false;
							}
							state.ColumnIndex++;
							state.NeedsColumnReset = true;
							state.RemainingHeight += (state.CurrentY - state.ColumnTop);
							state.CurrentY = state.ColumnTop;
							
							if (state.KeepTogetherDetailCount != 0 && MarkGroupHeadersForColumnBreak(pieceIndex)) {
								return true;
							}
							InsertColumnRepeatHeaders(pieceIndex + 1);
							// A finished piece is placed again in the new column unless repeat
							// headers were inserted.
							if (piece.IsFinished && !state.NeedsRelayout) {
								continue;
							}
						}
					}
				}
				break;
			}
			// AcrossDown: the piece fills a cell, TallestInRow tracks the row, and the cursor
			// moves to the next cell at ColumnTop. After the last cell the row wraps. Example: 3
			// columns, tallest 2 and ColumnTop 1 put the next row at CurrentY 3.
			if (acrossDown) {
				if (piece.GetLayoutHeight() > state.TallestInRow) {
					state.TallestInRow = piece.GetLayoutHeight();
				}
				if (columnIncr) {							
					state.ColumnIndex++;
					state.NeedsColumnReset = true;
					state.RemainingHeight += (state.CurrentY - state.ColumnTop);
					state.CurrentY = state.ColumnTop;
					// Running past the last column on a column move ends the page through
					// blkRepeat.
					if (state.ColumnIndex == state.ColumnCount) {
						blkRepeat = true;
					}
					if (state.KeepTogetherDetailCount != 0 && MarkGroupHeadersForColumnBreak(pieceIndex)) {
						return true;
					}
					InsertColumnRepeatHeaders(pieceIndex + 1);
				} else {
					state.ColumnIndex++;
					state.NeedsColumnReset = true;
					state.RemainingHeight += (state.CurrentY - state.ColumnTop);
					state.CurrentY = state.ColumnTop;
					// Row wrap: back to the first column, below the tallest cell.
					if (state.ColumnIndex == state.ColumnCount) {
						state.ColumnIndex = 0;
						state.RemainingHeight -= state.TallestInRow;
						state.CurrentY += state.TallestInRow;
						state.ColumnTop = state.CurrentY;
						state.TallestInRow = 0;
						if (state.KeepTogetherDetailCount != 0 && MarkGroupHeadersForColumnBreak(pieceIndex)) {
							return true;
						}
						InsertColumnRepeatHeaders(pieceIndex + 1);
					}
				}
			}
			bool shouldRepLayout = false;
			// A finished page also marks the pieces before this one as placed.
			if (owner.PageFinished) {
				shouldRepLayout = true;
			}
			// Inside keep-together pieces stay unplaced; when the group closes, the loop below
			// marks all of them at once. If the page fills first, the group stays unplaced and is
			// not committed.
			if (state.KeepTogetherDepth == 0 && state.KeepTogetherPending == false) {
				piece.IsLaidOut = true;
			}
			// Records this header as the current one for its level, used by column repeats.
			if ((typ == SectionType.GroupHeader) && currentGroupHeaders != null && currentGroupHeaders.Length != 0) {
				currentGroupHeaders[section.groupLevel] = piece;
			}
			if (piece.IsLaidOut && (piece.Flags & 2) != 0) {
				lastBottom = state.CurrentY;
				if (state.IsInColumnFlow) {
					if (state.Direction == ColumnDirection.DownAcross) {
						if (state.ColumnMaxY > state.CurrentY) {
							lastBottom = state.ColumnMaxY;
						}
					} else if (state.ColumnIndex != 0) {
						lastBottom = state.ColumnTop + state.TallestInRow;
					}
				}
			}
			// The first detail after a FirstDetail header ends the pending hold.
			if (typ == SectionType.Detail && state.KeepTogetherPending) {
				state.KeepTogetherPending = false;
				if (state.KeepTogetherDepth == 0) {
					shouldRepLayout = true;
				}
			}
			// An unsplit group footer closes one keep-together level when its header is visible.
			// It also lowers the detail count when that header's printBackground is set.
			if (typ == SectionType.GroupFooter && state.KeepTogetherDepth > 0 && piece.SplitPosition == -1) {
				int indexInMainFrame = owner.groupHeaderStart + section.groupLevel;
				Section sectionOfMainFrame = owner.Sections[indexInMainFrame];
				if (sectionOfMainFrame.IsVisible()) {
					state.KeepTogetherDepth--;
					if (sectionOfMainFrame.printBackground) {
						state.KeepTogetherDetailCount--;
					}

					if (state.KeepTogetherDepth == 0) {
						shouldRepLayout = true;
					}
				}
			}
			// Hidden footers folded into the piece close that many levels. The depth is clamped at
			// 0, which releases the held pieces.
			if (piece.GroupEndCount != 0 && state.KeepTogetherDepth > 0) {
				state.KeepTogetherDepth -= piece.GroupEndCount;
				if (state.KeepTogetherDepth <= 0) {
					state.KeepTogetherDepth = 0;
					if (piece.IsGroupLevel) {
						state.KeepTogetherDetailCount = 0;
					}
					shouldRepLayout = true;
				}
			}
			if (shouldRepLayout) {
				// Marks every unplaced piece from here back to the first as placed, counting
				// details on the way.
				for (int i2 = pieceIndex; i2 >= 0; i2--) {
					if (GetPiece(i2).IsLaidOut == false) {
						if (GetPiece(i2).Kind == SectionType.Detail) {
							state.DetailCount++;
						}
						GetPiece(i2).IsLaidOut = true;
					}
				}
				if (piece.IsLaidOut) {
					lastBottom = state.CurrentY;
					if (state.IsInColumnFlow) {
						if (state.Direction == ColumnDirection.DownAcross) {
							if (state.ColumnMaxY > state.CurrentY) {
								lastBottom = state.ColumnMaxY;
							}
						} else if (state.ColumnIndex != 0) {
							lastBottom += state.TallestInRow;
						}
					}
				}
			}
			// Placed content with height ends the continuation state, so page-break and must-fit
			// checks apply again.
			switch (typ)
			{
				case SectionType.GroupHeader:
					if (piece.SkipsHeaderRepeat == false && state.KeepTogetherDepth == 0 &&
						state.KeepTogetherPending == false && piece.GroupKeepMode == GroupKeepTogether.None
						&& (piece.RepeatMode & RepeatStyle.OnPage) == 0 &&
						(piece.RepeatMode & RepeatStyle.OnPageIncludeNoDetail) == 0 &&
						piece.GetLayoutHeight() != 0) {
						state.IsContinuation = false;						
					}
					break;
				case SectionType.ReportHeader:
				case SectionType.Detail:
					if (piece.GetLayoutHeight() != 0) {
						state.IsContinuation = false;
					}
					break;				
				case SectionType.GroupFooter:
				case SectionType.ReportFooter:
					if (piece.GetLayoutHeight() != 0) {
						state.IsContinuation = false;
					}
					break;
			}			
			// With no height left after a piece without Flags bit 2, DownAcross flow moves to the
			// next column when one remains; otherwise the page is full.
			if (state.RemainingHeight == 0 && (piece.Flags & 2) == 0) {
				if (state.IsInColumnFlow) {
					if (state.Direction == ColumnDirection.DownAcross) {
						if (state.ColumnIndex == state.ColumnCount - 1) {
							state.PageFull = true;
							return false;
						}
						state.ColumnIndex++;
						state.NeedsColumnReset = true;						
						if (state.CurrentY > state.ColumnMaxY) {
							state.ColumnMaxY = state.CurrentY;
						}
						state.RemainingHeight += (state.CurrentY - state.ColumnTop);
						state.CurrentY = state.ColumnTop;						
						if (state.KeepTogetherDetailCount != 0) {
							if (MarkGroupHeadersForColumnBreak(pieceIndex)) {								
								return true;
							}
						}						
						InsertColumnRepeatHeaders(pieceIndex + 1);
					} 
					else {
						if (piece.GetLayoutHeight() > state.TallestInRow) {
							state.TallestInRow = piece.GetLayoutHeight();
						}
						if (state.RemainingHeight == 0) {
							state.PageFull = true;
							return false;
						}
						state.ColumnIndex++;
						state.NeedsColumnReset = true;
						state.RemainingHeight += (state.CurrentY - state.ColumnTop);
						state.CurrentY = state.ColumnTop;
						if (state.ColumnIndex == state.ColumnCount) {
							state.ColumnIndex = 0;
							state.RemainingHeight -= state.TallestInRow;
							state.CurrentY += state.TallestInRow;
							state.ColumnTop = state.CurrentY;
							state.TallestInRow = 0;
						}
						if (state.KeepTogetherDetailCount != 0) {
							if (MarkGroupHeadersForColumnBreak(pieceIndex)) {								
								return true;
							}
						}
						InsertColumnRepeatHeaders(pieceIndex + 1);
					}
				} else {
					state.PageFull = true;
					return false;
				}
			}
			// The page ends when space runs out (unless DownAcross columns remain) or after a
			// split.
			if ((state.RemainingHeight <= 0 && (!state.IsColumnLayout || state.Direction != ColumnDirection.DownAcross || state.ColumnIndex == state.ColumnCount - 1)) || blkRepeat) {
				state.PageFull = true;
				return false;
			}
			// Set by capacity-limited splits, so the slice that follows goes to the next page.
			if (piece.ForcesPageBreak) {
				state.PageFull = true;
				return false;
			}
			switch (typ) {
				case SectionType.PageHeader:
				case SectionType.PageFooter:
					break;
				default:
					// True when this slice reaches the section end. Example: offset 4 with
					// LayoutHeight 6 of FullHeight 10. A column move clears it in multi-column
					// layouts.
					bool reallyLastPiece = piece.StartOffset + piece.LayoutHeight >= piece.FullHeight;
					if (state.ColumnCount > 1) {
						if (columnIncr) {
							reallyLastPiece = false;
						}
					}
					if (reallyLastPiece) {
						// A page break after, or a breaking section with height other than the
						// report footer, ends the page. Repeat group header copies on a continued
						// page are excepted.
						if (typ != SectionType.GroupHeader || piece.RepeatMode == RepeatStyle.None || state.IsContinuation == false) {
							if (newPage == NewPage.After || newPage == NewPage.BeforeAfter) {
								state.PageFull = true;
								return false;
							}
							if (piece.SourceSection.canBreak && piece.GetLayoutHeight() != 0 && typ != SectionType.ReportFooter) {
								state.PageFull = true;
								return false;
							}
						}
						// A column break after, for pieces with Flags bit 2, moves to the next
						// DownAcross column when the current one is used. In AcrossDown it
						// completes the current row.
						if (newColumn == NewColumn.After ||
							newColumn == NewColumn.BeforeAfter || (piece.SourceSection.canBreak && typ != SectionType.ReportFooter)) {
							if ((piece.Flags & 2) != 0) {
								if (typ != SectionType.GroupHeader || piece.RepeatMode == RepeatStyle.None || state.IsContinuation == false) {
									if (state.Direction == ColumnDirection.DownAcross) {
										if (state.CurrentY != state.ColumnTop) {
											if (state.ColumnIndex == state.ColumnCount - 1) {
												state.PageFull = true;
												return false;
											}
											state.ColumnIndex++;
											state.NeedsColumnReset = true;
											if (state.CurrentY > state.ColumnMaxY) {
												state.ColumnMaxY = state.CurrentY;
											}
											state.RemainingHeight += (state.CurrentY - state.ColumnTop);
											state.CurrentY = state.ColumnTop;
											if (state.KeepTogetherDetailCount != 0 && MarkGroupHeadersForColumnBreak(pieceIndex)) {
												return true;
											}
											InsertColumnRepeatHeaders(pieceIndex + 1);
										}
									} else {
										if (state.ColumnIndex != 0) {
											state.ColumnIndex = 0;
											state.RemainingHeight -= state.TallestInRow;
											state.CurrentY += state.TallestInRow;
											state.ColumnTop = state.CurrentY;
											state.TallestInRow = 0;
											InsertColumnRepeatHeaders(pieceIndex + 1);
										}
									}
								}
							}
						}
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Unclaiming every cached copy lets a new pass reuse the same repeat pieces in order.
		/// </summary>
		private void ResetRepeatMappings() {
			int i, count;
			count = repeatMappings.Count;
			for (i = 0; i < count; i++) {
				PieceMapping item = (PieceMapping) repeatMappings[i];
				item.IsClaimed = false;
			}
		}
		/// <summary>
		/// At the top of a page, inserts copies of saved group headers whose repeat style applies,
		/// and returns true when any copy was inserted. Copies go after leading report and page
		/// headers and after any leading headers of outer levels.
		/// </summary>
		private bool InsertPageRepeatHeaders() {
			int i, count;
			bool exists = false;
			if (savedGroupHeaders == null || savedGroupHeaders.Length == 0) {
				return false;
			}
			int count2 = owner.groupCount;
			count = pieces.Count;
			SectionPiece piece;
			for (i = 0; i < count; i++) {
				piece = GetPiece(i);
				if (piece.Kind != SectionType.ReportHeader && piece.Kind != SectionType.PageHeader) {
					break;
				}
			}
			// beg is the first piece after the leading report and page headers.
			int beg = i;
			bool hasDetail = false;
			int j;
			// The first group footer or detail in the body decides: a footer limits repeats to
			// levels up to its own, and a detail allows all.
			for (j = beg; j < count; j++) {
				if (GetPiece(j).Kind == SectionType.GroupFooter) {
					count2 = GetPiece(j).SourceSection.groupLevel + 1;
					break;
				}
				if (GetPiece(j).Kind == SectionType.Detail) {
					hasDetail = true;
					break;
				}
			}
			// One flag per group level.
			bool[] repeat = new bool[owner.groupCount];
			for (i = 0; i < owner.groupCount; i++) {
				repeat[i] = false;
			}
			for (i = 0; i < count2; i++) {
				SectionPiece frm = savedGroupHeaders[i];
				if( frm != null)
				{
					// A level repeats when a detail follows, or when it is OnPageIncludeNoDetail
					// and a footer of that level or deeper follows.
					if (frm.RepeatMode == RepeatStyle.OnPageIncludeNoDetail || hasDetail == true) {
						if (frm.RepeatMode != RepeatStyle.None) {
							if (frm.RepeatMode == RepeatStyle.OnPageIncludeNoDetail && hasDetail == false) {
								for (j = beg; j < count; j++) {
									piece = GetPiece(j);
									if (piece.Kind == SectionType.GroupFooter && piece.SourceSection.groupLevel >= i) {
										break;
									}
								}
								if (j == count) {
									continue;
								}
							}
							repeat[i] = true;
						}
						// A header of the same level already leading the body cancels its repeat.
						for (j = beg; j < count; j++) {
							piece = GetPiece(j);
							if (piece.Kind != SectionType.GroupHeader) {
								break;
							}
							if (piece.SourceSection.groupLevel == i) {
								repeat[i] = false;
								break;
							}
						}
					}
				}
			}
			for (i = 0; i < count2; i++) {
				if (repeat[i]) {
					// j lands after the leading headers of the same or outer levels.
					for (j = beg; j < count; j++) {
						if (GetPiece(j).Kind != SectionType.GroupHeader) {
							break;
						}
						if (GetPiece(j).SourceSection.groupLevel > i) {
							break;
						}
					}
					SectionPiece frm = savedGroupHeaders[i];
					if( frm != null) {
						SectionPiece newPiece = GetRepeatPiece(owner, frm);
						newPiece.IsRepeatCopy = true;
						if (newPiece.SourceSection.Visible) {
							pieces.Insert(j, newPiece);
							state.NeedsRelayout = true;
							exists = true;
							// count goes up only when a copy is inserted.
							count ++;
						}
					}
				}
			}
			return exists;
		}

		/// <summary>
		/// After a column move, inserts copies of current headers that repeat OnColumn before
		/// layoutIndex. Returns state.NeedsRelayout, which each insertion sets.
		/// </summary>
		private bool InsertColumnRepeatHeaders(int layoutIndex)
		{			
			int destLayoutIndex = layoutIndex;
			SectionPiece item;
			int num;
			if (currentGroupHeaders == null || currentGroupHeaders.Length == 0) {
				return false;
			}
			int num2 = owner.groupCount;
			if (layoutIndex < pieces.Count)
			{
				// num becomes the first level whose current header has a repeat style, or num2
				// when none does.
				for (num = 0; num < num2; num ++)
				{
					item = currentGroupHeaders[num];
					if ((item != null) && (item.RepeatMode != RepeatStyle.None))
					{
						break;
					}
				}
				// Repeats go only before a group header, a detail, or a group footer whose section
				// index is below 2*groupCount - num while some level repeats.
				if ((GetPiece(layoutIndex).Kind != SectionType.GroupHeader) && (GetPiece(destLayoutIndex).Kind != SectionType.Detail) && ((GetPiece(layoutIndex).Kind != SectionType.GroupFooter) || ((num == num2) || ((owner.Sections.IndexOf(GetPiece(layoutIndex).SourceSection) >= (2 * owner.groupCount) - num)))))
				{
					return false;
				}
				// Before a group header only outer levels repeat, and none before a level 0
				// header.
				if (GetPiece(destLayoutIndex).Kind == SectionType.GroupHeader)
				{
					num2 = GetPiece(destLayoutIndex).SourceSection.groupLevel;
					if (num2 == 0)
					{
						return false;
					}
				}
			}
			// Each copy is inserted at the advancing position, keeping the outer levels first.
			for (num = 0; num < num2; num ++)
			{					
				item = currentGroupHeaders[num];
				if ((item != null) && (item.RepeatMode & RepeatStyle.OnColumn) != 0)
				{
					SectionPiece pieceRef = GetRepeatPiece(owner, item);
					if ((pieceRef != null) &&
							(((pieceRef.RepeatMode & RepeatStyle.OnColumn) != 0)) )
					{
						SectionPiece pcecoy = new SectionPiece();
						pieceRef.CopyTo(pcecoy);							
						pcecoy.IsRepeatCopy = true;							
						pcecoy.NeedsEndCallback = pieceRef.NeedsEndCallback;
						pieces.Insert(destLayoutIndex, pcecoy);
						destLayoutIndex ++;
						state.NeedsRelayout = true;
					}
				}
			}
			if (state.NeedsRelayout)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the cached repeat copy of pRef that this pass has not yet claimed. Otherwise it
		/// builds one: a copy with column-break-before, re-rendered with isRepeated set to get its
		/// repeated height and state. The section's live state is then restored.
		/// </summary>
		private SectionPiece GetRepeatPiece(SectionRenderer process, SectionPiece pRef) {
			int i, count;
			PieceMapping item;
			int num = 0;
			count = repeatMappings.Count;
			for (i = 0; i < count; i++) {
				item = (PieceMapping) repeatMappings[i];
				// Remembers the occurrence so a new copy of the same source counts one higher.
				if (object.ReferenceEquals(pRef, item.SourcePiece) && (pRef.SectionInstanceId == item.SourcePiece.SectionInstanceId)) {
					num = item.Occurrence;
					if (item.IsClaimed == false) {
						item.IsClaimed = true;
						return item.RepeatPiece;
					}
				}
			}
			item = new PieceMapping();
			item.SourcePiece = pRef;
			item.Occurrence = num + 1;
			item.IsClaimed = true;
			SectionPiece piece = new SectionPiece();
			pRef.CopyTo(piece);
			piece.IsRepeatCopy = true;
			// A copy with no column break gets Before.
			if (piece.ColumnBreakMode == NewColumn.None) {
				piece.ColumnBreakMode = NewColumn.Before;
			}
			piece.NeedsEndCallback = pRef.NeedsEndCallback;
			piece.IsFinished = false;
			item.RepeatPiece = piece;
			// Captures the live state for EndStateTracking before the section is altered.
			this.CaptureSectionState(piece.SourceSection);

			// back up and reset state for layout
			SharedState oldState = piece.SourceSection.CreateState();
			// pRef gets a fresh snapshot of its own state, and the copy drops the shared one to
			// take its own below.
			if (piece.HasSavedState)
			{
				piece.SourceSection.ApplyState(piece.savedState);
				pRef.savedState = piece.SourceSection.CreateState();
				piece.savedState = null;
			}
			piece.SourceSection.isRepeated = true;
			// Rendering with isRepeated set measures the copy's height in its repeated form.
			owner.RenderSection(piece.SourceSection);
			owner.totals.OnSectionPlaced(owner.Sections.IndexOf(piece.SourceSection));
			piece.FullHeight = piece.SourceSection.Height;
			piece.LayoutHeight = piece.FullHeight;
			piece.SplitPosition = -1;
			piece.savedState = piece.SourceSection.CreateState();
			piece.HasSavedState = true;
			piece.SourceSection.isRepeated = false;
			repeatMappings.Add(item);
			if (piece.SourceSection.isGrouped)
			{
				owner.CreateSummaryState(true, item.RepeatPiece, new RenderContext());
			}
			// reset the state           
			piece.SourceSection.ApplyState(oldState);
			// The section is back at the state taken before rendering.
			return item.RepeatPiece;
		}

		/// <summary>
		/// Appends at the end; a page header still goes to its fixed slot.
		/// </summary>
		internal void AddSection(Section section)
		{
			this.InsertSection(section, -1);
		}

		/// <summary>
		/// Adds a section instance to the layout and lays it out. A hidden section adds no piece: a
		/// detail bumps the last piece's SequenceNumber, and a group footer with a visible header
		/// adds a group end to the last piece. Visible sections get a piece copied from the
		/// section's settings and an immediate layout.
		/// </summary>
		internal void InsertSection(Section section, int insPos)
		{
			// Every call takes a new instance id, hidden sections included.
			owner.instanceId++;
			bool visible = section.Visible;
			int layoutIndex;
			if (visible == false) {
				if (section.sectionType == SectionType.Detail) {
					layoutIndex = pieces.Count;
					if (layoutIndex != 0) {
						GetPiece(layoutIndex - 1).SequenceNumber++;
						return;
					}
				}else if (section.sectionType == SectionType.GroupFooter) {
					// The hidden footer's level locates its header at groupHeaderStart +
					// groupLevel.
					layoutIndex = pieces.Count;
					if (layoutIndex != 0) {
						int index = owner.groupHeaderStart + section.groupLevel;
						Section grpHdr = owner.Sections[index];
						if (grpHdr.IsVisible()) {
							GetPiece(layoutIndex - 1).GroupEndCount++;
							state.NeedsRelayout = true;
						}
					}
				}
				return;
			}
			// A visible piece marks the engine dirty.
			dirty = true;
			GetAvailableHeight();
			SectionPiece piece = new SectionPiece();
			piece.ExecutionId = UnassignedId;
			piece.SourceSection = section;
			piece.FullHeight = section.Height;
			piece.SplitPosition = -1;
			piece.StartOffset = 0;
			piece.LayoutHeight = piece.FullHeight;
			piece.SplitIndex = 0;
			piece.SplitDepth = 0;
			piece.SectionInstanceId = owner.instanceId;
			piece.Flags = section.layoutFlags;
			piece.Kind = section.Type;
			piece.PageBreakMode = section.newPage;
			piece.ColumnBreakMode = section.newColumn;
			piece.MustFitOnPage = section.printRepeat;
			piece.GroupKeepMode = section.groupKeepTogether;
			piece.IsGroupLevel = section.printBackground;
			piece.AllowsColumnFlow = section.autoLayout;
			piece.RepeatMode = section.repeatStyle;
			piece.SkipsHeaderRepeat = section.isRepeated;
			SectionType type2 = piece.Kind;
			if (type2 == SectionType.GroupHeader) {
				// Both header arrays are allocated together with one slot per group level.
				if (savedGroupHeaders == null || savedGroupHeaders.Length == 0) {
					savedGroupHeaders = new SectionPiece[owner.groupCount];
					currentGroupHeaders = new SectionPiece[owner.groupCount];
					for (int i = 0; i < owner.groupCount; i++) {
						savedGroupHeaders[i] = null;
						currentGroupHeaders[i] = null;
					}
				}

				// The saved slot keeps the first header per level until SaveGroupHeaders replaces
				// it.
				if ( savedGroupHeaders[section.groupLevel] == null ) {
					savedGroupHeaders[section.groupLevel] = piece;
				}
			}
			// Without a position, a page header goes after leading report headers, replacing a
			// page header already there; other pieces are appended.
			if (insPos == -1) {
				if (type2 == SectionType.PageHeader) {
					int num3;
					int count = GetPieceCount();
					for (num3 = 0; num3 < count; num3++) {
						if (GetPiece(num3).Kind != SectionType.ReportHeader)
						{
							break;
						}
					}
					if ((num3 != count) && (GetPiece(num3).Kind == SectionType.PageHeader)) {
						pieces[num3] = piece;
					} else {
						pieces.Insert((num3 == 0) ? 0 : num3, piece);
					}
				} else {
					pieces.Add(piece);
				}
			} else {
				// An explicit position is shifted by one when the list starts with a report or
				// page header.
				type2 = GetPiece(0).Kind;
				if ((type2 == SectionType.ReportHeader) || (type2 == SectionType.PageHeader))
				{
					pieces.Insert(1 + insPos, piece);
				}
				else
				{
					pieces.Insert(insPos, piece);
				}
			}
			// Grouped sections get their summary state created before layout.
			if (section.isGrouped)
			{
				owner.CreateSummaryState(true, piece, new RenderContext());
			}
			// A subreport section with zero height is kept without a layout pass yet.
			if (piece.SourceSection.HasSubReports() && piece.FullHeight == 0) {
				return;
			}
			LayoutPieces();
		}

		private bool ContainsSection(Section pSection) {
			int count = GetPieceCount();
			for (int i = 0; i < count; i++) {
				if (object.ReferenceEquals(GetPiece(i).SourceSection, pSection)) {
					return true;
				}
			}
			return false;
		}
		
		internal bool CanLayout() {
			return true;
		}
		/// <summary>
		/// Example: printable height 9, bottomMargin 0.5 and lastBottom 3 leave 5.5.
		/// </summary>
		internal float GetAvailableHeight() {
			return printableArea.Height - bottomMargin - lastBottom;
		}
		
		internal float GetLastBottom() {
			return lastBottom;
		}
		public void SetNeedsRelayout(bool flag) {
			state.NeedsRelayout = flag;
		}
		/// <summary>
		/// Saves or loads the engine and cursor fields in a fixed order; the read order must match
		/// the write order exactly. Committed pieces are not written to the stream: they pass by
		/// reference through pCommitArray, and loading replaces renderedPieces with its contents.
		/// </summary>
		public void SerializeState(Stream pStream, ArrayList pItemArray, ArrayList pCommitArray, bool save) {
			if (save) {
				BinaryWriter writer = new BinaryWriter(pStream);
				writer.Write(printableArea.X);
				writer.Write(printableArea.Y);
				writer.Write(printableArea.Width);
				writer.Write(printableArea.Height);
				writer.Write(availableWidth);
				writer.Write(lastBottom);
				writer.Write(dirty);
				writer.Write(continueOnNewPage);
				writer.Write(state.KeepTogetherPending);
				writer.Write(state.IsInColumnFlow);
				writer.Write(state.IsColumnLayout);
				writer.Write(state.NeedsColumnReset);
				writer.Write(state.IsContinuation);
				writer.Write(state.InitialHeight);
				writer.Write(state.ColumnCount);
				writer.Write((int) state.Direction);
				writer.Write(state.ColumnSpacing);
				writer.Write(state.ColumnIndex);
				writer.Write(state.KeepTogetherDepth);
				writer.Write(state.PageFull);
				writer.Write(state.NeedsRelayout);
				writer.Write(state.ResumeIndex);
				writer.Write(state.ColumnMaxY);
				writer.Write(state.TallestInRow);
				writer.Write(state.DetailCount);
				writer.Write(state.RemainingHeight);
				writer.Write(state.ColumnTop);
				writer.Write(state.CurrentY);
				writer.Write(bottomMargin);
				writer.Write(IsLaidOut);
				writer.Write(suppressFlow);
			} else {
				BinaryReader reader = new BinaryReader(pStream);
				printableArea.X = reader.ReadSingle();
				printableArea.Y = reader.ReadSingle();
				printableArea.Width = reader.ReadSingle();
				printableArea.Height = reader.ReadSingle();
				availableWidth = reader.ReadSingle();
				lastBottom = reader.ReadSingle();
				dirty = reader.ReadBoolean();
				continueOnNewPage = reader.ReadBoolean();
				state.KeepTogetherPending = reader.ReadBoolean();
				state.IsInColumnFlow = reader.ReadBoolean();
				state.IsColumnLayout = reader.ReadBoolean();
				state.NeedsColumnReset = reader.ReadBoolean();
				state.IsContinuation = reader.ReadBoolean();
				state.InitialHeight = reader.ReadSingle();
				state.ColumnCount = reader.ReadInt32();
				state.Direction = (ColumnDirection) reader.ReadInt32();
				state.ColumnSpacing = reader.ReadSingle();
				state.ColumnIndex = reader.ReadInt32();
				state.KeepTogetherDepth = reader.ReadInt32();
				state.PageFull = reader.ReadBoolean();
				state.NeedsRelayout = reader.ReadBoolean();
				state.ResumeIndex = reader.ReadInt32();
				state.ColumnMaxY = reader.ReadSingle();
				state.TallestInRow = reader.ReadSingle();
				state.DetailCount = reader.ReadInt32();
				state.RemainingHeight = reader.ReadSingle();
				state.ColumnTop = reader.ReadSingle();
				state.CurrentY = reader.ReadSingle();	
				bottomMargin = reader.ReadSingle();
				IsLaidOut = reader.ReadBoolean();
				suppressFlow = reader.ReadBoolean();
			}

			// Saving appends renderedPieces to pCommitArray; loading empties renderedPieces first.
			int count;
			SectionPiece piece;
			if (save) {
				count = renderedPieces.Count;
			} else {
				ClearRenderedPieces();
				count = pCommitArray.Count;
			}
			for (int i = 0; i < count; i++) {
				if (save) {					
					piece = (SectionPiece) renderedPieces[i];
					pCommitArray.Add(piece);
				} else {
					piece = (SectionPiece) pCommitArray[i];					
					renderedPieces.Add(piece);
				}
			}
		}

		/// <summary>
		/// A snapshot of section settings plus a content stream, shared by several pieces. CopyTo
		/// raises RefCount, and Dispose lowers it, releasing Content when it reaches 0.
		/// </summary>
		internal class SharedState : IDisposable {
			public object GroupValueCache;
			public bool Visible;
			public bool CanBreak;
			public Color BackColor;
			public bool IsLocked;
			public byte LayoutFlags;
			public bool IsRepeated;
			public bool IsPersistent;
			public bool IsGrouped;
			public NewPage PageBreak;
			public float Height;

			/// <summary>
			/// Content is disposed only by the last holder.
			/// </summary>
			void IDisposable.Dispose() {
				RefCount--;
				if (RefCount == 0 && Content != null) {
					((IDisposable)Content).Dispose();
					Content = null;
				}
			}

			public int RefCount = 1;
			public MemoryStream Content = null;

			public SharedState() {
			}
		}

		/// <summary>
		/// One vertical slice of a section instance, from StartOffset for LayoutHeight. Splits
		/// insert copies after it with a higher SplitIndex and SplitDepth.
		/// </summary>
		internal class SectionPiece {
			public bool HasSavedState;
			public SharedState savedState;
			public bool IsFinished;
			public bool IsRendered;
			public bool IsLaidOut;
			public RectangleF Bounds;
			public Section SourceSection;
			public uint SectionInstanceId;
			public float FullHeight;
			public bool SplitsAcross;
			public SectionType Kind;
			public NewPage PageBreakMode;
			public NewColumn ColumnBreakMode;
			public bool MustFitOnPage;
			public GroupKeepTogether GroupKeepMode;
			public bool IsGroupLevel;
			public bool AllowsColumnFlow;
			public RepeatStyle RepeatMode;
			public bool SkipsHeaderRepeat;
			public bool IsRepeatCopy;
			public bool ForcesPageBreak;
			public byte Flags;
			public int SequenceNumber;
			public int GroupEndCount;			
			public uint SplitIndex;
			public short SplitDepth;
			public System.Single SplitPosition;
			public System.Single StartOffset;
			public System.Single LayoutHeight;
			public uint ExecutionId;
			public bool NeedsEndCallback;

			/// <summary>
			/// The end callback is on by default, so an unsplit piece fires it. ExecutionId starts
			/// equal to UnassignedId.
			/// </summary>
			public SectionPiece() {
				NeedsEndCallback = true;
				ExecutionId = uint.MaxValue;
			}

			/// <summary>
			/// Releases this piece's share of the saved state.
			/// </summary>
			~SectionPiece() {
				if (savedState != null) {
					((IDisposable)savedState).Dispose();
				}
			}

			public float GetLayoutHeight() {		
				return LayoutHeight;
			}

			public bool HasSplitPosition() {
				return (SplitPosition != -1);
			}

			/// <summary>
			/// Copies layout settings and shares the saved state with a higher RefCount. Bounds,
			/// IsLaidOut, IsRendered, ExecutionId, NeedsEndCallback, ForcesPageBreak,
			/// SequenceNumber and GroupEndCount keep the destination's values.
			/// </summary>
			public void CopyTo(SectionPiece pDest) {
				pDest.IsFinished = this.IsFinished;
				pDest.HasSavedState = this.HasSavedState;
				if (this.HasSavedState && this.savedState != null) {
					pDest.savedState = this.savedState;
					if (pDest.savedState != null)
						pDest.savedState.RefCount++;

					pDest.HasSavedState = true;
				}
				pDest.SplitsAcross = this.SplitsAcross;
				pDest.FullHeight = this.FullHeight;
				pDest.SourceSection = this.SourceSection;
				pDest.Kind = this.Kind;
				pDest.PageBreakMode = this.PageBreakMode;
				pDest.ColumnBreakMode = this.ColumnBreakMode;
				pDest.MustFitOnPage = this.MustFitOnPage;
				pDest.GroupKeepMode = this.GroupKeepMode;
				pDest.IsGroupLevel = this.IsGroupLevel;
				pDest.AllowsColumnFlow = this.AllowsColumnFlow;
				pDest.SkipsHeaderRepeat = this.SkipsHeaderRepeat;
				pDest.RepeatMode = this.RepeatMode;
				pDest.IsRepeatCopy = this.IsRepeatCopy;
				pDest.SectionInstanceId = this.SectionInstanceId;
				// Callers that create continuations set SplitIndex themselves after copying.
				pDest.SplitIndex = uint.MaxValue;
				pDest.SplitDepth = this.SplitDepth;
				pDest.SplitPosition = this.SplitPosition;
				pDest.StartOffset = this.StartOffset;
				pDest.LayoutHeight = this.LayoutHeight;
				pDest.Flags = Flags;
			}
		}
		
		/// <summary>
		/// Cache entry linking a source header piece to its repeat copy. IsClaimed marks use in the
		/// current pass, and Occurrence counts the copies made from that source.
		/// </summary>
		internal class PieceMapping {
			public SectionPiece SourcePiece;
			public int Occurrence;
			public bool IsClaimed;
			public SectionPiece RepeatPiece;
			public PieceMapping() {
				SourcePiece = null;
				RepeatPiece = null;
			}			
		}

		/// <summary>
		/// Layout cursor. Positions are relative to the printable area's top.
		/// </summary>
		private struct ColumnState {
			public int ColumnIndex;
			public bool IsContinuation;
			public bool NeedsColumnReset;
			public bool IsInColumnFlow;
			public bool KeepTogetherPending;
			public int KeepTogetherDepth;
			public int KeepTogetherDetailCount;
			/// <summary>
			/// Top of the current column band or row, where the cursor returns on a column move.
			/// </summary>
			public System.Single ColumnTop;
			public System.Single ColumnMaxY;
			public System.Single TallestInRow;
			public System.Single CurrentY;
			public float RemainingHeight;
			public float InitialHeight;
			public int DetailCount;
			public bool NeedsRelayout;
			public int ResumeIndex;
			public bool PageFull;			
			public bool IsColumnLayout;
			public int ColumnCount;
			public float ColumnSpacing;
			public ColumnDirection Direction;
		}

		/// <summary>
		/// Target rectangle in page coordinates and the slice StartY to EndY of the section to
		/// draw.
		/// </summary>
		internal struct RenderContext {			            
			public System.Drawing.RectangleF Bounds;
			public Document.Page TargetPage;
			public System.Single StartY;
			public System.Single EndY;
		}
		/// <summary>
		/// Clip and slice handed to RenderSubReportsInPage for one piece.
		/// </summary>
		internal struct ClipRequest {
			public uint SourceId;			
			public uint SectionKey;			            
			public System.Drawing.RectangleF ClipBounds;
			public System.Single ClipStart;
			public bool HasClip;
			public Document.Page ClipPage;
		}

		/// <summary>
		/// Space and slice handed to FormatSubReports when laying out a piece's subreports.
		/// </summary>
		internal struct LayoutRequest {
			public uint SourceId;
			public uint SectionKey;
			public System.Drawing.RectangleF Bounds;
			public System.Single StartOffset;
			public bool IsNewPageContinuation;
			public Document.Page TargetPage;
		}
	}
}
