/*
 * Root view model that adds nothing beyond ObservableObject change notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace PribeBex.Base.MVVM;

public class ViewModelBase : ObservableObject;
