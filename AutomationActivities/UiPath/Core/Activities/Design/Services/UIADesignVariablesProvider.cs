/*
 * Supplies the designer's workflow arguments and variables to selector placeholder resolution, and
 * resolves selector text through the argument string view service with this object as resolver.
 * Placeholders collected in the two lists reach the workflow only when UpdateArguments or
 * UpdateVariables is called.
 */
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationCore.UiExplorer;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
#nullable disable
namespace UiPath.Core.Activities.Design.Services;
internal class UIADesignVariablesProvider:DesignVariablesProvider,IPlaceholderResolver{
  private readonly IArgumentStringViewService _argumentStringViewService;
  /// <summary>
  /// Without an explicit service, the one from ServiceResolver.Instance is used.
  /// </summary>
  public UIADesignVariablesProvider(ModelItem modelItem)
   : this(modelItem, ServiceResolver.Instance.Get<IArgumentStringViewService>()){
  }

  private readonly List<InternalPlaceholder> _addedArguments=new List<InternalPlaceholder>();
  private readonly List<InternalPlaceholder> _addedVariables=new List<InternalPlaceholder>();
  public UIADesignVariablesProvider(ModelItem modelItem,IArgumentStringViewService argumentStringViewService)
   : base(modelItem){
    _argumentStringViewService=argumentStringViewService;
  }

  public List<InternalPlaceholder> AddedVariables=>_addedArguments;
  public List<InternalPlaceholder> AddedArguments=>_addedVariables;
  bool IPlaceholderResolver.Exists(string name){
    return Cache.ContainsKey(name);
  }

  Dictionary<string,InternalPlaceholder> IPlaceholderResolver.GetArguments(){
    // Keys each placeholder by name and uses the short type name, for example "String" rather than
    // "System.String". ToDictionary throws if two entries share a name.
    return Arguments.Select(a=>new InternalPlaceholder(a.Name,a.DefaultValue,a.Type.Name)).ToDictionary(a=>a.Name);
  }

  Dictionary<string,InternalPlaceholder> IPlaceholderResolver.GetVariables(){
    return Variables.Select(v=>new InternalPlaceholder(v.Name,v.DefaultValue,v.Type.Name)).ToDictionary(v=>v.Name);
  }

  bool IPlaceholderResolver.IsValidName(string name){
    return IsValidVariableName(name);
  }

  UiPath.UIAutomationNext.Enums.NBrowserType? IPlaceholderResolver.RuntimeBrowser{get;set;}
  string IPlaceholderResolver.ResolveProperties(string selector,out IReadOnlyCollection<string> notDefined){
    var text=_argumentStringViewService.StringViewToStringViewResolved(selector,this,out var fields);
    IReadOnlyCollection<string> readOnlyCollection;
    // When the service reports no fields, notDefined is null rather than empty, so callers must
    // check for null.
    if(fields!=null){
      IEnumerable<string> enumerable=fields;
      readOnlyCollection=enumerable.AsReadOnlyList();
    }
    
    else
      readOnlyCollection=null;
    notDefined=readOnlyCollection;
    return text;
  }

  public void UpdateArguments(){
    // The pending list is not cleared here, so a second call passes the same entries again.
    AddVariables(AddedArguments.Select(a=>new VariableInfo(a.Name,a.Value,a.Type)));
  }

  public void UpdateVariables(){
    AddVariables(AddedVariables.Select(a=>new VariableInfo(a.Name,a.Value,a.Type)));
  }
}
