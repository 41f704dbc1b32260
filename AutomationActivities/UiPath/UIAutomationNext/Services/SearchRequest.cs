/*
 * Abstract base for the search requests, supplying the logger each request carries.
 */
using System.Drawing.Imaging;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Services
{
    internal abstract class SearchRequest : ISearchRequest
    {
        public ILogger Logger { get; set; }
    }
}
