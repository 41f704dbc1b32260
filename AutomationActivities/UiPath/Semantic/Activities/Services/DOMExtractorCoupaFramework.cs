/*
 * Recognizes page-specific controls and tables in a cached DOM and records them on the cached
 * WebElementData entries, so that later extraction treats them as framework-based.
 * UpdateElementsAsync runs each element that has no FrameworkInfo through the static detector
 * list. The detectors rewrite element types, input values, anchors and FrameworkInfo in place.
 * ExtractTablesAsync matches known div containers by class and configures CoupaTable views for
 * each layout. RecordTables then merges those views into one DataTable on the container, and
 * source pages also get plain HTML tables converted. FrameworkInfo serves as the shared "already
 * handled" marker between these steps, so the order of the detectors and passes matters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Declares control and table extraction as the features, matching the two public extraction
/// methods below.
/// </summary>
[FrameworkProperties(Features = DOMExtractorFrameworkFeatures.ExtractControls | DOMExtractorFrameworkFeatures.ExtractTables)]
internal class DOMExtractorCoupaFramework : IDOMExtractorFramework, IDOMElementValidation
{
    /// <summary>
    /// Passed into every CoupaTable and into DataTableGenerator; this class uses it for nothing
    /// else.
    /// </summary>
    private readonly IDriverService _driverService;

    public DOMExtractorCoupaFramework(IDriverService driverService)
    {
        _driverService = driverService;
    }

    /// <summary>
    /// Skips any element that already carries FrameworkInfo, including one claimed as a side effect
    /// of an earlier element in the same pass, such as the select behind a _chosen div. The options
    /// and token are not read. The work is synchronous, and a completed task is returned.
    /// </summary>
    public Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
    {
        cache.Elements.ForEach(el =>
        {
            if (el.FrameworkInfo != null)
                return;

            var props = el.GetFrameworkElementProperties<CoupaElementProperties>();
            // Any stops at the first detector in s_detectors order that returns true, so at most
            // one detector claims an element. The detector has already changed the element itself,
            // and a true result can also mean the element was ignored, as with an input inside a
            // single-choice drop.
            if (s_detectors.Any(d => d.Invoke(cache, el, props)))
                el.ElementTypeSource = ElementTypeSource.Framework;
        });
        return Task.CompletedTask;
    }

    #region table detection
    /// <summary>
    /// Treats every cached element as a possible table container. Each recognized layout builds one
    /// or more CoupaTable views over the same container, each adding columns for the same rows, and
    /// RecordTables merges them into one DataTable. When isSource is false, only edited invoice
    /// lines and data tables with a toolbar table are taken, and the plain HTML pass is skipped.
    /// </summary>
    public async Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token)
    {
        foreach (var d in cache.Elements)
        {
            var tables = new List<CoupaTable>();
            var tableType = CoupaTableType.None;
            // Stays null for the invoice payments layout and for elements that match no layout; in
            // that second case the view list is empty and RecordTables returns at once.
            Func<(WebElementData CellElement, WebElementData LabelElement), string> getCellText = null;

            if (IsDivWithClass(d, "tableRows"))
            {
                tableType = CoupaTableType.InvoicePayments;
                // The parent of the tableRows div becomes the table element, so the header search
                // starts one level above the rows.
                tables.Add(new CoupaTable(GetParentOrNull(cache, d), cache, _driverService)
                               .SetHeaderElement(false, e => IsDivWithClass(e, "tableHeader"))
                               .SetHeaderCells(false, e => true)
                               .SetRowContainerElement(d)
                               .SetRowElements(false, e => e.Class?.Contains("tableRow_") ?? false)
                               .SetRowsCells(false, IsFormElement));
            }
            else if (IsDivWithClass(d, "s-invoiceEditLineSection"))
            {
                // A section counts as being edited when a matching child div carries both the
                // primaryLine and editMode classes.
                var hasAnEditingLine = cache.GetChildren(d, e => IsDivWithClass(e, "primaryLine", "editMode")).FirstOrDefault() != null;
                if (!isSource && !hasAnEditingLine) // if destination, take only a single table, the one that is in edit mode
                    continue;

                tableType = CoupaTableType.InvoiceLines;
                // Cell text is chosen in order: the input value of a child already claimed by a
                // detector, then the value of the first visible input, and finally the cell text
                // with its label removed.
                getCellText = cellAndLabel => {
                    var frameworkElement = cache.GetChildren(cellAndLabel.CellElement, e => e.FrameworkInfo != null).FirstOrDefault();
                    if (frameworkElement != null && frameworkElement.InputValue != null)
                        return frameworkElement.InputValue;

                    var inputElement = cache.GetChildren(cellAndLabel.CellElement, e => e.IsInputElement() && !e.IsHidden).FirstOrDefault();
                    if (inputElement != null && inputElement.InputValue != null)
                        return inputElement.InputValue;

                    return GetFormElementText(cellAndLabel);
                };

                // Billing form elements take their label from the first label-tagged child, while
                // other form elements use their first child as the label.
                Func<WebElementData, WebElementData> firstLabel = root => cache.GetChildren(root, e => e.IsLabelByTag()).FirstOrDefault();
                tables.Add(new CoupaTable(d, cache, _driverService)
                               .SetRowElements(false, e => e.IsTag("form") && ClassContains(e.Class, "invoiceEditLineGrid"))
                               .SetRowsCellsAndLabels(true, IsFormElement, frmElm =>
                                   (frmElm, IsDivWithClass(frmElm, "form_element", "billing") ? firstLabel(frmElm) : LabelOfFormElement(frmElm, cache))));
            }
            else if (IsDivWithClass(d, "spiffyTable", "dataTable"))
            {
                var hasATable = cache.GetChildren(d, e => e.IsTag("table") && e.ClassContains("toolbar") && e.ClassContains("has-top-buttons")).FirstOrDefault() != null;
                if (!isSource && !hasATable) // if destination, take only tables that have a table element, which ignores pdf line item descriptions (subthead)
                    continue;

                tableType = CoupaTableType.CollectionOfFormElements;
                getCellText = GetFormElementText;
                // Acts as a scratch view used only to collect the line-wrapper rows under the
                // datatable_wrapper. Its rows are shared by the four views below, each of which
                // slices a different block out of every row.
                var tableElement = new CoupaTable(d, cache, _driverService)
                                       .RefineTableElement(true, e => IsDivWithClass(e, "datatable_wrapper"))
                                       .SetRowElements(true, e => IsDivWithClass(e, "line-wrapper"));

                // The item info block gets the fixed headers Item and Supplier, and the price info
                // view below gets three fixed names in the same way.
                tables.Add(new CoupaTable(d, cache, _driverService)
                               .SetRowElements(tableElement.RowElements)
                               .RefineRowElements(true, e => IsDivWithClass(e, "itemInfo"))
                               .SetRowsCells(false, e => true)
                               .SetHeaderStrings(new string[] { "Item", "Supplier" }));
                tables.Add(new CoupaTable(d, cache, _driverService)
                               .SetRowElements(tableElement.RowElements)
                               .RefineRowElements(true, e => IsDivWithClass(e, "priceInfo"))
                               .SetRowsCells(false, e => true)
                               .SetHeaderStrings(new string[] { "Unit Price", "Currency", "Price info" }));
                tables.Add(new CoupaTable(d, cache, _driverService)
                               .SetRowElements(tableElement.RowElements)
                               .SetRowsCellsAndLabels(true, IsFormElement, frmElm => (frmElm, LabelOfFormElement(frmElm, cache))));
                // Billing cells exclude links and buttons, and their header strings are built by
                // SetHeaderStringsBasedOn from the "Billing " prefix.
                tables.Add(new CoupaTable(d, cache, _driverService)
                               .SetRowElements(tableElement.RowElements)
                               .RefineRowElements(true, e => IsSpanWithClass(e, "billingHoverSpec") || IsSpanWithClass(e, "account_code_w"))
                               .SetRowsCells(false, e => !e.IsTag("a") && !e.IsTag("button"))
                               .SetHeaderStringsBasedOn("Billing "));
            }
            else if (IsDivWithClass(d, "spiffyTable", "po_change"))
            {
                tableType = CoupaTableType.CollectionOfFormElements;
                getCellText = GetFormElementText;

                var tableElement = new CoupaTable(d, cache, _driverService)
                                       .SetRowElements(true, e => IsDivWithClass(e, "line-wrapper"));

                // Headers come from the th cells of the po-line-table thead. Each line-wrapper row
                // is narrowed first to its po-line-table and then to tr rows with class row, and
                // the line-number cell is left out.
                tables.Add(new CoupaTable(d, cache, _driverService)
                               .SetHeaderElement(true, e => e.IsTableByTag() && ClassContains(e.Class, "po-line-table"))
                               .RefineHeaderElement(false, e => e.IsTableHeadByTag())
                               .SetHeaderCells(true, e => e.IsTableCellHeaderByTag())
                               .SetRowElements(tableElement.RowElements)
                               .RefineRowElements(true, e => e.IsTableByTag() && ClassContains(e.Class, "po-line-table"))
                               .RefineRowElements(true, e => e.IsTableRowByTag() && ClassContains(e.Class, "row"))
                               .SetRowsCells(false, e => e.IsTableCellByTag() && !ClassContains(e.Class, "td-line-num"))
                );
                // Adds the label and value form elements found in each line's po-line-content row
                // as further columns.
                tables.Add(new CoupaTable(d, cache, _driverService)
                               .SetRowElements(tableElement.RowElements)
                               .RefineRowElements(true, e => IsDivWithClass(e, "row", "po-line-content"))
                               .SetRowsCellsAndLabels(true, IsFormElement, frmElm => (frmElm, LabelOfFormElement(frmElm, cache))));
            }

            // Runs for every element, whether it matched a layout or not.
            await RecordTables(tables, tableType, getCellText);
        }

        // Plain HTML tables are converted only on the source side.
        if (isSource)
        {
            // pure HTML tables - from xlsx files from DownloadExcel button, from pdf, print view or invoice document links

            var tables = cache.Elements.Where(e => !e.IsHidden && e.IsTableByTag()).ToList();
            // Keeps tables whose class marks them as data tables, or tables that sit within three
            // ancestor levels of a spiffyTable or coupaTable__container div.
            tables = tables.Where(t => IsCoupaDataTable(t) || HtmlTableInCoupaTableContainer(t, cache)).ToList();
            foreach (var el in tables)
            {
                // Skips tables that are already claimed, such as the nested tables marked by
                // RecordTables.
                if (el.FrameworkInfo == null)
                    await TryExtractHtmlTableAsync(el, cache);
            }
        }

        // Runs after both passes, so it covers tables from the container layouts and from the
        // plain HTML pass; their input descendants are ignored so that they are not extracted
        // again as standalone controls.
        cache.Elements.Where(e => e.ElementTypeSource.IsFrameworkBased() && e.IsTableElement())
            .ForEach(table => cache.GetChildren(table, e => e.IsInputElement()).ForEach(e => e.Ignore()));
    }
    #endregion

    /// <summary>
    /// Finalizes all views of one container together, then writes a single DataTable to the first
    /// non-null InitialTableElement among them. Nothing is written unless at least one view passes
    /// IsValid. The DomCache of the first view is used for marking, and every view in one call is
    /// built from the same cache.
    /// </summary>
    async Task RecordTables(List<CoupaTable> tables, CoupaTableType tableType, Func<(WebElementData CellElement, WebElementData LabelElement), string> getCellText)
    {
        if (tables.Count == 0)
            return;

        WebElementData tableElement = null;
        int countValid = 0;
        await CoupaTable.FinalizeAsync(tables, UiNodeAttribute.HtmlVisibleInnerText, getCellText);
        foreach (var c in tables) {
            tableElement ??= c.InitialTableElement;
            if (c.IsValid())
                countValid++;
        }

        if (tableElement != null && countValid > 0)
        {
            tableElement.ExtractedTable = CoupaTable.ToDataTable(tables.ToArray());
            // Passing true also marks the nested table tags as processed, so the plain HTML pass
            // skips them.
            MarkTableAsProcessed(tableElement, tables[0].DomCache, tableType, true);
        }
    }

    /// <summary>
    /// Returns the cell's inner text with the label's text cut from its start and then trimmed. For
    /// example, cell "Quantity 5" with label "Quantity" gives "5". Text that does not start with
    /// the label comes back untrimmed. A missing cell or label gives an empty string.
    /// </summary>
    static string GetFormElementText((WebElementData cellElement, WebElementData labelElement) cellAndLabel)
    {
        if (cellAndLabel.cellElement == null || cellAndLabel.labelElement == null)
            return "";

        var text = cellAndLabel.cellElement.InnerText ?? "";
        var label = cellAndLabel.labelElement.InnerText ?? "";
        if (label.Length <= text.Length && text.StartsWith(label))
            text = text.Substring(label.Length).Trim();
        return text;
    }

    /// <summary>
    /// The tag check comes first, and the class test runs only on divs.
    /// </summary>
    static bool IsDivWithClass(WebElementData e, string cls) => e.IsDivByTag() && ClassContains(e.Class, cls);
    static bool IsDivWithClass(WebElementData e, string cls1, string cls2) => e.IsDivByTag() && ClassContains(e.Class, cls1) && ClassContains(e.Class, cls2);
    static bool IsSpanWithClass(WebElementData e, string cls) => e.IsSpanByTag() && ClassContains(e.Class, cls);
    /// <summary>
    /// A form element is a div that carries any of three classes: form_element, formElementReadonly
    /// or itemReview.
    /// </summary>
    static bool IsFormElement(WebElementData e) => IsDivWithClass(e, "form_element") || IsDivWithClass(e, "formElementReadonly") || IsDivWithClass(e, "itemReview");

    /// <summary>
    /// Takes the first child returned by the cache as the label without checking its tag; a null
    /// form element gives null.
    /// </summary>
    WebElementData LabelOfFormElement(WebElementData formElement, DOMCache cache) => formElement == null ? null : cache.GetChildren(formElement).FirstOrDefault();

    #region detect HTML tables
    /// <summary>
    /// Stores the result only when it has at least one column and one row. On success the table is
    /// marked as PureHtml, and every child returned by the cache is ignored so that its cells are
    /// not extracted again as controls.
    /// </summary>
    async Task TryExtractHtmlTableAsync(WebElementData table, DOMCache cache)
    {
        var tableData = HTMLTableExtractor.ExtractTable(cache, table);
        if (tableData == null)
            return;
        var dataTable = await DataTableGenerator.GenerateTableAsync(_driverService, tableData,
            new GenerateTableSettings {
                EnablePopulateInnerText = true,
                TrimWhiteSpaces = true,
                TextAttribute = UiNodeAttribute.HtmlVisibleInnerText,
                ValueProvider = el =>
                {
                    // When a cell's default value is blank and the cell has exactly one child that
                    // is an input, the cell takes that child's value instead. Checkboxes and radio
                    // buttons give their selected state, and other inputs give their input value.
                    var val = HTMLTableExtractor.DefaultValueProvider(el);
                    if (val is string valstr && valstr.Trim() == "") { // empty string
                        var children = cache.GetChildren(el, null, c => false); // all children
                        if (children.Count() == 1) {
                            var child = children.First();
                            if (child.ElementType.IsInputElement())
                                val = child.ElementType == UIElementType.CheckBox || child.ElementType == UIElementType.RadioButton ? child.IsSelected : child.InputValue;
                        }
                    }
                    return val;
                }
            });

        if (dataTable == null || dataTable.Columns.Count == 0 || dataTable.Rows.Count == 0)
            return;
        table.ExtractedTable = dataTable;
        MarkTableAsProcessed(table, cache, CoupaTableType.PureHtml);

        cache.GetChildren(table).ForEach(child => child.Ignore());
    }

    /// <summary>
    /// Accepts only table tags whose class list includes coupa_datatable, tabular or table.
    /// </summary>
    bool IsCoupaDataTable(WebElementData el)
    {
        if (el == null) return false;

        if (el.IsTableByTag())
        {
            if (ClassContains(el.Class, "coupa_datatable") || ClassContains(el.Class, "tabular") || ClassContains(el.Class, "table"))
                return true;
        }
        return false;
    }

    bool HtmlTableInCoupaTableContainer(WebElementData el, DOMCache cache)
    {
        if (el == null) return false;

        if (el.IsTableByTag())
        {
            var parent = el;
            // Checks the parent, the grandparent and the great-grandparent for a spiffyTable or
            // coupaTable__container div.
            for (int i = 0; i < 3; i++) {
                parent = GetParentOrNull(cache, parent);
                if (IsDivWithClass(parent, "spiffyTable") || IsDivWithClass(parent, "coupaTable__container"))
                    return true;
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Turns the element into a framework-sourced Table and stores the layout in FrameworkInfo,
    /// whose WasProcessedAsTable flag lets later passes skip it. With
    /// markInnerHtmlTablesAsProcessed set, every nested table tag also gets a FrameworkInfo, which
    /// replaces any FrameworkInfo it had before.
    /// </summary>
    void MarkTableAsProcessed(WebElementData table, DOMCache cache, CoupaTableType tableType, bool markInnerHtmlTablesAsProcessed = false)
    {
        table.ElementType = UIElementType.Table;
        table.ElementTypeSource = ElementTypeSource.Framework;
        table.FrameworkInfo = new CoupaFrameworkInfo { WasProcessedAsTable = true, TableType = tableType };
        if (markInnerHtmlTablesAsProcessed)
            cache.GetChildren(table, e => e.IsTableByTag()).ForEach(e => e.FrameworkInfo = new CoupaFrameworkInfo { WasProcessedAsTable = true });
    }


    #region controls detection
    /// <summary>
    /// Each detector receives the cache, the element and its CoupaElementProperties, changes the
    /// element or related elements in place, and returns true when it has claimed the element.
    /// </summary>
    static readonly Func<DOMCache, WebElementData, CoupaElementProperties, bool>[] s_detectors = [
        DetectDivCoveredSelect,
        DetectControlsTransformingIntoComboAtClick,
        DetectDivEmulatedMultiselect,
        DetectMultiValuePicker,
        DetectInputTypeTextAsCombobox
    ];
    /// <summary>
    /// A visible text input whose type is still unknown or invalid becomes a combo box when it
    /// carries any of these classes.
    /// </summary>
    static readonly string[] s_classesOfInputTypeTextAsCombo = ["ui-autocomplete-input", "ComboBox__input", "inputSearch"];

    /// <summary>
    /// Handles a DIV whose id ends in _chosen and whose class includes chosen-container, standing
    /// in for the select with the same id minus that suffix. The select is made Invalid so that it
    /// is not extracted itself. A single select moves its value onto the div. A multi select moves
    /// its value onto the first text input inside the div, which is then flagged as needing an
    /// additional click on select.
    /// </summary>
    static bool DetectDivCoveredSelect(DOMCache cache, WebElementData el, CoupaElementProperties props)
    {
        if (el.Tag != "DIV" ||
            String.IsNullOrEmpty(el.Id) ||
            !el.Id.EndsWith("_chosen") ||
            !ClassContains(el.Class, "chosen-container")
        )
        {
            // Covers the case where the element is not the container: a text input inside a
            // chosen-drop, chosen-container-single div is ignored but still counts as claimed.
            if (IsInputTypeText(el))
            {
                if (cache.GetAncestors(el, e => e.Tag == "DIV" && ClassContains(e.Class, "chosen-drop") && ClassContains(e.Class, "chosen-container-single")).FirstOrDefault() != null)
                {
                    el.Ignore();
                    el.FrameworkInfo = CoupaFrameworkInfo.Default;
                    return true;
                }
            }
            return false;
        }

        // Removes the "_chosen" suffix, so "country_chosen" looks up the select "country".
        var selectId = el.Id.Substring(0, el.Id.Length - "_chosen".Length);
        if (!cache.TryGetElementById(selectId, out var select) || !select.IsSelectByTag())
            return false;

        // The select is claimed even when the multi-select branch below finds no text input and
        // returns false.
        select.ElementType = UIElementType.Invalid;
        select.ElementTypeSource = ElementTypeSource.Framework;
        select.FrameworkInfo = CoupaFrameworkInfo.Default;

        if (select.IsMultiSelect)
        {
            var inputText = GetInputTypeTextFrom(cache, el);
            if (inputText != null)
            {
                inputText.ElementType = UIElementType.ComboBox;
                inputText.InputValue = select.InputValue;
                // Keeps the earlier value source when the select had no value.
                inputText.InputValueSource = inputText.InputValue != null ? InputValueSource.Framework : inputText.InputValueSource;
                inputText.FrameworkInfo = new CoupaFrameworkInfo { RequiresAdditionalClickOnSelect = true };
                return true;
            }
        }
        else
        {
            el.ElementType = UIElementType.ComboBox;
            el.InputValue = select.InputValue;
            el.InputValueSource = el.InputValue != null ? InputValueSource.Framework : el.InputValueSource;
            el.FrameworkInfo = CoupaFrameworkInfo.Default;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Claims a button with the buttonAsLink and accountName classes, or a DIV with the
    /// account_wraper class, but only when it sits inside a form_element div. The element becomes a
    /// combo box anchored to the first LABEL of that form element. Only the button variant is
    /// flagged as needing an additional click on select.
    /// </summary>
    static bool DetectControlsTransformingIntoComboAtClick(DOMCache cache, WebElementData el, CoupaElementProperties props)
    {
        var isButtonAsLink = el.IsButtonByTag() && ClassContains(el.Class, "buttonAsLink") && ClassContains(el.Class, "accountName");
        var isDivAccountWrapper = el.Tag == "DIV" && ClassContains(el.Class, "account_wraper");
        if (isButtonAsLink || isDivAccountWrapper)
        {
            var formElement = GetFormElement(el, cache);
            if (formElement != null)
            {
                el.ElementType = UIElementType.ComboBox;
                el.FrameworkInfo = !isButtonAsLink ? CoupaFrameworkInfo.Default : new CoupaFrameworkInfo { RequiresAdditionalClickOnSelect = true };
                SetLabel(el, GetFirstLabel(formElement, cache));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both multi-select detectors share one routine and differ only in the s_genericMultiSelects
    /// entry they use.
    /// </summary>
    static bool DetectDivEmulatedMultiselect(DOMCache cache, WebElementData el, CoupaElementProperties props) => GenericDetectInputTextAsMultiSelect(cache, el, MultiSelectType.DivEmulatedMultiselect);
    static bool DetectMultiValuePicker(DOMCache cache, WebElementData el, CoupaElementProperties props) => GenericDetectInputTextAsMultiSelect(cache, el, MultiSelectType.MultiValuePicker);

    /// <summary>
    /// Requires a type not yet decided (Unknown or Invalid) and a non-empty size, so already typed
    /// elements and zero-size inputs stay as they are.
    /// </summary>
    static bool DetectInputTypeTextAsCombobox(DOMCache cache, WebElementData el, CoupaElementProperties props)
    {
        if ((el.ElementType == UIElementType.Unknown || el.ElementType == UIElementType.Invalid) &&
            IsInputTypeText(el) && !el.IsEmptySize && s_classesOfInputTypeTextAsCombo.Any(cls => ClassContains(el.Class, cls))
        )
        {
            el.ElementType = UIElementType.ComboBox;
            el.FrameworkInfo = CoupaFrameworkInfo.Default;
            return true;
        }
        return false;
    }

    enum MultiSelectType { DivEmulatedMultiselect, MultiValuePicker }
    /// <summary>
    /// Describes one multi-select layout: the classes the input must all carry, the optional parent
    /// tag and class, the ancestor that holds the chosen values, and the tag and class of each
    /// value child.
    /// </summary>
    record GenericMultiSelect(string[] InputTextClasses, string InputTextParentTag, string InputTextParentClass, string AncestorTag, string AncestorClass, string ChildTag, string ChildClass);
    /// <summary>
    /// The DivEmulatedMultiselect entry requires four input classes and sets no parent rule.
    /// MultiValuePicker requires no input class but needs an LI parent with the
    /// multi_value_field_wrapper class.
    /// </summary>
    static readonly Dictionary<MultiSelectType, GenericMultiSelect> s_genericMultiSelects = new() {
        { MultiSelectType.DivEmulatedMultiselect, new(["ComboBox__input", "-clearable", "-multiSelectField", "s-multiSelectField"], null, null, "DIV", "s-comboBoxContainer", "DIV", "ComboBox__multiValue") },
        { MultiSelectType.MultiValuePicker, new([], "LI", "multi_value_field_wrapper", "UL", "multi_value_picker_list", "LI", "pickable_value") }
    };

    /// <summary>
    /// Claims a text input when every listed class is present, the parent rules hold and an
    /// ancestor with the given tag and class exists. The value joins the framework Value of each
    /// matching child of that ancestor with ", ", using an empty string for missing values. For
    /// example, items "A" and "B" give "A, B", and no items give an empty string.
    /// </summary>
    static bool GenericDetectInputTextAsMultiSelect(DOMCache cache, WebElementData inputText, MultiSelectType type)
    {
        if (!IsInputTypeText(inputText))
            return false;

        if (!s_genericMultiSelects.TryGetValue(type, out var multiSelect))
            return false;

        foreach (var cls in multiSelect.InputTextClasses)
        {
            if (!ClassContains(inputText.Class, cls))
                return false;
        }

        // A missing parent becomes null, so the checks below fail on it only when a parent rule is
        // set.
        if (!cache.TryGetParent(inputText, out var parentInputText))
            parentInputText = null;

        // check direct parent, in some cases is (indirectly) a descendant of the desired ancestor
        if (!string.IsNullOrEmpty(multiSelect.InputTextParentTag) && (parentInputText == null || parentInputText.Tag != multiSelect.InputTextParentTag))
            return false;

        if (!string.IsNullOrEmpty(multiSelect.InputTextParentClass))
        {
            if (parentInputText == null || !ClassContains(parentInputText.Class, multiSelect.InputTextParentClass))
                return false;
        }

        // detect ancestor
        var ancestor = GetAncestorWithTagAndClass(inputText, cache, multiSelect.AncestorTag, multiSelect.AncestorClass);
        if (ancestor == null)
            return false;

        // extract value
        var valuesOfMultiselect = cache.GetChildren(ancestor, c => c.Tag == multiSelect.ChildTag && ClassContains(c.Class, multiSelect.ChildClass))
            .Select(c => c.GetFrameworkElementProperties<CoupaElementProperties>()?.Value ?? "").ToArray();

        // transform to array and string value
        inputText.ElementType = UIElementType.ComboBox;
        inputText.InputValue = String.Join(", ", valuesOfMultiselect);
        inputText.InputValueSource = InputValueSource.Framework;
        inputText.FrameworkInfo = CoupaFrameworkInfo.Default;
        return true;
    }
    #endregion

    #region helpers
    /// <summary>
    /// Every class test in this file goes through this helper, so a change here affects both table
    /// and control detection.
    /// </summary>
    static bool ClassContains(string htmlClasses, string specificClass) => htmlClasses.ContainsValueBySeparator(specificClass, false);
    /// <summary>
    /// Uses ordinary string equality, which is case-sensitive, so the tag must be "INPUT" in upper
    /// case and the type must be "text" in lower case.
    /// </summary>
    static bool IsInputTypeText(WebElementData el) => el.Tag == "INPUT" && el.Type == "text";

    static WebElementData GetInputTypeTextFrom(DOMCache cache, WebElementData root) => cache.GetChildren(root, el => IsInputTypeText(el)).FirstOrDefault();

    // works for every element in the "select" field, and also for the "placeholder" itself or any other text-like solution (otherwise, they are not about separated from their Label too)
    static WebElementData GetFormElement(WebElementData el, DOMCache cache) => GetAncestorDivWithClass(el, cache, "form_element");
    static WebElementData GetAncestorDivWithClass(WebElementData el, DOMCache cache, string cls) => GetAncestorWithTagAndClass(el, cache, "DIV", cls);
    static WebElementData GetAncestorWithTagAndClass(WebElementData el, DOMCache cache, string tag, string cls) => cache.GetAncestors(el, e => e.Tag == tag && ClassContains(e.Class, cls)).FirstOrDefault();
    static WebElementData GetFirstLabel(WebElementData el, DOMCache cache) => cache.GetChildren(el, e => e.Tag == "LABEL").FirstOrDefault();
    /// <summary>
    /// Anchors the element to its label as a framework auto anchor; it returns false and changes
    /// nothing when either one is null.
    /// </summary>
    static bool SetLabel(WebElementData el, WebElementData label)
    {
        if (el == null || label == null)
            return false;
        el.MainAutoAnchor = new DOMAutoAnchor { Anchor = label, AnchorType = DOMAutoAnchorType.Framework };
        return true;
    }

    /// <summary>
    /// Returns null when the cache has no parent for the element.
    /// </summary>
    WebElementData GetParentOrNull(DOMCache cache, WebElementData element) { return cache.TryGetParent(element, out var p) ? p : null; }
    #endregion

    /// <summary>
    /// Field state reading is not offered by this class, and the method always throws.
    /// </summary>
    public Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }
}
