/*
 * Holds default UiPath selector strings for one web application's invoice, cart, requisition and
 * payment screens. Each value is settable, so callers can replace a selector that no longer
 * matches.
 */
using UiPath.Shared.Anchor2;

namespace UiPath.Semantic.Activities.Models
{
    internal class CoupaConfig
    {
        /// <summary>
        /// Matches a FORM element whose class contains invoiceEditLineGrid; the asterisks are
        /// wildcards, so the element may carry other classes as well.
        /// </summary>
        public string OneInvoiceLineSelector { get; set; } = "<webctrl tag='FORM' class='*invoiceEditLineGrid*' />";

        /// <summary>
        /// Holds two webctrl tags in one string: the first limits the search to the DIV with id
        /// s-invoiceApp, and the second finds the Add Line button inside it.
        /// </summary>
        public string AddInvoieLineButtonSelector { get; set; } = "<webctrl id='s-invoiceApp' tag='DIV' />    <webctrl aaname='Add Line' parentid='lines' tag='BUTTON' type='button' />";

        public string OneCartLineSelector { get; set; } = "<webctrl class='*line_div*' tag='DIV' />";

        public string AddCartLineButtonSelector { get; set; } = "<webctrl parentid='add_requisition_line_link' tag='SPAN' innertext=' Add Line' />";

        public string RequisitionSaveSelector { get; set; } = "<webctrl aaname='Save' parentid='edit-line' tag='SPAN' />";

        public string AddPaymentSelector { get; set; } = "<webctrl aaname='Add Payment' parentid='paymentDetails' tag='SPAN' />";

        public string AddPaymentButtonSelector = "<webctrl parentid='addPaymentRowBtn' tag='IMG' />";
    }
}
