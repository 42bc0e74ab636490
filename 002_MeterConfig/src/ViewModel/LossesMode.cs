/*
 * Selects the losses mode: No, Line, Transformer or Pu, with No as the default zero value.
 */
namespace Meter_Config.ViewModel
{
    public enum LossesMode
    {
        No,
        Line,
        Transformer,
        Pu
    };
}
