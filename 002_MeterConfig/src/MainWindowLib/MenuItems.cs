using System.Collections.ObjectModel;
using System.Windows.Media;
using GalaSoft.MvvmLight;

namespace MainWindowLib
{
    public interface IMenuItem
    {
        string Title { get; }
        string ViewName { get; }
        bool IsSelected { get; set; }
    }

    public class SubMenuItem : ObservableObject, IMenuItem
    {
        private bool _isSelected;
        private bool _isActive = true;

        public SubMenuItem(string title, string viewName, bool isSelected)
        {
            Title = title;
            ViewName = viewName;
            IsSelected = isSelected;
        }

        public string Title { get; }
        public string ViewName { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => Set(ref _isSelected, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => Set(ref _isActive, value);
        }
    }

    public class MainMenuItem : ObservableObject, IMenuItem
    {
        private bool _isSelected;
        private bool _isExpanded;
        private bool _isActive = true;

        public MainMenuItem(string title, ObservableCollection<SubMenuItem> subItems, ImageSource icon, string viewName, bool isSelected = false, bool isExpanded = false)
        {
            Title = title;
            SubItems = subItems;
            Icon = icon;
            ViewName = viewName;
            IsSelected = isSelected;
            IsExpanded = isExpanded;
        }

        public string Title { get; }
        public ObservableCollection<SubMenuItem> SubItems { get; }
        public ImageSource Icon { get; }
        public string ViewName { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => Set(ref _isSelected, value);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => Set(ref _isExpanded, value);
        }

        public bool IsActive
        {
            get => _isActive;
            set => Set(ref _isActive, value);
        }
    }
}
