/*
 * Groups five archive views (load, hour, day, month and year) behind one view model. Each view is
 * a child view model built around its own profile object in the constructor. Localized tab titles
 * are exposed alongside them. Each title-click command only forwards to the matching child's own
 * TitleClickCommand, so any reaction to a click lives in the child view models. Device-busy
 * tracking comes from BaseVM.
 */
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Meter_Config.Managers;
using Meter_Config.Models.AchieveModels;
using System.Windows;

namespace Meter_Config.ViewModel
{
    public class ArchivesViewModel : BaseVM
    {
        #region Titles

        /// <summary>
        /// Titles look up a Russian key in AppTranslator.AllTranslatedContent, then index by the
        /// current LanguageKey and cast the result to string. A missing key or a non-string entry
        /// throws when the binding reads the title.
        /// </summary>
        public string ArchivesTitle => (string)AppTranslator.AllTranslatedContent["Архивы"][AppTranslator.LanguageKey];

        public string LoadProfileTitle => (string)AppTranslator.AllTranslatedContent["Профиль нагрузки"][AppTranslator.LanguageKey];

        public string HourProfileTitle => (string)AppTranslator.AllTranslatedContent["Часовой профиль"][AppTranslator.LanguageKey];

        public string DayProfileTitle => (string)AppTranslator.AllTranslatedContent["Ежесуточный профиль"][AppTranslator.LanguageKey];

        public string MonthProfileTitle => (string)AppTranslator.AllTranslatedContent["Ежемесячный профиль"][AppTranslator.LanguageKey];

        public string YearProfileTitle => (string)AppTranslator.AllTranslatedContent["Годовой профиль"][AppTranslator.LanguageKey];

        #endregion Titles

        #region Private

        private ArchiveDataViewModel _loadArchiveDataViewModel;
        private HourArchiveDataViewModel _hourArchiveDataViewModel;
        private DayArchiveDataViewModel _dayArchiveDataViewModel;
        private MonthArchiveDataViewModel _monthArchiveDataViewModel;
        private YearArchiveDataViewModel _yearArchiveDataViewModel;
        #endregion private

        #region Properties

        /// <summary>
        /// Declared as the base ArchiveDataViewModel, but the constructor stores a
        /// CurrentArchiveDataViewModel, which CurrentTitleClickCommand drives.
        /// </summary>
        public ArchiveDataViewModel LoadArchiveDataViewModel
        {
            get => _loadArchiveDataViewModel;
            // MVVM Light's Set stores the value and raises PropertyChanged only when it differs
            // from the current one.
            set => Set(ref _loadArchiveDataViewModel, value);
        }

        public HourArchiveDataViewModel HourArchiveDataViewModel
        {
            get => _hourArchiveDataViewModel;
            set => Set(ref _hourArchiveDataViewModel, value);
        }

        public DayArchiveDataViewModel DayArchiveDataViewModel
        {
            get => _dayArchiveDataViewModel;
            set => Set(ref _dayArchiveDataViewModel, value);
        }

        public MonthArchiveDataViewModel MonthArchiveDataViewModel
        {
            get => _monthArchiveDataViewModel;
            set => Set(ref _monthArchiveDataViewModel, value);
        }

        public YearArchiveDataViewModel YearArchiveDataViewModel
        {
            get => _yearArchiveDataViewModel;
            set => Set(ref _yearArchiveDataViewModel, value);
        }

        #endregion Properties

        #region Commands

        public RelayCommand HourTitleClickCommand { get; }

        public RelayCommand CurrentTitleClickCommand { get; }

        public RelayCommand DayTitleClickCommand { get; }

        public RelayCommand MonthTitleClickCommand { get; }

        public RelayCommand YearTitleClickCommand { get; }

        /// <summary>
        /// Each handler reads the property when the command runs, so replacing a child view model
        /// redirects the click to the new instance. The parameter passed on is always null.
        /// </summary>
        private void HourTitleClicked()
        {
            HourArchiveDataViewModel.TitleClickCommand.Execute(null);
        }

        private void CurrentTitleClicked()
        {
            LoadArchiveDataViewModel.TitleClickCommand.Execute(null);
        }

        private void DayTitleClicked()
        {
            DayArchiveDataViewModel.TitleClickCommand.Execute(null);
        }

        private void MonthTitleClicked()
        {
            MonthArchiveDataViewModel.TitleClickCommand.Execute(null);
        }

        private void YearTitleClicked()
        {
            YearArchiveDataViewModel.TitleClickCommand.Execute(null);
        }
        #endregion Commands

        private Visibility _hourProfileVisibility = Visibility.Collapsed;

        /// <summary>
        /// The commands are bound to methods rather than to child instances, so creating them
        /// before the child view models is harmless. Clicks only resolve the children later, at
        /// execution time.
        /// </summary>
        public ArchivesViewModel()
        {
            HourTitleClickCommand = new RelayCommand(HourTitleClicked);
            CurrentTitleClickCommand = new RelayCommand(CurrentTitleClicked);
            DayTitleClickCommand = new RelayCommand(DayTitleClicked);
            MonthTitleClickCommand = new RelayCommand(MonthTitleClicked);
            YearTitleClickCommand = new RelayCommand(YearTitleClicked);
            // The "current" archive is paired with a LoadProfile. The other four pair by name with
            // the hour, day, month and year profiles.
            LoadArchiveDataViewModel = new CurrentArchiveDataViewModel(new LoadProfile());
            HourArchiveDataViewModel = new HourArchiveDataViewModel(new HourProfile());
            DayArchiveDataViewModel = new DayArchiveDataViewModel(new DayProfile());
            MonthArchiveDataViewModel = new MonthArchiveDataViewModel(new MonthProfile());
            YearArchiveDataViewModel = new YearArchiveDataViewModel(new YearProfile());
        }
    }
}
