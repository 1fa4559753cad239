using System;
using System.Collections;
using System.IO;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// The summaries of a report run: one SummaryBinding per TextBox whose SummaryType is set.
	/// SectionBindingManager adds each record to the bindings in ValueBindings; SectionRenderer resolves the
	/// bindings that a section holds in its pendingItems (totals, page counts) once their group,
	/// page or document is complete, and this class gives running summaries their value when
	/// their section is rendered and resets group and page totals when these end.
	/// </summary>
	internal class TotalsManager
	{
		private ActiveReport report;
		private SectionRenderer owner;
		private ArrayList all = new ArrayList();

		/// <summary>The bindings that take the records' values (all but page counts).</summary>
		internal ArrayList ValueBindings = new ArrayList();

		internal TotalsManager(ActiveReport report, SectionRenderer owner)
		{
			this.report = report;
			this.owner = owner;
		}

		/// <summary>One summary TextBox and what it has added up so far.</summary>
		internal class SummaryBinding
		{
			/// <summary>The control that shows the value, its TextBox, its section's index and its group level (-1: none).</summary>
			internal ARControl control;
			internal TextBox textBox;
			internal int sectionIndex;
			internal int groupIndex = -1;
			/// <summary>Sum, count, sum of squares, minimum and maximum of the values.</summary>
			internal double sum, count, sumOfSquares, min, max;
			/// <summary>Sum, count and sum of squares over the first value of each distinct key.</summary>
			internal double distinctSum, distinctCount, distinctSumOfSquares;
			/// <summary>Set when the values are taken per page (reset by OnPageEnd).</summary>
			internal bool pageScoped;
			/// <summary>
			/// This page's values in order (value, distinct key or null), and those of records that
			/// moved on to the next page.
			/// </summary>
			internal ArrayList pageValues = new ArrayList(), carried = new ArrayList();
			private Hashtable keys = new Hashtable();

			internal SummaryBinding(TextBox textBox, int sectionIndex, int groupIndex)
			{
				control = textBox;
				this.textBox = textBox;
				this.sectionIndex = sectionIndex;
				this.groupIndex = groupIndex;
			}

			internal SummaryType GetSummaryType()
			{
				return textBox.SummaryType;
			}

			internal SummaryRunning GetSummaryRunning()
			{
				return textBox.SummaryRunning;
			}

			/// <summary>Count functions count every record, DBNull values included.</summary>
			internal bool IsCountFunc()
			{
				return textBox.SummaryFunc == SummaryFunc.Count || textBox.SummaryFunc == SummaryFunc.DCount;
			}

			/// <summary>Adds a value to this page's total.</summary>
			internal void AddPageValue(double value)
			{
				AddToPage(new DictionaryEntry(value, null));
			}

			private void AddToPage(DictionaryEntry entry)
			{
				pageScoped = true;
				pageValues.Add(entry);
				if (entry.Value == null)
					Add((double)entry.Key);
				else
					AddDistinct((double)entry.Key, (string)entry.Value);
			}

			/// <summary>The page total starts again from values.</summary>
			internal void RestartPage(ArrayList values)
			{
				Reset();
				foreach (DictionaryEntry entry in values)
					AddToPage(entry);
			}

			/// <summary>Adds a value to the total.</summary>
			internal void AddRunningValue(double value)
			{
				Add(value);
			}

			/// <summary>Adds a value with its distinct key to this page's total.</summary>
			internal void AddPageValue(double value, string key)
			{
				AddToPage(new DictionaryEntry(value, key));
			}

			/// <summary>Adds a value with its distinct key to the total.</summary>
			internal void AddRunningValue(double value, string key)
			{
				AddDistinct(value, key);
			}

			internal void AddPageValueOnDistinctPass(double value)
			{
				AddPageValue(value);
			}

			internal void AddRunningValueOnDistinctPass(double value)
			{
				AddRunningValue(value);
			}

			internal void AddPageValueOnDistinctPass(double value, string key)
			{
				AddPageValue(value, key);
			}

			internal void AddRunningValueOnDistinctPass(double value, string key)
			{
				AddRunningValue(value, key);
			}

			private void Add(double value)
			{
				if (count == 0 || value < min)
					min = value;
				if (count == 0 || value > max)
					max = value;
				sum += value;
				sumOfSquares += value * value;
				count++;
			}

			private void AddDistinct(double value, string key)
			{
				Add(value);
				if (keys.ContainsKey(key))
					return;
				keys.Add(key, null);
				distinctSum += value;
				distinctSumOfSquares += value * value;
				distinctCount++;
			}

			internal void Reset()
			{
				sum = count = sumOfSquares = min = max = distinctSum = distinctCount = distinctSumOfSquares = 0;
				keys.Clear();
				pageValues = new ArrayList();
			}

			internal void Write(BinaryWriter writer)
			{
				foreach (double d in new double[] { sum, count, sumOfSquares, min, max, distinctSum, distinctCount, distinctSumOfSquares })
					writer.Write(d);
				writer.Write(keys.Count);
				foreach (string key in keys.Keys)
					writer.Write(key);
			}

			internal void Read(BinaryReader reader)
			{
				sum = reader.ReadDouble(); count = reader.ReadDouble(); sumOfSquares = reader.ReadDouble(); min = reader.ReadDouble();
				max = reader.ReadDouble(); distinctSum = reader.ReadDouble(); distinctCount = reader.ReadDouble(); distinctSumOfSquares = reader.ReadDouble();
				keys.Clear();
				for (int i = reader.ReadInt32(); i > 0; i--)
					keys[reader.ReadString()] = null;
			}
		}

		/// <summary>
		/// Start of a run: a binding for every summary TextBox. Totals and page counts wait in their
		/// section's pendingItems until SectionRenderer resolves them; running summaries are given
		/// their value when their section renders (ApplyRunningTotals).
		/// </summary>
		internal void BeginRun()
		{
			EndRun();
			SectionCollection sections = report.Sections;
			ArrayList headers = new ArrayList();
			ArrayList footers = new ArrayList();
			for (int i = 0; i < sections.Count; i++)
			{
				if (sections[i].Type == SectionType.GroupHeader)
					headers.Add(sections[i]);
				else if (sections[i].Type == SectionType.GroupFooter)
					footers.Add(sections[i]);
			}
			for (int i = 0; i < sections.Count; i++)
			{
				Section section = sections[i];
				section.pendingItems = new ArrayList();
				for (int j = 0; j < section.Controls.Count; j++)
				{
					TextBox tb = section.Controls[j] as TextBox;
					if (tb == null || tb.SummaryType == SummaryType.None)
						continue;
					int group = -1;
					for (int h = 0; h < headers.Count; h++)
					{
						if (tb.SummaryGroup != null && string.Compare(((Section)headers[h]).Name, tb.SummaryGroup, true) == 0)
							group = h;
					}
					if (group == -1 && section.Type == SectionType.GroupHeader)
						group = headers.IndexOf(section);
					else if (group == -1 && section.Type == SectionType.GroupFooter)
						group = footers.Count - 1 - footers.IndexOf(section);
					SummaryBinding binding = new SummaryBinding(tb, i, group);
					all.Add(binding);
					if (tb.SummaryType != SummaryType.PageCount)
						ValueBindings.Add(binding);
					if (tb.SummaryType == SummaryType.PageCount || tb.SummaryRunning == SummaryRunning.None)
						section.pendingItems.Add(binding);
				}
				section.hasPendingBreak = section.pendingItems.Count != 0;
			}
		}

		/// <summary>End of a run: the bindings are dropped.</summary>
		internal void EndRun()
		{
			for (int i = 0; i < all.Count; i++)
			{
				Section section = report.Sections[((SummaryBinding)all[i]).sectionIndex];
				section.pendingItems = null;
				section.hasPendingBreak = false;
			}
			all.Clear();
			ValueBindings.Clear();
		}

		/// <summary>Before section sectionIndex renders: its running summaries show their value so far.</summary>
		internal void ApplyRunningTotals(int sectionIndex)
		{
			ArrayList one = new ArrayList(1);
			for (int i = 0; i < ValueBindings.Count; i++)
			{
				SummaryBinding binding = (SummaryBinding)ValueBindings[i];
				if (binding.sectionIndex != sectionIndex || binding.GetSummaryRunning() == SummaryRunning.None)
					continue;
				one.Clear();
				one.Add(binding);
				owner.ApplyTotals(one, binding.GetSummaryType(), binding.groupIndex);
			}
		}

		/// <summary>
		/// A piece of section sectionIndex goes onto its page. Its controls' values travel in the
		/// piece's saved state, so nothing is applied here.
		/// </summary>
		internal void OnSectionPlaced(int sectionIndex)
		{
		}

		/// <summary>
		/// A group break was found after detail sectionIndex rendered; the record's values were
		/// already added by ComputeDistinctTotals, so the totals need no change.
		/// </summary>
		internal void OnGroupBreak(int sectionIndex, int groupIndex)
		{
		}

		/// <summary>
		/// The page footer is next; the page holds detailCount details. A page total keeps the
		/// values of those; the records taken after them moved on to the next page, and so do
		/// their values.
		/// </summary>
		internal void BeforePageFooter(int detailCount)
		{
			for (int i = 0; i < ValueBindings.Count; i++)
			{
				SummaryBinding binding = (SummaryBinding)ValueBindings[i];
				int count = binding.pageValues.Count;
				if (!binding.pageScoped || count <= detailCount)
					continue;
				binding.carried = binding.pageValues.GetRange(detailCount, count - detailCount);
				binding.RestartPage(binding.pageValues.GetRange(0, detailCount));
			}
		}

		/// <summary>Group groupIndex ended: its totals start again, except those running over all groups.</summary>
		internal void OnGroupEnd(int groupIndex)
		{
			for (int i = 0; i < ValueBindings.Count; i++)
			{
				SummaryBinding binding = (SummaryBinding)ValueBindings[i];
				if (binding.groupIndex == groupIndex && binding.GetSummaryType() == SummaryType.SubTotal && binding.GetSummaryRunning() != SummaryRunning.All)
					binding.Reset();
			}
		}

		/// <summary>A page ended: the page totals start again, from the records that moved on.</summary>
		internal void OnPageEnd()
		{
			for (int i = 0; i < ValueBindings.Count; i++)
			{
				SummaryBinding binding = (SummaryBinding)ValueBindings[i];
				if (!binding.pageScoped)
					continue;
				ArrayList carried = binding.carried;
				binding.carried = new ArrayList();
				binding.RestartPage(carried);
			}
		}

		/// <summary>The totals list is emptied before a saved one is put back.</summary>
		internal void ClearValueBindings()
		{
			ValueBindings.Clear();
		}

		/// <summary>Saves the totals of section sectionIndex.</summary>
		internal void SaveSection(BinaryWriter writer, int sectionIndex)
		{
			ArrayList list = report.Sections[sectionIndex].pendingItems;
			writer.Write(list == null ? 0 : list.Count);
			for (int i = 0; list != null && i < list.Count; i++)
				((SummaryBinding)list[i]).Write(writer);
		}

		/// <summary>Restores the totals of section sectionIndex saved by SaveSection.</summary>
		internal void RestoreSection(BinaryReader reader, int sectionIndex)
		{
			ArrayList list = report.Sections[sectionIndex].pendingItems;
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
				((SummaryBinding)list[i]).Read(reader);
		}
	}
}
