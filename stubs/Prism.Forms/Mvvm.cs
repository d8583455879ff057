// Replacement for Prism.Mvvm (Prism.Forms package, not served here): BindableBase and the
// ViewModelLocator that creates a page's view model through the Unity container.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Ioc;
using Prism.Navigation;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((bool?)newValue == true && bindable is Page page)
                        Autowire(page);
                });

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        // Views.X gets ViewModels.XViewModel, or the view model registered with the page; the container
        // hands it an INavigationService that navigates from this page.
        internal static void Autowire(Page page)
        {
            var registry = ContainerRegistry.Current;
            var viewType = page.GetType();
            var viewModelType = registry.ViewModelOf(viewType)
                ?? viewType.Assembly.GetType(viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel");
            if (viewModelType == null)
                return;
            page.BindingContext = registry.Container.Resolve(viewModelType,
                new DependencyOverride<INavigationService>(new PageNavigationService(registry, page)));
        }
    }
}
