/*
 * Declares the object repository side of a target preview. Two events carry
 * ObjectRepositoryDesignData as their argument, IsTargetLinked reports the link state, and the
 * same data can also be fetched with an awaitable call.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using System;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    internal interface ITargetPreviewObjectRepositoryViewModel : IBaseViewModel, INotifyPropertyChanged
    {
        event EventHandler<ObjectRepositoryDesignData> ObjectRepositoryDesignDataUpdated;
        event EventHandler<ObjectRepositoryDesignData> ObjectRepositoryDesignDataRequested;

        bool IsTargetLinked { get; }

        Task<ObjectRepositoryDesignData> GetObjectRepositoryDesignDataAsync();
    }
}
