/*
 * Keeps one shared DropViewModel per distinct SupportedObjectData, so all object view models with
 * equal drop rules share a single drop state. Register subscribes to the object library's drag
 * events. A begin-drag shows only the models whose rules accept the dragged type and content,
 * while an end-drag hides every model. All access to the static dictionary is guarded by a lock on
 * the dictionary itself.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.Shared.ObjectLibrary.ViewModels.DragDrop
{
    internal static class DropViewModelFactory
    {
        /// <summary>
        /// Keys depend on SupportedObjectData's value equality and cached hash, so equal rule sets
        /// map to the same entry.
        /// </summary>
        private static Dictionary<SupportedObjectData, DropViewModel> _dropViewModels = new Dictionary<SupportedObjectData, DropViewModel>();

        public static DropViewModel CreateInstance(SupportedObjectData supportedObjectData)
        {
            lock (_dropViewModels)
            {
                if (!_dropViewModels.TryGetValue(supportedObjectData, out var dropViewModel))
                {
                    _dropViewModels[supportedObjectData] = dropViewModel = new DropViewModel();
                }

                return dropViewModel;
            }
        }

        public static IEnumerable<DropViewModel> GetInstances(string draggedObjectType, IReadOnlyList<string> draggedObjectTargets)
        {
            // This method is an iterator: the lock is taken when enumeration starts and is held
            // while the caller consumes the items, including while each OnDragStart runs.
            lock (_dropViewModels)
            {
                foreach (var item in _dropViewModels)
                {
                    if (item.Key.IsObjectCompatible(draggedObjectType, draggedObjectTargets))
                    {
                        yield return item.Value;
                    }
                }
            }
        }

        public static IEnumerable<DropViewModel> GetInstances()
        {
            lock (_dropViewModels)
            {
                // Returns a copied list, so callers enumerate it outside the lock.
                return _dropViewModels.Values.ToList();
            }
        }

        public static void Register(object apiObj)
        {
            new DesignerContract(apiObj, ObjectRepositorySettings.FeatureKey).TryInvoke(c =>
            {
                var api = c.UnSafe();
                api.ObjectLibrary.Objects.InvokeOnBeginDrag(args =>
                {
                    // The begin-drag arguments carry the dragged object's type and content, which
                    // filter the models to show.
                    foreach (var dm in GetInstances(args.ObjectType, args.Content))
                    {
                        dm.OnDragStart();
                    }
                });

                api.ObjectLibrary.Objects.InvokeOnEndDrag(() =>
                {
                    foreach (var dm in GetInstances())
                    {
                        dm.OnDragEnd();
                    }
                });
            });
        }
    }
}
