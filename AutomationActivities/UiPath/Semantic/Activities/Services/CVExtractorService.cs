/*
 * Builds a UI schema from a screenshot by combining computer-vision analysis with the UI driver's
 * live element tree, and also returns OCR words, replacing their text with driver text where the
 * driver has it. GetSchemaInternalAsync requests a CV analysis, and GetDriverDataAsync then runs a
 * fixed pipeline over one shared DriverData. The pipeline maps CV regions to screen points,
 * resolves driver nodes, removes duplicates, finds anchors (browser-side label detection first,
 * then CV anchor relations), resolves anchors to nodes and reads driver text. ToSchema turns each
 * surviving node into a target/anchor pair. Each step mutates DriverData.Nodes in place, so later
 * steps depend on the order of the earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.Semantic.Activities.Services;

internal class CVExtractorService : BaseExtractor<ComputerVisionRequest>, ICVExtractorService
{
    private readonly IComputerVisionService _computerVisionService;
    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IConfigService _configService;
    private readonly ISemaJsRunnerService _jsRunner;
    private readonly ITaggedLogger _logger;

    public CVExtractorService(
        IComputerVisionService computerVisionService,
        IDriverService driverService,
        IDriverAsyncService driverAsyncService,
        IConfigService configService,
        ISemaJsRunnerService jsRunner,
        ITaggedLoggerFactory loggerFactory)
    {
        // The logger comes from TryCreate, and every log call below uses the conditional
        // Info?/Error? writers.
        _computerVisionService = computerVisionService;
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
        _jsRunner = jsRunner;
        _configService = configService;
        loggerFactory.TryCreate(nameof(CVExtractorService), out _logger);
    }
     
    /// <summary>
    /// Returns OCR words for the image. When an indicated node is given, each word is mapped to a
    /// driver node, and the driver's text replaces the OCR text when it is available.
    /// </summary>
    public async Task<IWordInfo[]> GetWordsAsync(ComputerVisionOCRRequest request, CancellationToken token)
    {
        var cvResponse = await _computerVisionService.GetAnalysisAsync(new SemaCvAnalysisRequest
        {
            IndicateElementData = new IndicateElementData()
            {
                ImageBase64 = request.Image.ToBase64(),
                ImageArea = request.ImageAreaOnScreen,
                Node = request.IndicatedNode
            },
            AnalysisType = CvAnalysisType.Ocr
        }, token);

        // Cancellation is handled by returning an empty array here rather than by throwing.
        if (cvResponse == null || token.IsCancellationRequested)
        {
            return [];
        }

        if (cvResponse.WordInfos.IsNullOrEmpty())
        {
            return [];
        }

        if (request.IndicatedNode == null)
        {
            // Without an indicated node there is no driver context, so the OCR words are returned
            // as they are, every entry after the first.
            return cvResponse.WordInfos.Skip(1).ToArray();
        }

        // The same first entry is skipped as in the branch without a node. This list object
        // becomes data.Nodes, so the collection steps below act on it directly.
        var nodes = cvResponse.WordInfos.Skip(1).Select(w => new CvDriverNodeData { WordInfo = w }).ToList();
        if (nodes.Count == 0)
        {
            return [];
        }

        // Only the fields the two collection steps read are set here. CollectInputBoxText stays
        // false, but OCR word nodes have no CV element, so their type is Text and they still pass
        // the text filter.
        var data = new DriverData
        {
            IsBrowser = await _driverAsyncService.IsBrowserAsync(request.IndicatedNode),
            CvResponse = cvResponse,
            ImageArea = request.ImageAreaOnScreen,
            IndicatedNode = request.IndicatedNode,
            Nodes = nodes
        };

        // CV anchors are not resolved here, because word nodes carry no anchor.
        await CollectNodeAndAreaAsync(data, includeCvAutoAnchors: false, token);
        await CollectDriverTextAsync(data, token);

        // For browser webs we try to collect the real text from DOM node
        return nodes.Select(n => n.DriverText is not null
            ? new WordInfo(n.DriverText, n.WordInfo.Area)
            : n.WordInfo
        ).ToArray();
    }

    /// <summary>
    /// Runs the whole analysis inside Task.Run. It returns null when CV yields no anchor relations,
    /// and otherwise returns the schema built from driver data. Any exception is traced and
    /// rethrown.
    /// </summary>
    protected override async Task<Schema> GetSchemaInternalAsync(ComputerVisionRequest request, CancellationToken token)
    {
        return await Task.Run(async () =>
        {
            try
            {
                var isSource = request.EnableTextBasedTargets;
                // Table detection is requested only when text-based targets are enabled and the
                // configuration turns on source table detection. Both conditions come from
                // settings read at call time.
                var elements = isSource && _configService.Get().Settings.EnableSourceCVTableDetection
                    ? CvAnalysisType.Anchors | CvAnalysisType.Ocr | CvAnalysisType.UIElements | CvAnalysisType.Table
                    : CvAnalysisType.Anchors | CvAnalysisType.Ocr | CvAnalysisType.UIElements;

                var cvResponse = await _computerVisionService.GetAnalysisAsync(new SemaCvAnalysisRequest
                {
                    IndicateElementData = request.IndicateElement,
                    AnalysisType = elements
                }, token);
                
                // Anchor relations are required by AddCvAutoAnchorIfRequired and
                // GetNodesFromCVRelations, so a response without them yields no schema.
                if (cvResponse?.AnchorRelations == null)
                {
                    return null;
                }

                _logger.Info?.Write("Run driver analysis");
                var driverData = await GetDriverDataAsync(cvResponse, request, token);
                token.ThrowIfCancellationRequested();

                // If the driver resolved nothing, for example because no element mapped to a
                // driver node, a source request falls back to nodes built only from CV relations
                // and tables, with no driver nodes attached.
                if (driverData.Nodes.Count == 0 && isSource)
                {
                    driverData.Nodes = GetNodesFromCVRelations(cvResponse).ToList();
                }

                _logger.Info?.Write("Prepare schema");
                return ToSchema(driverData);
            }
            catch (Exception e)
            {
                e.Trace(TraceEventType.Error);
                throw;
            }
        });
    }

    /// <summary>
    /// Runs the driver pipeline in a fixed order. Resolving nodes must come before deduplication,
    /// which compares driver areas, and before anchor detection, which needs driver nodes. Anchors
    /// must exist before the pruning step, and CV anchors must be resolved before the text-target
    /// check compares areas.
    /// </summary>
    private async Task<DriverData> GetDriverDataAsync(
        ComputerVisionAnalysisResult response,
        ComputerVisionRequest request, 
        CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger(nameof(GetDriverDataAsync));
        perfLogger.Info?.Write($"{nameof(GetDriverDataAsync)}.START");

        // The first nodes are only high-confidence CV Select, Checkbox and RadioButton elements. A
        // checkbox gets "true" or "false" from its Checked flag here, so CollectDriverTextAsync
        // leaves it out later.
        var driverData = new DriverData
        {
            ImageArea = request.IndicateElement.ImageArea,
            IndicatedNode = request.IndicateElement.Node,
            CvResponse = response,
            IsBrowser = _driverService.IsBrowser(request.IndicateElement.Node),
            TopParentNode = _driverService.GetTopParent(request.IndicateElement.Node),
            AllowTextTargets = request.EnableTextBasedTargets,
            CollectSelectItemInfo = request.CollectDropDownWithDriver,
            CollectInputBoxText = request.CollectInputBoxWithDriver,
            Nodes = response.CvElementData
                .Where(e => e.ConfidenceType == VisionConfidenceType.High && 
                            e.CategoryType is VisionCategoryType.Select or VisionCategoryType.Checkbox or VisionCategoryType.RadioButton)
                .Select(e => new CvDriverNodeData
                {
                    Element = e,
                    CvDropDownArrowArea = GetDropDownArrow(e, response),
                    DriverText = e.CategoryType == VisionCategoryType.Checkbox ? e.Flag.HasFlag(CvFlagType.Checked) ? "true" : "false" : null
                }).ToList()
        };

        // The indicated window is brought to the foreground before screen-point lookups, since the
        // node lookup works from screen positions.
        await _driverService.ToForegroundSafe(request.IndicateElement.Node, 0, token);
        perfLogger.Info?.Write("ToForegroundSafe");
        
        await CollectNodeAndAreaAsync(driverData, includeCvAutoAnchors: false, token);
        perfLogger.Info?.Write("CollectNodeAndAreaAsync");
        
        RemoveDuplicateElements(driverData);
        perfLogger.Info?.Write("RemoveDuplicateElements");
        
        CollectDropdownInfo(driverData);
        perfLogger.Info?.Write("CollectDropdownInfo");
        
        await CollectDriverAutoAnchors(driverData, token);
        perfLogger.Info?.Write("CollectDriverAutoAnchors");

        // OCR targets are added after deduplication and driver anchor detection, so they have no
        // driver node yet. The second CollectNodeAndAreaAsync call resolves them or drops them.
        AddOcrTargetsIfRequired(driverData);
        perfLogger.Info?.Write("AddOcrTargetsIfRequired");

        AddCvAutoAnchorIfRequired(driverData);
        perfLogger.Info?.Write("AddCvAutoAnchorIfRequired");
        
        // Remove all nodes that do not have an anchor
        driverData.Nodes.RemoveWhere(d => d.CvAutoAnchor == null && d.DriverAutoAnchor == null);
        // This second pass resolves the newly added OCR targets and every CV anchor word that has
        // no driver node yet. Targets that still cannot be resolved are removed.
        await CollectNodeAndAreaAsync(driverData, true, token);
        perfLogger.Info?.Write("CollectNodeAndAreaAsync");
        
        RemoveInvalidTextTargets(driverData, _logger);
        perfLogger.Info?.Write("RemoveInvalidTextTargets");
        
        await CollectDriverTextAsync(driverData, token);
        perfLogger.Info?.Write("CollectDriverTextAsync");

        perfLogger.Info?.Write($"{nameof(GetDriverDataAsync)}.END");
        return driverData;
    }

    // The CV might detect the same element with different text-based targets
    private static void RemoveDuplicateElements(DriverData driverData)
    {
        // The first node seen with a given driver area is kept and every later node with the same
        // area is removed. Nodes with an empty driver area are never removed by this step.
        var foundAreas = new HashSet<Rectangle>();
        driverData.Nodes.RemoveWhere(dn =>
        {
            if (dn.DriverArea == Rectangle.Empty)
                return false;

            if (foundAreas.Contains(dn.DriverArea))
                return true;
                
            foundAreas.Add(dn.DriverArea);
            return false;
        });
    }

    /// <summary>
    /// Removes text targets whose CV anchor resolved to exactly the same driver area as the target,
    /// which means anchor and target are the same element. Non-text targets, and targets whose
    /// anchor is missing or unresolved, are kept. The removed count is logged.
    /// </summary>
    internal static void RemoveInvalidTextTargets(DriverData driverData, IBaseLogger logger)
    {
        var removed = driverData.Nodes.RemoveWhere(n =>
        {
            if (n.ElementType != UIElementType.Text || n.CvAutoAnchor == null || n.CvAutoAnchor.DriverArea == Rectangle.Empty)
                return false;

            var isSameArea = n.DriverArea == n.CvAutoAnchor.DriverArea;
            if (isSameArea)
            {
                logger.Info?.Write($"Remove text target: '{n.Text}', with anchor: '{n.CvAutoAnchor.Text}' since it's anchor area matches the target area {n.DriverArea}");
            }

            return isSameArea;
        });
        
        logger.Info?.Write($"{nameof(RemoveInvalidTextTargets)}: removed {removed} targets.");
    }

    /// <summary>
    /// Adds one node for each CV anchor relation whose target is an OCR element, but only when
    /// text-based targets are allowed. These nodes start with only Element set.
    /// </summary>
    private void AddOcrTargetsIfRequired(DriverData driverData)
    {
        if (!driverData.AllowTextTargets)
            return;
        
        var nodes = driverData.CvResponse.AnchorRelations
            .Where(r => r.Target is OcrElementData)
            .Select(r => new CvDriverNodeData { Element = r.Target })
            .ToArray();
        
        _logger.Info?.Write($"OCR targets -> added {nodes.Length} elements");
        driverData.Nodes.AddRange(nodes);
    }

    /// <summary>
    /// Gives a CV anchor to every node that lacks a driver anchor or has one that does not need its
    /// own node. The anchor is the first anchor word of the relation whose Target equals the node's
    /// Element. Nodes with no matching relation or no anchor words are left unchanged.
    /// </summary>
    private static void AddCvAutoAnchorIfRequired(DriverData driverData)
    {
        // Find cv anchors
        driverData.Nodes
            .Where(d => d.DriverAutoAnchor is not { IsNodeRequired: true })
            .ForEach(d =>
            {
                var rel = driverData.CvResponse.AnchorRelations.FirstOrDefault(r => r.Target == d.Element);
                var wordInfo = rel?.Anchors?.FirstOrDefault();
                if (wordInfo is null)
                    return;

                d.CvAutoAnchor = new CvAutoAnchor { WordInfo = wordInfo };
            });
    }

    /// <summary>
    /// Browser only. The script runner is asked, one node at a time, for each node's label-like
    /// auto anchor. Each request is tagged with an id of the form sessionId_idx_i, where i is the
    /// node's index in Nodes. Labels that need a driver node are then found by selector and matched
    /// back to nodes through that index, so Nodes must not be reordered between the two phases.
    /// </summary>
    private async Task CollectDriverAutoAnchors(DriverData driverData, CancellationToken token)
    {
        if (!driverData.IsBrowser)
            return;

        var nodes = driverData.Nodes;
        // Guid.ToString uses hyphens and no underscores, so in the tag the last underscore always
        // comes just before the index.
        var sessionId = Guid.NewGuid().ToString();

        // Nodes that got an anchor are grouped by the iframe id reported by the script. Labels are
        // then searched once per frame, from that frame's root.
        var iframes = new Dictionary<string, List<CvDriverNodeData>>();
        for (var i = 0; i < nodes.Count; i++)
        {
            if (nodes[i].DriverAutoAnchor != null)
            {
                continue;
            }
            
            var driverNode = nodes[i].DriverNode;
            // Results come back one by one, in node order, and a null result leaves the node
            // without a driver anchor.
            var result = await _jsRunner.DetectAutoAnchor(driverNode, $"{sessionId}_idx_{i}");
            if (result is null)
            {
                continue;
            }

            nodes[i].DriverAutoAnchor = new DriverAutoAnchor
            {
                Attribute = result.Attribute,
                Text = result.Value,
                IsNodeRequired = result.IsLabel
            };

            nodes[i].Placeholder = result.Placeholder;
            _logger.Info?.Write($"AutoAnchor found -> Text: {result.Value}, Attribute: {result.Attribute}, IsLabel: {result.IsLabel}, Placeholder: {result.Placeholder}");

            // An empty iframe id is treated as the top-level document and grouped under "main".
            if (string.IsNullOrWhiteSpace(result.IFrameId))
            {
                result.IFrameId = "main";
            }
            else
            {
                _logger.Info?.Write($"AutoAnchor iframe marker {result.IFrameId}");
            }

            if (!iframes.TryGetValue(result.IFrameId, out var iframeNodes))
            {
                iframes[result.IFrameId] = iframeNodes = new List<CvDriverNodeData>();
            }

            iframeNodes.Add(nodes[i]);
        }

        // if there is no need to have a node for for the cv anchor that was found, we can skip creating a node and exit early
        if (nodes.All(n => n.DriverAutoAnchor?.IsNodeRequired != true))
            return;
        
        var selectorData = new PartialSelectorData
        {
            Selector = $"<{"webctrl"} tag='label' {UiNodeAttribute.AutoAnchor}='{sessionId}*'/>",
            FindAll = true
        };

        foreach (var iframe in iframes)
        {
            // Groups where no anchor needs a node are skipped, which avoids a selector search.
            if (iframe.Value.All(n => n.DriverAutoAnchor?.IsNodeRequired != true))
            {
                continue;
            }

            var iframeIndicator = iframe.Key;
            _logger.Info?.Write($"{nameof(CollectDriverAutoAnchors)} -> Find labels by selector: [{selectorData.Selector}] for iframe={iframeIndicator}");
           
            var main = driverData.TopParentNode;
            if (iframeIndicator != "main")
            {
                // For a frame other than main, the search root is the frame parent of the group's
                // first node. All nodes in a group share the same iframe id.
                main = await _driverAsyncService.GetFrameParentAsync(iframe.Value[0].DriverNode);
            }

            var dict = await _driverAsyncService.MultiFindAsync(
                main,
                new ISelectorData[] { selectorData },
                NWaitForReady.None,
                NElementVisibility.Visibility,
                0,
                token);

            // A missing or unmatched result ends the whole method, so any iframe groups not yet
            // visited are also skipped.
            if (dict is null || !dict.TryGetValue(selectorData, out var matchesResponse))
                return;

            var autoAnchors = matchesResponse.Matches;

            var nodexToAnchorBy = autoAnchors.Where(m => m.NodeX is not null).Select(m => m.NodeX)!.ToArray();
            var anchorsAttrMap = await _driverService.GetAttributeAsync<string>(nodexToAnchorBy, UiNodeAttribute.AutoAnchor);
            
            // Each returned value, such as "3f2a…_idx_4", is mapped back to nodes[4]. The label's
            // node and position are attached to that node's driver anchor.
            foreach (var anchorWithValue in anchorsAttrMap!)
            {
                var hasIndex = TryGetAutoAnchorIndex(anchorWithValue.Value, out var index);
                if (!hasIndex)
                {
                    _logger.Error?.Write(
                        $"{nameof(CollectDriverAutoAnchors)} -> could not extract index from {anchorWithValue.Value}; could not match label for {nodes[index].DriverAutoAnchor.Text}");
                    continue;
                }
            
                var area = _driverService.GetPosition(anchorWithValue.Key, true, true) ?? Rectangle.Empty;
                nodes[index].DriverAutoAnchor.Node = anchorWithValue.Key;
                nodes[index].DriverAutoAnchor.NodeArea = area;

                _logger.Info?.Write($"{nameof(CollectDriverAutoAnchors)} -> matched label driver node for {nodes[index].DriverAutoAnchor.Text}");
            }
        }
    }
    
    /// <summary>
    /// Parses the number after the last underscore. For example, "abc_idx_12" gives 12. It returns
    /// false for blank input, input without an underscore, or a suffix that is not an integer.
    /// </summary>
    private static bool TryGetAutoAnchorIndex(string autoAnchorValue, out int index)
    {
        index = -1;
        if (string.IsNullOrWhiteSpace(autoAnchorValue))
        {
            return false;
        }
        
        // The index holding the argument will always be the last
        var underscore = autoAnchorValue.LastIndexOf('_');
        if (underscore == -1)
        {
            return false;
        }

        return int.TryParse(autoAnchorValue[(underscore + 1)..], out index);
    }

    /// <summary>
    /// Maps CV regions to driver nodes by querying the driver at the screen point of each region
    /// and keeping only nodes whose size fits the CV element. Every target that is still unresolved
    /// is then removed from Nodes. Any earlier assignment of DriverNode is kept, because only nodes
    /// with a null DriverNode are queried.
    /// </summary>
    private async Task CollectNodeAndAreaAsync(DriverData driverData, bool includeCvAutoAnchors, CancellationToken token)
    {
        const int NodeMinExpectedHeight = 30;

        // The nodes are either the proper node (input, link,...) OR the cv anchor node of the given node.
        // The CV Anchor nodes are used normally when the node is input and we need the anchor node -> for connecting anchors and targets .
        var nodesToCollect = new List<IDriverNodeInfo>();
        // Only unresolved targets are queried, so the second call in GetDriverDataAsync does not
        // query nodes resolved in the first.
        nodesToCollect.AddRange(driverData.Nodes.Where(d => d.DriverNode is null));
        if (includeCvAutoAnchors)
        {
            nodesToCollect.AddRange(driverData.Nodes
                .Where(d => d.CvAutoAnchor is { DriverNode: null })
                .Select(d => d.CvAutoAnchor));
        }

        if (nodesToCollect.Count == 0)
            return;

        var points = nodesToCollect.Select(d =>
        {
            var point = d.CvArea.Center();
            // CV areas are relative to the captured image. Adding the image's screen origin turns
            // them into screen coordinates for the driver lookup.
            point.Offset(driverData.ImageArea.Location);

            // The purpose hint is Open for detected dropdowns, Check for checkboxes and radio
            // groups, and Auto for everything else.
            var purpose = GetSelectionElementPurpose(d);
            return new FromScreenPointData(point, purpose);
        }).ToArray();
        
        var nodes = (await _driverService.FromScreenPointsAsync(points, token)).ToArray();
        var selectedArea = driverData.ImageArea;

        // The i-th returned node is paired with nodesToCollect[i], which relies on results coming
        // back in the order of the points.
        for (var i = 0; i < nodes.Length; i++)
        {
            var node = nodes[i];
            if (node == null)
            {
                continue;
            }

            // In a browser, nodes that do not belong to the web subsystem are ignored, for example
            // window chrome under the point.
            if (driverData.IsBrowser && _driverService.GetSubsystem(node) != "webctrl")
            {
                continue;
            }
            
            var area = _driverService.GetPosition(node, true, false) ?? Rectangle.Empty;
            if (area == Rectangle.Empty)
            {
                continue;
            }

            var driverNodeInfo = nodesToCollect[i];
            // Worked example: a CV area 12 px tall gives max(30, 12) = 30, so nodes taller than 90
            // px are rejected. A 50 px CV area allows up to 150 px.
            var expectedHeightForAnyNode = Math.Max(NodeMinExpectedHeight, driverNodeInfo.CvArea.Height); // this is to support small elements, such as radio buttons
            // A node as tall or as wide as the whole captured area is also rejected.
            if (area.Height > expectedHeightForAnyNode * 3 || area.Height >= selectedArea.Height || area.Width >= selectedArea.Width)
                continue; // This is the case when the node is a container, with an ancestor having similar text as the text anchor

            driverNodeInfo.DriverNode = node;
            driverNodeInfo.DriverArea = area;
        }

        // Remove all previous unsupported input nodes
        driverData.Nodes.RemoveWhere(d => d.DriverNode is null);
    }

    /// <summary>
    /// Reads the driver Text attribute, in one bulk call, for targets that still have no text and
    /// for resolved CV anchors. Checkbox and radio targets are excluded, and text boxes are
    /// excluded unless input box text collection is on.
    /// </summary>
    private async Task CollectDriverTextAsync(DriverData data, CancellationToken token)
    {
        var nodes = data.Nodes.Where(d => string.IsNullOrWhiteSpace(d.DriverText) &&
                                          d.DriverNode is not null && 
                                          !IsRadioButton(d.Element) && !IsCheckbox(d.Element) &&
                                          (data.CollectInputBoxText || d.ElementType != UIElementType.TextBox))
            .OfType<IDriverNodeInfo>()
            .ToList();
        
        nodes.AddRange(data.Nodes
            .Where(d => d.CvAutoAnchor?.DriverNode is not null && string.IsNullOrWhiteSpace(d.CvAutoAnchor.DriverText))
            .Select(d => d.CvAutoAnchor));

        // When map is null, the loop below still runs but assigns no text.
        var map = await _driverService.GetAttributeAsync<string>(nodes.Select(d => d.DriverNode), UiNodeAttribute.Text);
        foreach (var node in nodes)
        {
            token.ThrowIfCancellationRequested();
            
            if (map != null && map.TryGetValue(node.DriverNode, out var value) && value != null)
            {
                value = value.Trim();
                switch (value)
                {
                    // A bare checked/unchecked value is a state, not a label. The visible inner
                    // text (browser) or the Name attribute is used instead, and when that is blank
                    // the node keeps no text.
                    case "checked" or "unchecked":
                        // check for real state
                        var attr = data.IsBrowser ? UiNodeAttribute.HtmlVisibleInnerText : UiNodeAttribute.Name;
                        var visibleText = _driverService.GetAttribute<string>(node.DriverNode, attr)?.Trim();
                        if (string.IsNullOrWhiteSpace(visibleText))
                        {
                            continue;
                        }

                        value = visibleText;
                        break;
                }
                
                // Whitespace-only values are never stored, so DriverText stays null and later code
                // falls back to OCR or CV text.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    node.DriverText = value;
                }
            }
        }
    }

    /// <summary>
    /// Builds nodes from CV data alone, without driver nodes. There is one node for each anchor
    /// relation and one for each detected table. The sequence is lazy and is enumerated once by the
    /// caller's ToList.
    /// </summary>
    private static IEnumerable<CvDriverNodeData> GetNodesFromCVRelations(ComputerVisionAnalysisResult cvResponse)
    {
        foreach (var relation in cvResponse.AnchorRelations)
        {
            var text = string.Empty;
            if (relation.Target is CvElementData element)
            {
                if (element.CategoryType == VisionCategoryType.Checkbox)
                {
                    // Here the Checked flag must equal Checked exactly, whereas GetDriverDataAsync
                    // uses HasFlag.
                    text = element.Flag == CvFlagType.Checked ? "true" : "false";
                }
                else
                {
                    var area = relation.Target.ClientRegion;
                    // Other CV elements take their text from the OCR words merged over the
                    // element's region.
                    text = cvResponse.WordInfos.GetMergedWordByArea(area);
                }
            } 
            else if (relation.Target is OcrElementData ocrElement)
            {
                text = ocrElement.Text;
            }

            yield return new CvDriverNodeData
            {
                Element = relation.Target,
                DriverText = text,
                CvAutoAnchor = new CvAutoAnchor
                {
                    WordInfo = relation.Anchors.FirstOrDefault()
                }
            };
        }
        
        if (cvResponse.Tables == null)
        {
            yield break;
        }
        
        // Tables have no real anchor, so each one is given a synthetic label, Table_1, Table_2 and
        // so on, in enumeration order, with an empty area.
        var counter = 0;
        foreach (var table in cvResponse.Tables)
        {
            yield return new CvDriverNodeData
            {
                Element = new CvElementData
                {
                    ClientRegion = table.Area,
                    CategoryType = VisionCategoryType.Table,
                    ConfidenceType = VisionConfidenceType.High
                },
                CvAutoAnchor = new CvAutoAnchor
                {
                    WordInfo = new WordInfo($"Table_{++counter}", Rectangle.Empty)
                }
            };
        }
    }

    /// <summary>
    /// Turns each node into a pair of raw elements: an anchor of type Text and the target, with the
    /// target listing the anchor as its auto anchor. It also adds a SchemaElement keyed by the
    /// anchor text.
    /// </summary>
    private static Schema ToSchema(DriverData data)
    {
        var elements = new List<SchemaElement>();
        var rawNodes = new List<RawUiNodeElement>();
        
        foreach (var nodeData in data.Nodes)
        {
            var anchorRawNode = new RawUiNodeElement
            {
                ElementType = UIElementType.Text,
                Node = nodeData.CvAutoAnchor?.DriverNode ?? nodeData.DriverAutoAnchor?.Node,
                Text = nodeData.CvAutoAnchor?.DriverText ?? nodeData.DriverAutoAnchor?.Text ?? nodeData.CvAutoAnchor?.WordInfo?.Text,
                Area = nodeData.GetAnchorArea()
            };
            rawNodes.Add(anchorRawNode);

            // A CV anchor resolved to a driver node is linked as Parent. Every other anchor,
            // including a driver-detected label, is linked as Left.
            var anchorOption = nodeData.CvAutoAnchor?.DriverNode != null ? AutoAnchorType.Parent : AutoAnchorType.Left;
            var node = new RawUiNodeElement
            {
                ElementType = nodeData.ElementType,
                Text = GetTargetText(data, nodeData, anchorRawNode),
                Area = nodeData.GetArea(),
                Node = nodeData.DriverNode,
                ClickPointInfo = nodeData.ClickPointInfo,
                Anchors = new List<AutoAnchorDescriptor> { new(anchorRawNode, anchorOption, true) }
            };
            
            rawNodes.Add(node);

            // Remove Text Anchor and Target if anchor includes target; Might be caused by DOM issues by adding duplicate text, for example "*Birthday Birthday" -> "*Birthday" 
            if (node.ElementType == UIElementType.Text)
            {
                // Example: anchor "Name" and a text target "Name John" that covers 80% of the
                // anchor area become target "John".
                if (!string.IsNullOrWhiteSpace(anchorRawNode.Text) && !string.IsNullOrWhiteSpace(node.Text) && node.Area.Contains(anchorRawNode.Area, 0.8) && node.Text.StartsWith(anchorRawNode.Text))
                {
                    node.Text = node.Text[anchorRawNode.Text.Length..].TrimStart();
                }
                
                // The reverse case: anchor "First name John" with target "John" inside 80% of its
                // area becomes anchor "First name".
                if (anchorRawNode.ElementType == UIElementType.Text && !string.IsNullOrWhiteSpace(anchorRawNode.Text) && 
                    !string.IsNullOrWhiteSpace(node.Text) &&
                    anchorRawNode.Area.Contains(node.Area, 0.8) && anchorRawNode.Text.EndsWith(node.Text))
                {
                    anchorRawNode.Text = anchorRawNode.Text[..^node.Text.Length].TrimEnd();
                }
            }
            
            // Bounds keep the CV area in image coordinates. KeyBounds moves the anchor's screen
            // area back into image coordinates by offsetting with the negated image origin, the
            // reverse of the shift done in CollectNodeAndAreaAsync.
            elements.Add(new SchemaElement(anchorRawNode.Text)
            {
                Value = node.Text,
                Bounds = nodeData.CvArea,
                RawElement = node,
                RawLabel = anchorRawNode,
                KeyBounds =
                    nodeData.GetAnchorArea()
                        .OffsetWith(data.ImageArea.Location.Minus())
            });
        }

        const DetectionType type = DetectionType.ComputerVision;
        return new Schema(type, elements.ToArray(), null, rawNodes.ToArray());
    }

    /// <summary>
    /// Browser only. For each CV dropdown, stores the offset from the centre of its driver area to
    /// the centre of its detected arrow.
    /// </summary>
    private void CollectDropdownInfo(DriverData data)
    {
        if (!data.IsBrowser)
        {
            return;
        }

        // Representation of the position of the dropdown arrow based on the point of click 
        foreach (var node in data.Nodes)
        {
            if (!node.IsCvDropDown)
            {
                continue;
            }

            var point = node.DriverArea.Center();
            
            var arrowPoint = node.CvDropDownArrowArea.Center();
            arrowPoint.Offset(data.ImageArea.Location);
            
            // Example: driver centre (300,400), arrow centre (250,205) in the image, image origin
            // (100,200). The arrow lands at (350,405) on screen, so the offset is (50,5).
            node.ClickPointInfo = new ClickPointInfo
            {
                ArrowOffsetX = arrowPoint.X - point.X,
                ArrowOffsetY = arrowPoint.Y - point.Y
            };
        }
    }

    private static SelectionElementPurpose GetSelectionElementPurpose(IDriverNodeInfo nodeInfo)
    {
        if (nodeInfo.IsCvDropDown)
            return SelectionElementPurpose.Open;
        
        if (nodeInfo.ElementType is UIElementType.CheckBox or UIElementType.RadioButtonGroup)
            return SelectionElementPurpose.Check;

        return SelectionElementPurpose.Auto;
    }
    
    /// <summary>
    /// Chooses the target's value: driver text first, then OCR text. An empty checkbox or radio
    /// group falls back to its CV Checked flag, and an empty combo box or text box falls back to
    /// overlapping OCR words when input box text is collected.
    /// </summary>
    private static string GetTargetText(DriverData data, CvDriverNodeData node, RawUiNodeElement anchor)
    {
        var text = node.DriverText ?? (node.Element as OcrElementData)?.Text;
        if (text.IsNullOrEmpty() && node.ElementType is UIElementType.CheckBox or UIElementType.RadioButtonGroup)
        {
            if ((node.Element as CvElementData)?.Flag.HasFlag(CvFlagType.Checked) != true)
                return "false";
            
            return "true";
        }

        // Try to find the word inside target
        if (node.ElementType is UIElementType.ComboBox or UIElementType.TextBox && text.IsNullOrEmpty() && data.CollectInputBoxText)
        {
            // Words after the first entry that overlap the target's CV area by the 0.8 measure are
            // joined with spaces, in OCR order. For example, "John" and "Smith" become "John
            // Smith".
            var words = data.CvResponse.WordInfos.Skip(1).Where(w => node.CvArea.Overlaps(w.Area, 0.8)).ToArray();
            if (words.Length > 0)
            {
                return words
                    .Select(w => w.Text)
                    .Aggregate((s1, s2) => $"{s1} {s2}");
            }
        }

        return text;
    }
    
    /// <summary>
    /// For a Select element, the arrow is the first high-confidence CV element of category Other
    /// whose region lies within the select's region by the 0.8 measure. In every other case, and
    /// when no such element exists, it is Rectangle.Empty, which makes IsCvDropDown false.
    /// </summary>
    private static Rectangle GetDropDownArrow(CoreElementData element, ComputerVisionAnalysisResult response)
    {
        if (element is CvElementData { CategoryType: VisionCategoryType.Select })
        {
            return response.CvElementData
                .FirstOrDefault(e => e.CategoryType == VisionCategoryType.Other &&
                                     e.ConfidenceType == VisionConfidenceType.High &&
                                     element.ClientRegion.Contains(e.ClientRegion, 0.8))?.ClientRegion ?? Rectangle.Empty;
        }

        return Rectangle.Empty;
    }
    
    private static bool IsRadioButton(CoreElementData element)
    {
        return element is CvElementData { CategoryType: VisionCategoryType.RadioButton };
    }
    
    private static bool IsCheckbox(CoreElementData element)
    {
        return element is CvElementData { CategoryType: VisionCategoryType.Checkbox };
    }
    
    /// <summary>
    /// State shared by every pipeline step. Nodes is replaced or mutated in place as steps add,
    /// resolve and remove entries.
    /// </summary>
    internal class DriverData
    {
        public List<CvDriverNodeData> Nodes { get; set; }
        public IUiNodeX IndicatedNode { get; set; }
        public IUiNodeX TopParentNode { get; set; } 
        public Rectangle ImageArea { get; set; }
        public ComputerVisionAnalysisResult CvResponse { get; set; }
        public bool IsBrowser { get; set; }
        public bool AllowTextTargets { get; set; }
        public bool CollectSelectItemInfo { get; set; }
        public bool CollectInputBoxText { get; set; }
    }
    
    /// <summary>
    /// Common shape of targets and CV anchors, so CollectNodeAndAreaAsync and
    /// CollectDriverTextAsync can resolve both in one batch.
    /// </summary>
    private interface IDriverNodeInfo
    {
        Rectangle CvArea { get; }
        IUiNodeX DriverNode { get; set; }
        Rectangle DriverArea { get; set; }
        string DriverText { get; set; }
        bool IsCvDropDown { get; }
        UIElementType ElementType { get; }
    }

    /// <summary>
    /// One target through the pipeline. It is created either from an OCR word (WordInfo) or from a
    /// CV element (Element), and gains a driver node, text and anchors step by step.
    /// </summary>
    internal class CvDriverNodeData : IDriverNodeInfo
    {
        public IWordInfo WordInfo { get; set; }
        public CoreElementData Element { get; set; }
        public bool IsCvDropDown => !CvDropDownArrowArea.IsEmpty;
        public Rectangle CvDropDownArrowArea { get; set; }
        /// <summary>
        /// WordInfo comes first, so word nodes from GetWordsAsync use the word's area even though
        /// Element is null.
        /// </summary>
        public Rectangle CvArea => WordInfo?.Area ?? Element?.ClientRegion ?? Rectangle.Empty;
        public IUiNodeX DriverNode { get; set; }
        public Rectangle DriverArea { get; set; }
        public string DriverText { get; set; }
        public string Text => DriverText ?? (Element as OcrElementData)?.Text ?? WordInfo?.Text;
        public string Placeholder { get; set; }
        public UIElementType ElementType => GetElementType();
        public DriverAutoAnchor DriverAutoAnchor { get; set; }
        public CvAutoAnchor CvAutoAnchor { get; set; }
        public RadioButtonGroupInfo RadioButtonsInfo { get; set; }
        public ClickPointInfo ClickPointInfo { get; set; }
        
        public Rectangle GetArea()
        {
            return DriverArea != Rectangle.Empty ? DriverArea : CvArea;
        }

        public Rectangle GetAnchorArea()
        {
            foreach (var area in GetPotentialAnchorAreas())
            {
                if (!area.IsNullOrEmpty())
                {
                    return area.Value;
                }
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// Yields areas in order of preference: the driver label's node area, then the CV anchor's
        /// driver area, then the CV anchor word's area. GetAnchorArea returns the first that is set
        /// and not empty.
        /// </summary>
        private IEnumerable<Rectangle?> GetPotentialAnchorAreas()
        {
            yield return DriverAutoAnchor?.NodeArea;
            yield return CvAutoAnchor?.DriverArea;
            yield return CvAutoAnchor?.WordInfo?.Area;
        }

        public override string ToString()
        {
            var category = (Element as CvElementData)?.CategoryType.ToString();
            if (category != null)
            {
                category += ", ";
            }

            return $"{category}Text={Text}, Area={CvArea}";
        }

        /// <summary>
        /// Priority: a radio group, then a detected dropdown, then the CV category mapped to a UI
        /// type. OCR words and OCR targets have no CV element and default to Text.
        /// </summary>
        private UIElementType GetElementType()
        {
            if (RadioButtonsInfo != null)
            {
                return UIElementType.RadioButtonGroup;
            }

            if (IsCvDropDown)
            {
                return UIElementType.ComboBox;
            }
            
            return (Element as CvElementData)?.CategoryType.ToUIElementType() ?? UIElementType.Text;
        }
    }

    /// <summary>
    /// An anchor found by the browser script. Node and NodeArea are filled only for labels that
    /// need a node and were matched by selector.
    /// </summary>
    internal class DriverAutoAnchor
    {
        public string Attribute { get; set; } 
        public string Text { get; set; }
         // If the anchor can not be matched to a driver node in any way (parent, sibling, shadow sibling), we need to have a node to use for the anchor
        public bool IsNodeRequired { get; set; }
        public IUiNodeX Node { get; set; }
        public Rectangle NodeArea { get; set; }
    }

    /// <summary>
    /// An anchor taken from the CV anchor relations. It implements IDriverNodeInfo so the same
    /// batch calls can attach a driver node, area and text to it.
    /// </summary>
    internal class CvAutoAnchor : IDriverNodeInfo
    {
        public IWordInfo WordInfo { get; set; }
        public Rectangle CvArea => WordInfo?.Area ?? Rectangle.Empty;
        public bool IsCvDropDown => false;
        public IUiNodeX DriverNode { get; set; }
        public Rectangle DriverArea { get; set; }
        public string DriverText { get; set; }
        public string Text => DriverText ?? WordInfo?.Text;
        public UIElementType ElementType => UIElementType.Text;
    }
}
