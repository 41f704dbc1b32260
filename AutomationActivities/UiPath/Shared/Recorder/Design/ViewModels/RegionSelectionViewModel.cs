/*
 * Holds the rectangle and display flags of a region selection overlay as bindable properties, each
 * written through SetIfChanged from the base view model.
 */
using System.Drawing;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    internal class RegionSelectionViewModel : BaseViewModel, IRegionSelectionViewModel
    {
        #region Declarations

        private RectangleF _region;
        private bool _isVisible;
        /// <summary>
        /// Animation starts enabled, while visibility and single-line start off.
        /// </summary>
        private bool _isAnimated = true;
        private bool _isSingleLine;
        #endregion Declarations

        #region Properties

        public RectangleF Region
        {
            get => _region;
            set => this.SetIfChanged(ref _region, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => this.SetIfChanged(ref _isVisible, value);
        }


        public bool IsAnimated
        {
            get => _isAnimated;
            set => this.SetIfChanged(ref _isAnimated, value);
        }
        public bool IsSingleLine
        {
            get => _isSingleLine;
            set => this.SetIfChanged(ref _isSingleLine, value);
        }
        #endregion Properties
    }
}
