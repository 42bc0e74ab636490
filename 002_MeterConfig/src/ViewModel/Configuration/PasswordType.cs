/*
 * Distinguishes the two password kinds, Reader and Configurator, with Reader as the default.
 */
namespace Meter_Config.ViewModel.Configuration
{
    public enum PasswordType
    {
        Reader,
        Configurator
    }
}
