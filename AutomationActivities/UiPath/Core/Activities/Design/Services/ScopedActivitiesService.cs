/*
 * Registers, with the Studio workflow design API, which activity types are offered inside each
 * container activity. There is one list for the browser containers, one for the window and
 * application containers, and one for the event-monitoring container. Initialize takes the API as
 * a plain object and does nothing when that object lacks the design API. Each list is built once
 * and passed to SetScopedActivities for every container that shares it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UiPath.Studio.Activities.Api;
namespace UiPath.Core.Activities.Design.Services;
public static class ScopedActivitiesService{
  public static void Initialize(object api){
    // A host without IWorkflowDesignApi gets no registrations and no error.
    if(api is not IWorkflowDesignApi workflowDesignApi)
      return;
    try{
      // Shared by BrowserScope and OpenBrowser. Unlike the window list, it has CloseTab and
      // NavigateTo but not CloseApplicationFactory or CloseWindow.
      List<Type> activityTypeList=new(){
        typeof (ClickFactory),
        typeof (TypeIntoFactory),
        typeof (SendHotkeyFactory),
        typeof (UiElementExistsFactory),
        typeof (GetValueFactory),
        typeof (ClickImageFactory),
        typeof (WaitUiElementAppearFactory),
        typeof (SelectItemFactory),
        typeof (SetValueFactory),
        typeof (MaximizeWindow),
        typeof (CloseTab),
        typeof (ClickTextFactory),
        typeof (GetAttributeFactory),
        typeof (GetFullTextFactory),
        typeof (ImageFound),
        typeof (NavigateTo),
        typeof (TypeSecureTextFactory),
        typeof (OnUiElementAppearFactory),
        typeof (CheckFactory),
        typeof (HoverFactory),
        typeof (TakeScreenshotFactory),
        typeof (WaitImageAppearFactory)
      };

      // The same list instance is passed for both browser containers.
      workflowDesignApi.ScopedActivitiesService.SetScopedActivities(typeof (BrowserScope), activityTypeList);
      workflowDesignApi.ScopedActivitiesService.SetScopedActivities(typeof (OpenBrowser), activityTypeList);
      var windowActivityTypeList=new List<Type>();
      windowActivityTypeList.Add(typeof (ClickFactory));
      windowActivityTypeList.Add(typeof (TypeIntoFactory));
      windowActivityTypeList.Add(typeof (SendHotkeyFactory));
      windowActivityTypeList.Add(typeof (UiElementExistsFactory));
      windowActivityTypeList.Add(typeof (GetValueFactory));
      windowActivityTypeList.Add(typeof (ClickImageFactory));
      windowActivityTypeList.Add(typeof (WaitUiElementAppearFactory));
      // CloseApplicationFactory and CloseWindow appear only in this list, so only WindowScope and
      // OpenApplication get these close actions.
      windowActivityTypeList.Add(typeof (CloseApplicationFactory));
      windowActivityTypeList.Add(typeof (SelectItemFactory));
      windowActivityTypeList.Add(typeof (SetValueFactory));
      windowActivityTypeList.Add(typeof (MaximizeWindow));
      windowActivityTypeList.Add(typeof (ClickTextFactory));
      windowActivityTypeList.Add(typeof (GetAttributeFactory));
      windowActivityTypeList.Add(typeof (GetFullTextFactory));
      windowActivityTypeList.Add(typeof (ImageFound));
      windowActivityTypeList.Add(typeof (TypeSecureTextFactory));
      windowActivityTypeList.Add(typeof (OnUiElementAppearFactory));
      windowActivityTypeList.Add(typeof (CloseWindow));
      windowActivityTypeList.Add(typeof (CheckFactory));
      windowActivityTypeList.Add(typeof (HoverFactory));
      windowActivityTypeList.Add(typeof (TakeScreenshotFactory));
      windowActivityTypeList.Add(typeof (WaitImageAppearFactory));
      workflowDesignApi.ScopedActivitiesService.SetScopedActivities(typeof (WindowScope), windowActivityTypeList);
      workflowDesignApi.ScopedActivitiesService.SetScopedActivities(typeof (OpenApplication), windowActivityTypeList);
      // Used only for MonitorEvents. GetEventInfo<> is registered as an open generic type
      // definition.
      List<Type> triggerActivityTypeList=new(){
        typeof (ClickTrigger),
        typeof (HotkeyTrigger),
        typeof (KeyPressTrigger),
        typeof (ClickImageTrigger),
        typeof (MouseTrigger),
        typeof (GetEventInfo<>),
        typeof (GetSourceElement),
        typeof (SystemTrigger),
        typeof (ReplayUserEvent)
      };

      workflowDesignApi.ScopedActivitiesService.SetScopedActivities(typeof (MonitorEvents), triggerActivityTypeList);
    }
    
    catch (Exception exc){
      // Failures are only traced, never rethrown, and calls made before the exception are not
      // undone here.
      Trace.TraceError(exc.ToString());
    }
  }
}
