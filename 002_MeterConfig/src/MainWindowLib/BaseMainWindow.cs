using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace MainWindowLib
{
    public abstract class BaseMainWindow : ViewModelBase
    {
        private readonly IFrameNavigationService _navigationService;
        private string _title;
        private double _initialSideMenuWidth;
        private ObservableCollection<MainMenuItem> _mainMenuItems;

        protected BaseMainWindow(IFrameNavigationService navigationService)
        {
            _navigationService = navigationService;
            MenuItemClickCommand = new RelayCommand<IMenuItem>(Navigate);
            Messenger.Default.Register<RightButtonConfiguration>(this, configuration =>
            {
                if (configuration.Title != null)
                {
                    StatusModel.RightButtonTitle = configuration.Title;
                }
                StatusModel.RightButtonIsEnabled = configuration.IsEnabled;
                StatusModel.RightButtonIsVisible = configuration.IsVisible;
            });
        }

        public string Title
        {
            get => _title;
            set => Set(ref _title, value);
        }

        public double InitialSideMenuWidth
        {
            get => _initialSideMenuWidth;
            set => Set(ref _initialSideMenuWidth, value);
        }

        public ObservableCollection<MainMenuItem> MainMenuItems
        {
            get => _mainMenuItems;
            set => Set(ref _mainMenuItems, value);
        }

        public StatusBarModel StatusModel => StatusPanelHelper.Model;

        public RelayCommand<IMenuItem> MenuItemClickCommand { get; }

        public void Navigate(IMenuItem item)
        {
            if (item is MainMenuItem mainItem && mainItem.SubItems != null)
            {
                mainItem.IsExpanded = !mainItem.IsExpanded;
                return;
            }
            foreach (var menuItem in MainMenuItems.Concat<IMenuItem>(MainMenuItems.Where(i => i.SubItems != null).SelectMany(i => i.SubItems)))
            {
                menuItem.IsSelected = menuItem == item;
            }
            _navigationService.SelectPage(item.ViewName);
        }

        public void UpdateMessagesCounter(int count)
        {
            StatusModel.MessagesCount = count;
        }
    }
}
