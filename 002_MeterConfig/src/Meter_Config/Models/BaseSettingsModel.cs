using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Linq;

namespace Meter_Config
{
    public interface IBaseModel
    {
    }

    public class BaseSettingsModel : ObservableObject, IBaseModel
    {
        public virtual List<string> ValidatedProperties => new List<string>();

        public virtual string this[string columnName] => string.Empty;

        public bool IsValid => ValidatedProperties.All(property => string.IsNullOrEmpty(this[property]));
    }
}
