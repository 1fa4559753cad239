/*
 * Builds and uses a per-section binding cache that links report controls to indexes in the
 * report's field collection. BuildBindings must run first: it walks every section, records which
 * controls are bound and at which field and distinct-field index, and attaches each section's
 * binding to that section. The Apply and Bind methods then push values into controls and
 * subreports, from live fields, the XML source or a FieldValueLoader. UpdateSectionValue,
 * CommitSectionValue and HasSectionChanged track each section's grouping value between records.
 * ComputeTotals and ComputeDistinctTotals feed field values into summary accumulators.
 */
namespace DataDynamics.ActiveReports
{
    using System;
    using System.Collections;
    using System.Xml;
    using DataDynamics.ActiveReports.DataSources;
    using DataDynamics.ActiveReports.InternalC;

    /// <summary>
    /// Holds the section bindings for one report; the two collections describe the same bindings,
    /// one keyed by Section and one by position.
    /// </summary>
    internal class SectionBindingManager
    {
        /// <summary>
        /// Binding data for one section, created by BuildBindings and also stored in the section's
        /// groupInfo.
        /// </summary>
        internal class SectionBinding
        {
            /// <summary>
            /// Index of the section's own data field in the field collection, or -1 when it has
            /// none or the name is not found.
            /// </summary>
            public int dataFieldIndex = -1;
            /// <summary>
            /// Controls, valueIndexes and distinctIndexes are parallel arrays of equal length:
            /// entry i of each describes the same control.
            /// </summary>
            public ARControl[] Controls;
            public int[] valueIndexes;
            public int[] distinctIndexes;
            /// <summary>
            /// currentValue is the latest grouping value; previousValue is the one saved by the
            /// last CommitSectionValue.
            /// </summary>
            public object currentValue = null;
            public object previousValue = null;
        }
        private ActiveReport report;

        /// <summary>
        /// Keyed by the Section object itself; sections missing from it make the lookup methods
        /// return early.
        /// </summary>
        private Hashtable bindingsBySection = new Hashtable();
        /// <summary>
        /// Filled in the same order as report.Sections, so position i here matches section i there;
        /// UpdateSectionValue and CommitSectionValue rely on that.
        /// </summary>
        private ArrayList bindings = new ArrayList();

        public SectionBindingManager(ActiveReport report)
        {
            this.report = report;
        }

        /// <summary>
        /// After Release the caches and the report reference are all null, so this manager cannot
        /// be used again.
        /// </summary>
        public void Release()
        {
            Clear();

            report = null;
        }

        /// <summary>
        /// Clear the contents of the cache.
        /// </summary>
        private void Clear()
        {
            bindingsBySection = null;
            bindings = null;
        }

        /// <summary>
        /// Recreate the field caches.
        /// </summary>
        public void BuildBindings()
        {
            // A rebuild discards every earlier binding, so nothing from a previous layout
            // survives.
            Clear();
            bindingsBySection = new Hashtable();
            bindings = new ArrayList();

            Section section;
            ARControl control;
            TextBox tb;
            // This collection can grow inside the loop, because fields.Add appends names that list
            // sources do not yet have.
            FieldCollection fields = report.DataBinding.Fields;
            for (int index = 0, scount = report.Sections.Count; index < scount; index++)
            {
                SectionBinding cache = new SectionBinding();
                section = report.Sections[index];
                // The section keeps a reference to the same object, so later changes to
                // currentValue and previousValue are visible through section.groupInfo.
                section.groupInfo = cache;
                // Both values start equal to the section's cached group value, so
                // HasSectionChanged reports no change until UpdateSectionValue stores a different
                // one.
                section.groupInfo.previousValue = section.groupValueCache;
                section.groupInfo.currentValue = section.groupValueCache;
                if (section.dataField != null && section.dataField.Length != 0)
                {
                    // FindIndex returns -1 for a name that is not in the collection.
                    // UpdateSectionValue then falls back to an expression or to GetFieldValue lookup.
                    cache.dataFieldIndex = fields.FindIndex(section.dataField);
                }

                int ccount = section.Controls.Count;

                ArrayList controlCache = new ArrayList();
                ArrayList fieldCache = new ArrayList();
                ArrayList distinctFieldCache = new ArrayList();
                // Each kept control adds exactly one entry to each of the three lists, which keeps
                // the arrays aligned.
                for (int controlIndex = 0; controlIndex < ccount; controlIndex++)
                {
                    control = section.Controls[controlIndex];
                    if (control.DataField != null && control.DataField.Length != 0)
                    {
                        int fieldIndex = fields.FindIndex(control.DataField);
                        // A control is kept even with index -1 when IsXmlSource is set. In that mode
                        // ApplySectionData reads its value through GetFieldValue by name, not by index.
                        // An "=" expression is no XML name: the section evaluates it.
                        if (fieldIndex != -1 || (report.DataBinding.IsXmlSource && !control.DataField.StartsWith("=")))
                        {
                            controlCache.Add(control);
                            fieldCache.Add(fieldIndex);
                            if (control is TextBox)
                            {

                                tb = (TextBox)control;
                                if (tb.DistinctField != null && tb.DistinctField.Length != 0)
                                {
                                    // The distinct index can be -1 even when DistinctField is set,
                                    // if that name is not in the collection. With IsXmlSource set,
                                    // ApplySectionData then looks it up by name.
                                    distinctFieldCache.Add(fields.FindIndex(tb.DistinctField));
                                }
                                else
                                {
                                    distinctFieldCache.Add(-1);
                                }
                            }
                            else
                            {
                                distinctFieldCache.Add(-1);
                            }

                        }
                        else if (fieldIndex == -1 && !report.DataBinding.IsXmlSource && report.DataBinding.DataSource is IList && !report.DataBinding.HasNoListSource)
                        {
                            controlCache.Add(control);
                            // Add returns the new field's index, which later code uses like any
                            // found index.
                            fieldIndex = fields.Add(control.DataField);
                            fieldCache.Add(fieldIndex);
                            if (control is TextBox)
                            {
                                tb = (TextBox)control;
                                if (tb.DistinctField != null && tb.DistinctField.Length != 0)
                                {
                                    distinctFieldCache.Add(fields.FindIndex(tb.DistinctField));
                                }
                                else
                                {
                                    distinctFieldCache.Add(-1);
                                }
                            }
                            else
                            {
                                distinctFieldCache.Add(-1);
                            }

                        }
                    }
                    else if (control is ChartControl)
                    {
                        // A chart without a DataField still gets index 0, not -1, so
                        // ApplySectionData calls RefreshData for it.
                        controlCache.Add(control);
                        fieldCache.Add(0);
                        distinctFieldCache.Add(-1);
                    }
                    else if (control is RichTextBox)
                    {
                        // A rich text box without a DataField is kept with index 0 too, so
                        // ApplySectionData still reaches ApplyFields for it.
                        controlCache.Add(control);
                        fieldCache.Add(0);
                        distinctFieldCache.Add(-1);
                    }
                }

                // ToArray with a type produces typed arrays; the int lists unbox here.
                cache.Controls = (ARControl[])controlCache.ToArray(typeof(ARControl));
                cache.valueIndexes = (int[])fieldCache.ToArray(typeof(int));
                cache.distinctIndexes = (int[])distinctFieldCache.ToArray(typeof(int));
                // Hashtable.Add throws ArgumentException on a repeated key, so each section may
                // appear only once in Sections.
                bindingsBySection.Add(section, cache);
                bindings.Add(cache);
            }
        }

        /// <summary>
        /// Sets the data sources of the section's subreports.
        /// </summary>
        /// <param name="section">The section to update.</param>
        public void BindSubReports(Section section)
        {
            // Sections with no cached binding are ignored.
            SectionBinding cache = (SectionBinding)bindingsBySection[section];
            if (cache == null)
            {
                return;
            }

            if (cache.Controls.Length == 0)
            {
                return;
            }
            FieldCollection fs = report.DataBinding.Fields;

            ARControl control;
            int count = cache.Controls.Length;
            for (int index = 0; index < count; index++)
            {
                control = cache.Controls[index];
                // Only subreport controls are handled; other bound controls are left alone here.
                if (control is SubReport)
                {
                    SubReport sr = (SubReport)control;
                    if (report.DataSource is XMLDataSource)
                    {
                        XMLDataSource xds = (XMLDataSource)report.DataSource;
                        // With the second argument true, the field lookup result is used as the
                        // node list for the subreport.
                        XmlNodeList nodeList = (XmlNodeList)xds.Field(sr.DataField, true);
                        if (sr.Report != null)
                        {
                            // An XML parent source sets the child's NodeList, so the child must
                            // itself have an XMLDataSource.
                            if (!(sr.Report.DataSource is XMLDataSource))
                            {
                                // A sub-report without an XML data source gets a new XMLDataSource.
                                sr.Report.DataSource = new XMLDataSource();
                            }

                            ((XMLDataSource)sr.Report.DataSource).NodeList = nodeList;
                        }
                        else
                        {
                            // When the subreport has no report object yet, the node list is kept
                            // on the control as PendingNodeList.
                            sr.PendingNodeList = nodeList;
                        }
                    }
                    else if (sr.Report != null)
                    {
                        // For non-XML sources, the subreport's data source is the parent's current
                        // value of that field.
                        sr.Report.DataSource = report.DataBinding.GetFieldValue(sr.DataField);
                    }
                }
            }

        }

        /// <summary>
        /// Sets the values of the section's controls based on
        /// the values in the specified value loader.
        /// </summary>
        /// <param name="section">The section to update.</param>
        /// <param name="cache">The value loader to use.</param>
        public void ApplyCacheToSection(Section section, FieldValueLoader cache)
        {
            // Unlike the other lookups, a null section is checked here, because the Hashtable
            // indexer throws on a null key.
            if (section == null)
            {
                return;
            }

            SectionBinding sectionCache = (SectionBinding)bindingsBySection[section];
            if (sectionCache == null)
            {
                return;
            }

            if (sectionCache.Controls.Length == 0)
            {
                return;
            }

            ARControl control;
            int count = sectionCache.Controls.Length;
            for (int index = 0; index < count; index++)
            {
                control = sectionCache.Controls[index];
                // Subreports take their data from the loader instead of the live data source, with
                // the same XML and non-XML split as BindSubReports.
                if (control is SubReport)
                {
                    SubReport sr = (SubReport)control;
                    if (report.DataSource is XMLDataSource)
                    {

                        if (sr.Report != null)
                        {
                            // Here the node list comes from the loader's stored value, not from
                            // XMLDataSource.Field.
                            XmlNodeList nodeList = (XmlNodeList)cache.GetFieldValue(sr.DataField);
                            if (sr.Report.DataSource is XMLDataSource)
                            {
                                ((XMLDataSource)sr.Report.DataSource).NodeList = nodeList;
                            }
                            else
                            {
                                sr.Report.DataSource = new XMLDataSource();
                                ((XMLDataSource)sr.Report.DataSource).NodeList = nodeList;
                            }
                        }
                    }
                    else if (sr.Report != null)
                    {
                        // A non-XML subreport gets the loader's stored value of its DataField as
                        // its data source.
                        sr.Report.DataSource = cache.GetFieldValue(sr.DataField);
                    }
                }
                else if (!(control is ChartControl || control is RichTextBox))
                {
                    // The bound value is read by DataField and the distinct value by DistinctField.
                    if (sectionCache.valueIndexes[index] != -1)
                    {
                        ((IControlLayout)control).SetDefaultBoundValue(cache.GetFieldValue(control.DataField));
                    }

                    // Only TextBox entries can have a distinct index other than -1, so the cast to
                    // TextBox holds.
                    if (sectionCache.distinctIndexes[index] != -1)
                    {
                        ((IControlLayout)control).SetDistinctValue(cache.GetFieldValue(((TextBox)control).DistinctField));
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the current record into the section's controls. Subreports get data sources,
        /// charts refresh, rich text boxes merge fields, and other controls get bound and distinct
        /// values by cached index, falling back to lookup by name for XML sources.
        /// </summary>
        public void ApplySectionData(Section section)
        {
            SectionBinding cache = (SectionBinding)bindingsBySection[section];
            if (cache == null)
            {
                return;
            }
            if (cache.Controls.Length == 0)
            {
                return;
            }
            ARControl control;
            FieldCollection fs = report.DataBinding.Fields;
            int count = cache.Controls.Length;
            for (int index = 0; index < count; index++)
            {
                control = cache.Controls[index];
                // Subreports are handled the same way as in BindSubReports, except that a
                // subreport with no report object gets no pending node list here.
                if (control is SubReport)
                {
                    SubReport sr = (SubReport)control;
                    if (report.DataSource is XMLDataSource)
                    {
                        if (sr.Report != null)
                        {
                            XMLDataSource xds = (XMLDataSource)report.DataSource;
                            XmlNodeList nodeList = (XmlNodeList)xds.Field(sr.DataField, true);
                            if (sr.Report.DataSource is XMLDataSource)
                            {
                                ((XMLDataSource)sr.Report.DataSource).NodeList = nodeList;
                            }
                            else
                            {
                                sr.Report.DataSource = new XMLDataSource();
                                ((XMLDataSource)sr.Report.DataSource).NodeList = nodeList;
                            }
                        }
                    }
                    else if (sr.Report != null)
                    {
                        sr.Report.DataSource = report.DataBinding.GetFieldValue(sr.DataField);
                    }
                }
                else if (control is ChartControl)
                {
                    // Every cached chart has an index other than -1, either its field index or the
                    // placeholder 0, so the chart refreshes on each record.
                    if (cache.valueIndexes[index] != -1)
                    {
                        ChartControl cc = control as ChartControl;
                        if (cc != null)
                        {
                            cc.RefreshData();
                        }
                    }
                }
                else
                {
                    // RichTextBox is checked before the general branch because it also merges the
                    // whole field collection, not just one value.
                    if (cache.valueIndexes[index] != -1 && control is RichTextBox)
                    {
                        RichTextBox rtc = control as RichTextBox;
                        if (rtc != null)
                        {
                            try
                            {
                                // The bound value is set only when the control's DataField names
                                // the field at its cached index. For a placeholder index of 0 with
                                // no DataField, nothing is set.
                                if (control.DataField != null && control.DataField == fs[cache.valueIndexes[index]].Name)
                                {
                                    ((IControlLayout)control).SetDefaultBoundValue(fs[cache.valueIndexes[index]].Value);
                                }
                            }
                            catch (Exception)
                            {
                            }
                            // ApplyFields runs even when the lookup above throws, because the
                            // exception is swallowed.
                            rtc.ApplyFields(fs);
                        }
                    }
                    else if (cache.valueIndexes[index] != -1)
                    {
                        // List sources can hold fields whose dataIndex is -1, such as names added
                        // by BuildBindings, which need their value resolved here.
                        if (report.DataBinding.DataSource is IList && !report.DataBinding.HasNoListSource)
                        {
                            Field f = fs[cache.valueIndexes[index]];
                            Object value = null;
                            // Fields with a dataIndex other than -1 use their stored Value
                            // directly in the else branch.
                            if (f != null && f.dataIndex == -1)
                            {
                                int oidx = -1;
                                String fieldName = f.Name;
                                if (fieldName != null)
                                {
                                    // A dot in the field name chooses the GetListValue path.
                                    oidx = fieldName.IndexOf(".");
                                }
                                if (oidx == -1)
                                {
                                    // With no dot, the field's own Value is used and written back
                                    // unchanged.
                                    value = fs[cache.valueIndexes[index]].Value;
                                    f.Value = value;
                                }
                                else
                                {
                                    // A dotted name is resolved through GetListValue and cached
                                    // into f.Value, so later reads of the field see it.
                                    value = report.DataBinding.GetListValue(f.Name, f.dataIndex);
                                    f.Value = value;
                                }
                                ((IControlLayout)control).SetDefaultBoundValue(value);
                            }
                            else
                            {
                                ((IControlLayout)control).SetDefaultBoundValue(fs[cache.valueIndexes[index]].Value);
                            }
                        }
                        else
                        {
                            ((IControlLayout)control).SetDefaultBoundValue(fs[cache.valueIndexes[index]].Value);
                        }
                    }
                    else if (report.DataBinding.IsXmlSource)
                    {
                        ((IControlLayout)control).SetDefaultBoundValue(report.DataBinding.GetFieldValue(control.DataField));
                    }

                    // A distinct index other than -1 reads the distinct value by index; otherwise
                    // XML sources look up a non-empty DistinctField by name.
                    if (cache.distinctIndexes[index] != -1)
                    {
                        ((IControlLayout)control).SetDistinctValue(fs[cache.distinctIndexes[index]].Value);
                    }
                    else if (report.DataBinding.IsXmlSource)
                    {
                        // Only text boxes carry a DistinctField, so other controls get no distinct
                        // value in the XML fallback.
                        TextBox tb = control as TextBox;
                        if (tb != null && tb.DistinctField != null && tb.DistinctField.Length != 0)
                        {
                            ((IControlLayout)control).SetDistinctValue(report.DataBinding.GetFieldValue(tb.DistinctField));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the section's grouping value for the current record and stores it only if its text
        /// differs from the cached group value. The source is the field by cached index, an "="
        /// expression, or an XML lookup by name.
        /// </summary>
        public void UpdateSectionValue(int sectionIndex)
        {
            Section section = report.Sections[sectionIndex];
            SectionBinding sectionCache = (SectionBinding)bindings[sectionIndex];

            object value = null;
            // The order of checks matters: a found field index wins over an expression or XML
            // lookup.
            if (sectionCache.dataFieldIndex != -1)
            {
                value = report.DataBinding.Fields[sectionCache.dataFieldIndex].Value;
                // A null field value on a list source with dataIndex -1 is resolved through
                // GetListValue and cached into the field.
                if (value == null)
                {
                    Field f = report.DataBinding.Fields[sectionCache.dataFieldIndex];
                    if (f != null && f.dataIndex == -1 && report.DataBinding.DataSource is IList && !report.DataBinding.HasNoListSource)
                    {
                        value = report.DataBinding.GetListValue(f.Name, f.dataIndex);
                        f.Value = value;
                    }
                }
            }
            else if (section.dataField != null && section.dataField.StartsWith("="))
            {
                // The section evaluates an expression data field itself.
                value = section.EvaluateDataField();
            }
            else if (report.DataBinding.IsXmlSource && section.dataField != null && section.dataField.Length != 0)
            {
                value = report.DataBinding.GetFieldValue(section.dataField);
            }
            else
            {
                // With no usable data field, neither groupValueCache nor currentValue changes.
                return;
            }

            String tempValue;
            // Null is compared as an empty string, so null and "" count as the same group.
            if (value == null)
            {
                tempValue = "";
            }
            else
            {
                tempValue = value.ToString();
            }

            String tempGroupValue;
            if (section.groupValueCache == null)
            {
                tempGroupValue = "";
            }
            else
            {
                tempGroupValue = section.groupValueCache.ToString();
            }

            // Values are compared by their ToString text. For example, a cached int 5 and a new
            // string "5" compare equal, so nothing is updated and currentValue keeps its earlier
            // object.
            if (tempValue != tempGroupValue)
            {
                section.groupValueCache = value;
                sectionCache.currentValue = section.groupValueCache;
            }
        }

        /// <summary>
        /// Saves the current value as the baseline for the next HasSectionChanged call.
        /// </summary>
        public void CommitSectionValue(int sectionIndex)
        {
            SectionBinding sectionCache = (SectionBinding)bindings[sectionIndex];
            sectionCache.previousValue = sectionCache.currentValue;
        }

        /// <summary>
        /// Looks up the binding through the section key; it matches bindings[sectionIndex] because
        /// both were filled in Sections order.
        /// </summary>
        public bool HasSectionChanged(int sectionIndex)
        {
            Section section = report.Sections[sectionIndex];
            SectionBinding sectionCache = (SectionBinding)bindingsBySection[section];
            // Two nulls mean no change; exactly one null means a change.
            if (sectionCache.currentValue == null)
            {
                if (sectionCache.previousValue == null)
                {
                    return false;
                }
                return true;
            }
            else
            {
                if (sectionCache.previousValue == null)
                {
                    return true;
                }
                // Compared as text: a previous value of 3 and a current value of "3" count as
                // unchanged, while "3" and "03" count as changed.
                if (sectionCache.previousValue.ToString() == sectionCache.currentValue.ToString())
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Adds one record's value to each summary binding. The field value is converted to a
        /// double and routed to the page or running accumulator, with the distinct value when the
        /// target control has a distinct index.
        /// </summary>
        public void ComputeTotals(Section section, ArrayList totals)
        {
            if (totals == null)
            {
                return;
            }

            TotalsManager.SummaryBinding total;
            ARControl targetControl;
            FieldCollection fs = report.DataBinding.Fields;
            // A null list returns early, and an empty list does nothing.
            int pTotals = totals.Count;
            for (int i = 0; i < pTotals; i++)
            {
                total = (TotalsManager.SummaryBinding)totals[i];
                targetControl = total.control;

                // Each total names its owning section by index (sectionIndex). Its target control is looked
                // up there to find the distinct index.
                SectionBinding cache = (SectionBinding)bindingsBySection[report.Sections[total.sectionIndex]];
                // The "" + prefix turns a null DataField into "", so StartsWith does not throw.
                // Expression totals are processed even when the owning section has no bound
                // controls.
                if (cache != null && (cache.Controls.Length != 0 || ("" + total.textBox.DataField).StartsWith("=")))
                {
                    int sumID = -1;
                    // sumID is the target control's position in the owning section's arrays, or -1
                    // when it is not a cached control.
                    for (int j = 0; j < cache.Controls.Length; j++)
                    {
                        if (targetControl == cache.Controls[j])
                        {
                            sumID = j;
                            break;
                        }
                    }
                    // Subreport targets never add to a total.
                    if (!(targetControl is SubReport))
                    {
                        Object value = null;
                        if (total.textBox.DataField != null)
                        {
                            // The value is taken from the field collection by name first, then
                            // from an expression, then from XML. If none applies it stays null.
                            if (fs.Contains(total.textBox.DataField))
                            {
                                value = fs[total.textBox.DataField].Value;
                            }
                            else if (total.textBox.DataField.StartsWith("="))
                            {
                                value = report.Sections[total.sectionIndex].EvaluateControl(targetControl);
                            }
                            else if (report.DataBinding.IsXmlSource)
                            {
                                value = report.DataBinding.GetFieldValue(total.textBox.DataField);
                            }
                        }
                        // DBNull is skipped unless IsCountFunc() allows it. A value that cannot be
                        // converted adds 0. Count and DCount always add 1 per record.
                        if (value != DBNull.Value || total.IsCountFunc())
                        {
                            double dValue = 0.0;

                            try
                            {
                                if (targetControl is TextBox)
                                {
                                    // For Count and DCount, every record that passes the DBNull
                                    // check adds 1.0, whatever its value.
                                    if (((TextBox)targetControl).SummaryFunc == SummaryFunc.Count
                                        || ((TextBox)targetControl).SummaryFunc == SummaryFunc.DCount)
                                    {
                                        dValue = 1.0;
                                    }
                                    else
                                    {
                                        if (value is DateTime)
                                        {
                                            // Dates are summed as OLE Automation date numbers, so
                                            // Min and Max work on their numeric form.
                                            dValue = ((DateTime)value).ToOADate();
                                        }
                                        else
                                        {
                                            dValue = Convert.ToDouble(value);
                                        }
                                    }
                                }
                                else
                                {
                                    if (value is DateTime)
                                    {
                                        dValue = ((DateTime)value).ToOADate();
                                    }
                                    else
                                    {
                                        dValue = Convert.ToDouble(value);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Any conversion failure adds 0.
                                dValue = 0d;
                            }

                            // The distinct path is taken only when the target control has a cached
                            // distinct index; otherwise the plain Add overloads are used.
                            if (sumID != -1 && cache.distinctIndexes[sumID] != -1)
                            {
                                Object distVal = null;
                                if (fs.Contains(total.textBox.DataField))
                                {
                                    distVal = fs[total.textBox.DistinctField].Value;
                                }
                                else if (report.DataBinding.IsXmlSource)
                                {
                                    distVal = report.DataBinding.GetFieldValue(total.textBox.DistinctField);
                                }

                                // Page totals, and grand totals not scoped to All when computed in
                                // a page footer, go to the page bucket (AddPageValue/AddPageValue). All others go to
                                // the running bucket (AddRunningValue/AddRunningValue).
                                if (total.GetSummaryType() == SummaryType.PageTotal
                                    || (total.GetSummaryType() == SummaryType.GrandTotal
                                    && total.GetSummaryRunning() != SummaryRunning.All
                                    && section.Type == SectionType.PageFooter))
                                {
                                    // A null distinct value is passed as an empty string, so all
                                    // null distinct values share one key.
                                    total.AddPageValue(dValue, distVal == null ? "" : distVal.ToString());
                                }
                                else
                                {
                                    total.AddRunningValue(dValue, distVal == null ? "" : distVal.ToString());
                                }
                            }
                            else
                            {
                                // Same page-or-running split as above, without a distinct key.
                                if (total.GetSummaryType() == SummaryType.PageTotal
                                    || (total.GetSummaryType() == SummaryType.GrandTotal
                                    && total.GetSummaryRunning() != SummaryRunning.All
                                    && section.Type == SectionType.PageFooter))
                                {
                                    total.AddPageValue(dValue);
                                }
                                else
                                {
                                    total.AddRunningValue(dValue);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same split into page and running buckets as ComputeTotals, using the AddPageValueOnDistinctPass/AddRunningValueOnDistinctPass/AddPageValueOnDistinctPass/AddRunningValueOnDistinctPass
        /// accumulators.
        /// </summary>
        public void ComputeDistinctTotals(Section section, ArrayList totals)
        {
            // Returns unless the section passed in has at least one bound control, even though
            // each total's distinct index comes from its own owning section.
            SectionBinding cache = (SectionBinding)bindingsBySection[section];
            if (cache == null)
            {
                return;
            }
            if (cache.Controls.Length == 0)
            {
                return;
            }
            // A null totals list also returns early.
            if (totals == null)
            {
                return;
            }
            FieldCollection fs = report.DataBinding.Fields;
            int pTotals = totals.Count;
            for (int i = 0; i < pTotals; i++)
            {
                TotalsManager.SummaryBinding total;
                total = (TotalsManager.SummaryBinding)totals[i];
                ARControl targetControl = total.control;
                Object value = null;
                // Values come from the field collection, an expression or XML, as in
                // ComputeTotals, and stay null if none applies.
                if (fs.Contains(total.textBox.DataField))
                {
                    value = fs[total.textBox.DataField].Value;
                }
                else if (("" + total.textBox.DataField).StartsWith("="))
                {
                    value = report.Sections[total.sectionIndex].EvaluateControl(targetControl);
                }
                else if (report.DataBinding.IsXmlSource)
                {
                    value = report.DataBinding.GetFieldValue(total.textBox.DataField);
                }
                // There is no IsCountFunc or Count special case here, so DBNull records are always
                // skipped.
                if (value != DBNull.Value)
                {
                    double dValue;
                    try
                    {
                        dValue = Convert.ToDouble(value);
                    }
                    catch (Exception)
                    {
                        dValue = 0d;
                    }
                    // The distinct index is looked up by the position of the total's target control in its
                    // owning section.
                    SectionBinding owner = (SectionBinding)bindingsBySection[report.Sections[total.sectionIndex]];
                    // Array.IndexOf finds the target control by reference, the same search as the
                    // loop in ComputeTotals. A missing owner gives -1.
                    int sumID = owner == null ? -1 : Array.IndexOf(owner.Controls, targetControl);
                    // The owner can only be null when sumID is -1, so reading
                    // owner.distinctIndexes only happens for a found control.
                    if (sumID != -1 && owner.distinctIndexes[sumID] != -1)
                    {
                        Object distVal = null;
                        if (fs.Contains(total.textBox.DataField))
                        {
                            distVal = fs[total.textBox.DistinctField].Value;
                        }
                        else if (report.DataBinding.IsXmlSource)
                        {
                            distVal = report.DataBinding.GetFieldValue(total.textBox.DistinctField);
                        }
                        if (total.GetSummaryType() == SummaryType.PageTotal
                            || (total.GetSummaryType() == SummaryType.GrandTotal
                            && total.GetSummaryRunning() != SummaryRunning.All
                                && section.Type == SectionType.PageFooter))
                        {
                            // A null distinct value is passed as an empty string, as in
                            // ComputeTotals.
                            total.AddPageValueOnDistinctPass(dValue, distVal == null ? "" : distVal.ToString());
                        }
                        else
                        {
                            total.AddRunningValueOnDistinctPass(dValue, distVal == null ? "" : distVal.ToString());
                        }
                    }
                    else
                    {
                        // Totals without a distinct key take the same page-or-running split.
                        if (total.GetSummaryType() == SummaryType.PageTotal
                             || (total.GetSummaryType() == SummaryType.GrandTotal
                             && total.GetSummaryRunning() != SummaryRunning.All
                                 && section.Type == SectionType.PageFooter))
                        {
                            total.AddPageValueOnDistinctPass(dValue);
                        }
                        else
                        {
                            total.AddRunningValueOnDistinctPass(dValue);
                        }
                    }
                }
            }
        }
    }
}
