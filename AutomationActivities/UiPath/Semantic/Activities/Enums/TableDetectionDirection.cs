/*
 * Direction for table detection: Up (0) or Down (1).
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum TableDetectionDirection
    {
        Up, 
        Down
    }
}
