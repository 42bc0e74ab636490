using System.Threading;

namespace DLMSClient.Net.MeterVariants
{
    public interface ITarifProvider
    {
        Response<string> GetCurrentTariff(CancellationToken token);
    }
}
