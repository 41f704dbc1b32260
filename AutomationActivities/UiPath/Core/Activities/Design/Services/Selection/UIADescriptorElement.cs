/*
 * Pairs a UI element with its screen region; Contains is true only when the checked rectangle lies
 * wholly inside that region.
 */
using System.Drawing;
using UiPath.Shared.Recorder;
namespace UiPath.Core.Activities.Design.Services.Selection;
internal class UIADescriptorElement:IUIADescriptorElement,IDescriptorElement{
  public IUiElement UiElement{get;set;}
  public RectangleF Region{get;set;}
  public bool Contains(RectangleF toCheck){
    return Region.Contains(toCheck);
  }
}
