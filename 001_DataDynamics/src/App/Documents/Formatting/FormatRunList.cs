/*
 * Keeps character formatting as an ordered list of runs. Each ModifierEntry covers RangeStart up
 * to RangeStart + RangeEnd, so RangeEnd acts as a length, not an end position. Lookups use binary
 * search to find the run covering a character position. ApplyModifier lays a modifier list over a
 * range by splitting, merging and inserting runs; when it returns false, InsertRun adds the rest
 * at the index it reported. ShiftForInsert and RemoveText keep the runs aligned with the text as
 * characters are inserted or deleted, and ResolveProperties combines a paragraph's character
 * format with one run's modifiers.
 */
namespace App.Documents.Formatting
{
	using System;
	using System.Collections;

	internal class FormatRunList
	{
		#region Definition definition

		/// <summary>
		/// Every ResolveProperties call reuses this object, so a returned format is overwritten by
		/// the next call.
		/// </summary>
		CharFormat resultFormat = new CharFormat();
		ArrayList runs = null;

		public FormatRunList()
		{
			runs = new ArrayList();
		}

		/// <summary>
		/// After this the run list is null, so any further call on the instance fails.
		/// </summary>
		public void Release()
		{
			runs.Clear();
			runs = null;
		}
		#endregion

		#region Functions

		/// <summary>
		/// Copies the paragraph format into the shared result, then lets the run's modifiers change
		/// it; a run without modifiers yields a plain copy of paraChp.
		/// </summary>
		public CharFormat ResolveProperties(CharFormat paraChp, ModifierEntry textRun)
		{
			paraChp.CopyTo(resultFormat);
			if(textRun.Modifiers != null)
				textRun.Modifiers.ApplyToCharacter(resultFormat);
			return resultFormat;
		}

		/// <summary>
		/// Binary search over runs ordered by RangeStart. With an empty list, right is -1, mid
		/// becomes -1 and null is returned. Example: runs at 0 length 5 and at 5 length 3, charPos
		/// 6. Mid 0 misses and left moves to 1. The loop then stops on the second run, and the
		/// final check 5 &lt;= 6 &lt; 8 returns it.
		/// </summary>
		public ModifierEntry FindRunAt(int charPos)
		{
			int index, mid, left, right;
			ModifierEntry curRun = null;

			index = runs.Count;
			left = 0;
			right = index - 1;

			while(true)
			{
				mid = (left + right) >> 1;
				if(mid == -1)
					return null;
				curRun = (ModifierEntry)runs[mid];

				if(left >= right)
					break;

				if(charPos >= curRun.RangeStart)
				{
					if(charPos < curRun.RangeStart + curRun.RangeEnd)
						return curRun;
					else
					{
						if(mid != index - 1)
							left = mid + 1;
						else
							left = mid;
					}
				}
				else
				{
					if(mid != 0)
						right = mid - 1;
					else
						right = 0;
				}									
			}

			// The loop stops once left reaches or passes right, so the remaining candidate still has to be
			// checked against the range.
			if(charPos >= curRun.RangeStart && charPos < curRun.RangeStart + curRun.RangeEnd)
				return curRun;
			else
				return null;
		}

		/// <summary>
		/// Walks backwards from the last run, looking for one that starts at or before charPos; an
		/// empty list returns null.
		/// </summary>
		public ModifierEntry FindPrecedingRun(int charPos)
		{
			int index, i;
			ModifierEntry run = null;

			index = runs.Count;
			for(i = index - 1; i >= 0; i--)
			{
				run = (ModifierEntry)runs[i];
				if(charPos >= run.RangeStart)
					break;
			}
			i++;
			if(i == index)
				return null;
			return run;
		}

		/// <summary>
		/// Applies modList to formatLen characters starting at cp. Runs that already carry the same
		/// modifiers are left alone, fully covered runs get modList merged in, and partly covered
		/// runs are split so only the covered part changes. Returns false only when the range
		/// reaches past every run, and then sets exIndex to the list count so the caller can add
		/// the rest with InsertRun.
		/// </summary>
		public bool ApplyModifier(int cp, int formatLen, ModifierList modList, out int exIndex)
		{
			exIndex = -1;
			int index, i;
			ModifierEntry run = null;

			index = runs.Count;
			// Finds the first run that ends after cp. If none does, cp lies past the last run and
			// the method falls through to the false return.
			for(i = 0; i < index; i++)
			{
				run = (ModifierEntry)runs[i];
				if(cp < run.RangeStart + run.RangeEnd)
					break;
			}
			if(i != index)
			{
				if(cp >= run.RangeStart)
				{
					if(cp == run.RangeStart)
					{
						// Example: a run at 10 of length 8, with cp 10 and formatLen 3, yields a
						// new run at 10 of length 3 with the merged modifiers, inserted before the
						// original. The original shrinks to start 13 with length 5.
						if(cp + formatLen <= run.RangeStart + run.RangeEnd)
						{
							if(run.HasSameModifiers(modList))
								return true;
							if(cp + formatLen == run.RangeStart + run.RangeEnd)
							{
								if(run.Modifiers == null)
									run.Modifiers = new ModifierList();
								run.Modifiers.MergeFrom(modList);
								return true;
							}
							else
							{
								run.RangeEnd -= formatLen;
								run.RangeStart = cp + formatLen;
								ModifierEntry newRun = new ModifierEntry();
								newRun.RangeStart = cp;
								newRun.RangeEnd = formatLen;
								if(run.Modifiers != null)
								{
									newRun.Modifiers = new ModifierList();
									newRun.Modifiers.CopyFrom(run.Modifiers);
								}

								if(newRun.Modifiers == null)
									newRun.Modifiers = new ModifierList();
								newRun.Modifiers.MergeFrom(modList);
								runs.Insert(i, newRun);
								return true;
							}
						}
						else
						{
							// The range runs past this run, so the whole run takes modList. Then
							// cp moves to the run's end and formatLen shrinks by the run's length,
							// leaving the rest to the loop below.
							if(run.HasSameModifiers(modList))
							{
								formatLen -= run.RangeEnd;
								cp = run.RangeStart + run.RangeEnd;
								i++;
							}
							else
							{
								if(run.Modifiers == null)
									run.Modifiers = new ModifierList();
								run.Modifiers.MergeFrom(modList);
								formatLen -= run.RangeEnd;
								cp = run.RangeStart + run.RangeEnd;
								i++;
							}
						}
					}
					else
					{
						// cp falls inside the run and the range ends before it, so the run is cut
						// in three. Example: run at 10 length 8, cp 12, formatLen 3 gives 10
						// length 2, then 12 length 3 with merged modifiers, then 15 length 3 with
						// the original ones.
						if(cp + formatLen < run.RangeStart + run.RangeEnd)
						{
							if(run.HasSameModifiers(modList))
								return true;
							ModifierEntry newRun = new ModifierEntry();
							newRun.RangeStart = cp;
							newRun.RangeEnd = formatLen;
							if(run.Modifiers != null)
							{
								newRun.Modifiers = new ModifierList();
								newRun.Modifiers.CopyFrom(run.Modifiers);
							}
							
							if(newRun.Modifiers == null)
							{
								newRun.Modifiers = new ModifierList();
								newRun.Modifiers.CopyFrom(modList);
							}
							else
								newRun.Modifiers.MergeFrom(modList);
							runs.Insert(i + 1, newRun);
							newRun = new ModifierEntry();
							newRun.RangeStart = cp + formatLen;
							newRun.RangeEnd = run.RangeStart + run.RangeEnd - (cp + formatLen);
							if(run.Modifiers != null)
							{
								newRun.Modifiers = new ModifierList();
								newRun.Modifiers.CopyFrom(run.Modifiers);
							}
							runs.Insert(i + 2, newRun);
							run.RangeEnd = cp - run.RangeStart;
							return true;
						}
						else if(cp + formatLen == run.RangeStart + run.RangeEnd)
						{
							// The range ends exactly at the run's end, so two pieces suffice: the
							// head keeps the old modifiers and the tail gets the merged ones.
							if(run.HasSameModifiers(modList))
								return true;
							ModifierEntry newRun = new ModifierEntry();
							newRun.RangeStart = cp;
							newRun.RangeEnd = formatLen;
							if(run.Modifiers != null)
							{
								newRun.Modifiers = new ModifierList();
								newRun.Modifiers.CopyFrom(run.Modifiers);
							}
							if(newRun.Modifiers == null)
							{
								newRun.Modifiers = new ModifierList();
								newRun.Modifiers.CopyFrom(modList);
							}
							else
								newRun.Modifiers.MergeFrom(modList);
							runs.Insert(i + 1, newRun);
							run.RangeEnd = cp - run.RangeStart;
							return true;
						}
						else
						{
							if(run.HasSameModifiers(modList))
							{
								formatLen = cp + formatLen - (run.RangeStart + run.RangeEnd);
								cp = run.RangeStart + run.RangeEnd;
								i++;
							}
							else
							{
								ModifierEntry newRun = new ModifierEntry();
								newRun.RangeStart = cp;
								newRun.RangeEnd = run.RangeStart + run.RangeEnd - cp;
								if(run.Modifiers != null)
								{
									newRun.Modifiers = new ModifierList();
									newRun.Modifiers.CopyFrom(run.Modifiers);
								}
								if(newRun.Modifiers == null)
								{
									newRun.Modifiers = new ModifierList();
									newRun.Modifiers.CopyFrom(modList);
								}
								else
									newRun.Modifiers.MergeFrom(modList);

								runs.Insert(i + 1, newRun);
								// The first increment steps onto the new tail run and the second
								// steps past it to the next untouched run.
								i++;
								run.RangeEnd = cp - run.RangeStart;
								formatLen -= newRun.RangeEnd;
								cp = newRun.RangeStart + newRun.RangeEnd;
								i++;
							}
						}
					}
				}
				
				// Re-reads the count because the branches above may have inserted runs.
				index = runs.Count;
				for(; i < index; i++)
				{
					run = (ModifierEntry)runs[i];
					ModifierEntry newRun;
					// The next run starts after the remaining range ends, so the gap is filled
					// with a run carrying only modList.
					if(run.RangeStart > cp + formatLen)
					{
						newRun = new ModifierEntry();
						newRun.RangeStart = cp;
						newRun.RangeEnd = formatLen;
						if(modList != null)
						{
							newRun.Modifiers = new ModifierList();
							newRun.Modifiers.CopyFrom(modList);
						}
						runs.Insert(i, newRun);
						return true;
					}
					bool bMatch = run.HasSameModifiers(modList);
					// A gap lies before this run. A run with equal modifiers simply stretches back
					// to cp; otherwise a separate run fills the gap and the range continues from
					// this run's start.
					if(run.RangeStart > cp)
					{
						if(bMatch)
						{
							run.RangeEnd += run.RangeStart - cp;
							run.RangeStart = cp;
						}
						else
						{
							newRun = new ModifierEntry();
							newRun.RangeStart = cp;
							newRun.RangeEnd = run.RangeStart - cp;
							if(modList != null)
							{
								newRun.Modifiers = new ModifierList();
								newRun.Modifiers.CopyFrom(modList);
							}
							runs.Insert(i, newRun);
							formatLen -= (run.RangeStart - newRun.RangeStart);
							cp = run.RangeStart;
							index++;
							i++;

							if(formatLen == 0)
								return true;
						}
					}
                    
					if(cp + formatLen >= run.RangeStart + run.RangeEnd)
					{
						if(bMatch)
						{
							formatLen -= run.RangeEnd;
							cp = run.RangeStart + run.RangeEnd;
						}
						else
						{
							if(run.Modifiers == null)
								run.Modifiers = new ModifierList();
							run.Modifiers.MergeFrom(modList);
							formatLen -= run.RangeEnd;
							cp = run.RangeStart + run.RangeEnd;
						}
						// cp now sits at the run's end, so this holds only when formatLen has
						// dropped to zero.
						if(cp + formatLen == run.RangeStart + run.RangeEnd)
							return true;
					}
					else
					{
						// The range ends inside this run, so the covered front is split off with
						// merged modifiers and the run keeps the remainder.
						if(bMatch)
							return true;
						newRun = new ModifierEntry();
						newRun.RangeStart = cp;
						newRun.RangeEnd = formatLen;
						if(run.Modifiers != null)
						{
							newRun.Modifiers = new ModifierList();
							newRun.Modifiers.CopyFrom(run.Modifiers);
						}
						if(newRun.Modifiers == null)
						{
							newRun.Modifiers = new ModifierList();
							newRun.Modifiers.CopyFrom(modList);
						}
						else
							newRun.Modifiers.MergeFrom(modList);
						runs.Insert(i, newRun);
						run.RangeEnd -= formatLen;
						run.RangeStart = cp + formatLen;
						return true;
					}
				}
			}
			exIndex = i;
			return false;
		}

		/// <summary>
		/// Adds a run with a copy of modList at exIndex, normally the index ApplyModifier reported;
		/// it does not try to merge with neighbouring runs.
		/// </summary>
		public void InsertRun(int cp, int formatLen, ModifierList modList, int exIndex)
		{
			ModifierEntry newRun = new ModifierEntry();
			newRun.RangeStart = cp;
			newRun.RangeEnd = formatLen;
			newRun.Modifiers = new ModifierList();
			newRun.Modifiers.CopyFrom(modList);
			runs.Insert(exIndex, newRun);
		}

		/// <summary>
		/// Makes room for size characters inserted at pos. With no runs, it creates one unformatted
		/// run from 0 covering size characters. Otherwise the run covering pos, found by binary
		/// search, grows by size and each later run moves right by size; if no run covers pos,
		/// nothing changes. Example: runs 0/5 and 5/3 with pos 2 and size 4 become 0/9 and 9/3.
		/// </summary>
		public void ShiftForInsert(long pos, int size)
		{
			int index, count;
			ModifierEntry curRun = null;

			if(runs.Count == 0)
			{
				curRun = new ModifierEntry();
				curRun.RangeStart = 0;
				curRun.RangeEnd = size;
				runs.Add(curRun);
				return;
			}
			
			count = runs.Count;
			int left = 0;
			int right = count - 1;
			do
			{
				index = (left + right) >> 1;
				curRun = (ModifierEntry)runs[index];
				if(pos >= curRun.RangeStart)
				{
					if(pos < curRun.RangeStart + curRun.RangeEnd)
						break;
					else
					{
						if(index != count - 1)
							left = index + 1;
						else
							left = index;
					}
				}									
				else
				{
					if(index != 0)
						right = index - 1;
					else
						right = index;
				}
										
			}while(left < right);

			// The search can stop with left equal to right without testing that run, so it is
			// tested here.
			if(left >= right)
			{
				index = -1;
				curRun = (ModifierEntry)runs[left];
				if(pos >= curRun.RangeStart && pos < curRun.RangeStart + curRun.RangeEnd)
					index = left;
			}
			if(index == -1)
				return;

			
			if(curRun.RangeStart > pos)
				curRun.RangeStart += size;
			else
				curRun.RangeEnd += size;
			
			index += 1;
			for(; index < count; index++)
			{
				curRun = (ModifierEntry)runs[index];
				curRun.RangeStart += size;
			}
		}

		/// <summary>
		/// Needs at least one run: with none, the index is -1 and the ArrayList indexer throws.
		/// </summary>
		public void ExtendLastRun(int len)
		{
			ModifierEntry curRun = (ModifierEntry)runs[runs.Count - 1];
			curRun.RangeEnd += 1;
		}

		/// <summary>
		/// Deletes size characters starting at pos. It finds the first run whose last character is
		/// at or after pos and trims it. It then drops runs lying wholly inside the deleted span,
		/// trims the run where the span ends, and shifts every later run left by size. Example:
		/// runs 0/5, 5/5, 10/5 with pos 3 and size 9 end as 0/3 and 3/3.
		/// </summary>
		public void RemoveText(int pos, int size)
		{
			int index, count;
			ModifierEntry curRun = null;

			if(size == 0)
				return;
			
			count = runs.Count;
			for(index = 0; index < count; index++)
			{
				curRun = (ModifierEntry)runs[index];
				if(pos <= curRun.RangeStart + curRun.RangeEnd - 1)
					break;
			}

			if(index == count)
				return;

			// The deleted span ends before this run starts, so nothing is cut and only positions
			// move.
			if(pos + size - 1 < curRun.RangeStart)
			{
				for(;index < count; index++)
				{
					curRun = (ModifierEntry)runs[index];
					curRun.RangeStart -= size;
				}
				return;
			}
			else if(pos >= curRun.RangeStart)
			{
				if(pos + size > curRun.RangeStart + curRun.RangeEnd)
					curRun.RangeEnd = pos - curRun.RangeStart;
				else
					curRun.RangeEnd -= size;
				if(curRun.RangeEnd == 0)
				{
					runs.RemoveAt(index);
					count--;
				}
				else
					index++;
			}
			else
			{
				// The run starts inside the deleted span, so its front is cut off and it now
				// starts at pos.
				if(pos + size > curRun.RangeStart)
				{
					curRun.RangeEnd -= pos + size - curRun.RangeStart;
					curRun.RangeStart = pos;
					if(curRun.RangeEnd <= 0)
					{
						runs.RemoveAt(index);
						count--;
					}
					else
						index++;
				}
			}

			// Removes runs that end before the deleted span ends; index steps back after each
			// removal so the following run is not skipped.
			for(;index < count; index++)
			{
				curRun = (ModifierEntry)runs[index];
				if(curRun.RangeStart + curRun.RangeEnd >= pos + size)
					break;

				runs.RemoveAt(index);
				count--;
				index--;
			}

			// The run holding the last deleted character keeps only what lies after the span and
			// now starts at pos.
			if(index != count && pos + size - 1 >= curRun.RangeStart && pos + size - 1 <= curRun.RangeStart + curRun.RangeEnd - 1)
			{
				curRun.RangeEnd = curRun.RangeStart + curRun.RangeEnd - (pos + size);
				curRun.RangeStart = pos;
				index++;
			}

			for(;index < count; index++)
			{
				curRun = (ModifierEntry)runs[index];
				curRun.RangeStart -= size;
			}
		}

		#endregion

		#region Properties

		public int Count
		{
			get{return runs.Count;}
		}

		public ModifierEntry this[int index]
		{
			get{return (ModifierEntry)runs[index];}
		}

		#endregion
	}

}
