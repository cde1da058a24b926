/*
 * Empty shared base that gives view models ReactiveUI property-change notification.
 */
using ReactiveUI;

namespace Teachers.ViewModels;

public class ViewModelBase : ReactiveObject
{
}
