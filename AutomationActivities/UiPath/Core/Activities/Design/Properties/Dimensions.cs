/*
 * Exposes fixed width values, as strings, for activity designer layouts.
 */
namespace UiPath.Core.Activities.Design.Properties
{
    public class Dimensions
    {
        public static string BaseActivitiesWidth => "400";
        public static string CollapsedWidth => "30";
        public static string SimpleActivitiesWidth => "300";
    }
}
