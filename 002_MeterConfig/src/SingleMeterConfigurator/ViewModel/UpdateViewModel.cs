/*
 * Supplies an update page view model whose behavior comes entirely from BaseUpdatePage.
 */
using GalaSoft.MvvmLight;
using MainWindowLib;
using Meter_Config.Managers;
using UpdateLibrary;

namespace Meter_Config.ViewModel
{
    public class UpdateViewModel : BaseUpdatePage
    {
        public UpdateViewModel()
        {
            
        }
    }
}
