/*
 * Contract for types that can render themselves as a single CSV string.
 */
namespace Meter_Config.Models.CSV
{
    public interface ICsvWritable
    {
        string CsvString();
    }
}
