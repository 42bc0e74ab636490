/*
 * Wraps an impulse output for a selectable list: the constructor copies its title and number once,
 * and only the selection flag notifies bound views of changes.
 */
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;

namespace Meter_Config.ViewModel
{
    public class ImpulseItem : ObservableObject
    {
        private bool _isSelected;

        public string Title { get; set; }
        public byte Number { get; set; }
        public bool IsSelected
        {
            get { return _isSelected; }
            // Set raises PropertyChanged only when the value actually changes.
            set { Set(ref _isSelected, value); }
        }

        public ImpulseItem(ImpulseOutputModel value, bool isSelected)
        {
            Title = value.Title;
            Number = value.Number;

            IsSelected = isSelected;
        }

   
    }
}
