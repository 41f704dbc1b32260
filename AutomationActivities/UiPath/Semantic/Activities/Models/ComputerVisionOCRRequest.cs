/*
 * Holds two request shapes. One is a mutable OCR request that bundles an image, a screen rectangle
 * and the indicated node. The other is an immutable record implementing IExtractSchemaRequest that
 * carries indicated-element data and three flags, each false unless set in an initializer.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal class ComputerVisionOCRRequest
{
    /// <summary>
    /// The class has no Dispose, so whoever creates the Image stays responsible for disposing it.
    /// </summary>
    public Image Image { get; set; }

    public Rectangle ImageAreaOnScreen { get; set; }

    public IUiNodeX IndicatedNode { get; set; }
}

internal record ComputerVisionRequest : IExtractSchemaRequest
{
    public IndicateElementData IndicateElement
    {
        get => this._indicateElement;
        init => this._indicateElement = value;
    }

    private readonly IndicateElementData _indicateElement;

    public bool CollectInputBoxWithDriver
    {
        get => this._collectInputBoxWithDriver;
        init => this._collectInputBoxWithDriver = value;
    }

    private readonly bool _collectInputBoxWithDriver;

    public bool CollectDropDownWithDriver
    {
        get => this._collectDropDownWithDriver;
        init => this._collectDropDownWithDriver = value;
    }

    private readonly bool _collectDropDownWithDriver;

    public bool EnableTextBasedTargets
    {
        get => this._enableTextBasedTargets;
        init => this._enableTextBasedTargets = value;
    }

    private readonly bool _enableTextBasedTargets;
}
