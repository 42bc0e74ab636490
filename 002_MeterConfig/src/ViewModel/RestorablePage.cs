using System.Windows.Controls;

namespace Meter_Config.ViewModel
{
    public interface IRestorablePage
    {
        /// <summary>
        /// Применяется когда страница адаптирована под вызов нескольких видов значений 
        /// </summary>
        /// <param name="value"></param>
        void RestoreState(object value);
    }
}
