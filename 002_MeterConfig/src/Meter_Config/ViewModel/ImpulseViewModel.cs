using GalaSoft.MvvmLight.Command;
using Meter_Config.Managers;
using System.Collections.Generic;
using System.Linq;

namespace Meter_Config.ViewModel
{
    public class ImpulseViewModel : BaseVM
    {
        private List<ImpulseItem> _items = new List<ImpulseItem>();

        public ImpulseViewModel()
        {
            UpdateCommand = new RelayCommand(() =>
            {
                DlmsManager.Instance.ReadTelemetryMode(outputs =>
                {
                    if (outputs == null) return;
                    byte selected = outputs.GetSelected();
                    Items = outputs.GetAllModels().Select(model => new ImpulseItem(model, model.Number == selected)).ToList();
                });
            });

            WriteCommand = new RelayCommand(() =>
            {
                var selected = Items.FirstOrDefault(item => item.IsSelected);
                if (selected != null)
                    DlmsManager.Instance.WritteTelemetryMode(selected.Number, () => { });
            });
        }

        public List<ImpulseItem> Items
        {
            get => _items;
            set => Set(ref _items, value);
        }

        public RelayCommand UpdateCommand { get; }

        public RelayCommand WriteCommand { get; }
    }
}
