/*
 * Backs the item selection window as a ReactiveUI view. The view model is held in a dependency
 * property and exposed untyped through IViewFor, and the window closes when its OK or Cancel
 * command produces a result.
 */
using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using ReactiveUI;
using DeviceSettingsTool.App.ViewModels;

namespace DeviceSettingsTool.App.Views
{
    /// <summary>
    /// SelectItemsView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectItemsView : Window, IViewFor<SelectItemsViewModel>, IActivatableView
    {
        /// <summary>
        /// ViewModelのDependency property
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
                nameof(ViewModel),
                typeof(SelectItemsViewModel),
                typeof(SelectItemsView),
                new PropertyMetadata(null)
            );

        /// <summary>
        /// ViewModel
        /// </summary>
        public SelectItemsViewModel ViewModel
        {
            get { return (SelectItemsViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// IViewForのViewModel
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return this.ViewModel; }
            // A value of any other type makes the cast throw InvalidCastException.
            set { this.ViewModel = (SelectItemsViewModel)value; }
        }

        /// <summary>
        /// クラスを初期化します。
        /// </summary>
        public SelectItemsView()
        {
            InitializeComponent();

            // WhenAnyObservable follows whichever view model is current, so assigning a new
            // ViewModel switches to its command, and nothing fires while ViewModel is null.
            this.WhenAnyObservable(x => x.ViewModel.OKCommand)
                .Subscribe(_ => Close());
            this.WhenAnyObservable(x => x.ViewModel.CancelCommand)
                .Subscribe(_ => Close());
        }
    }
}
