/*
 * Chart style choices for archive data: line, column or none.
 */
namespace DLMSClient.Net.MeterVariants
{
    public enum ArchiveChartType
    {
        Line, Column, None
    }
}
