/*
 * Lists every impulse output model and a byte identifying the selected one.
 */
namespace DLMSClient.Net.MeterVariants
{
    public interface IImpulseOutputs
    {
        ImpulseOutputModel[] GetAllModels();
        byte GetSelected();
    }
}
