/*
 * Default web selectors for dropdown confirm buttons, the table new-row button, the active row,
 * toolbars and rows, plus a limit on toolbar distance.
 */
namespace UiPath.Semantic.Activities.Models
{
    internal class DynamicsConfig
    {
        /// <summary>
        /// Every selector has a setter, so any single default can be overridden without touching
        /// the others.
        /// </summary>
        public string DropdownConfirmButtonSelector { get; set; } = "<webctrl tag='button' data-dyn-controlname='OkButton' />";
        public string TableNewRowButtonSelector { get; set; } = "<webctrl data-dyn-role='CommandButton' command='New' />";
        public string TableSelectedRowSelector { get; set; } = "<webctrl data-dyn-row-active='true' />";
        public string TableToolbarSelector { get; set; } = "<webctrl aria-role='toolbar' />";
        public string TableRowSelector { get; set; } = "<webctrl aria-role='row' />";
        public int TableMaxToolbarDistance { get; set; } = 50;
    }
}
