// Short example of DLMSClient.Net: connect to a meter over TCP, identify it, print its passport data and energy report.
// Arguments: [host] [port] [Reader|ConfiguratorAccess|Public] [password] (defaults: 127.0.0.1 4059 Reader 12345678)
using System;
using System.Linq;
using System.Threading;
using DLMSClient.Net;
using DLMSClient.Net.MeterVariants;

var host = args.Length > 0 ? args[0] : "127.0.0.1";
var port = args.Length > 1 ? int.Parse(args[1]) : 4059;
var access = args.Length > 2 ? Enum.Parse<AccessType>(args[2], true) : AccessType.Reader;
var password = args.Length > 3 ? args[3] : "12345678";

var client = new ClientDLMS(new TCPInterface(host, port), access, password, 1, 5000, null);
try
{
    var meter = BaseMeter.TryToConnectAndGetMeter(client, CancellationToken.None);
    Console.WriteLine($"Meter: {meter.GetType().Name}, type {meter.MeterType}");

    foreach (var item in meter.GetPassportData(CancellationToken.None).GetDictionary())
        Console.WriteLine($"  {item.Key}: {item.Value}");

    var energy = meter.GetEnergyReport(CancellationToken.None);
    if (!energy.IsOk)
        Console.WriteLine("Energy report: " + energy.GetErrorsDescription());
    else
    {
        Console.WriteLine($"Energy at {energy.Value.TimeStamp} (kWh, kvarh): A+ A- R+ R-");
        foreach (var t in new[] { energy.Value.SummaryEnergy }.Concat(energy.Value.EnergyByTariffs))
            Console.WriteLine($"  {(t.Tariff == 0 ? "Sum" : "T" + t.Tariff)}: {t.ActiveImport} {t.ActiveExport} {t.ReactiveImport} {t.ReactiveExport}");
    }
    client.SoftDisconnect();
}
catch (PasswordError)
{
    Console.WriteLine("The meter refused the password");
}
finally
{
    client.CloseConnection();
}
