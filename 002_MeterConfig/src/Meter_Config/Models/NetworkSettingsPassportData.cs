/*
 * Exposes a meter's type and serial number, read from a PassportDataModel, as change-notifying
 * properties for binding. The constructor pulls both values from the passport data. If either read
 * throws, including when the data is null, both properties are set to fixed default strings
 * instead.
 */
using DLMSClient.Net.MeterVariants;
using GalaSoft.MvvmLight;
using System;

namespace Meter_Config.Models
{
    public class NetworkSettingsPassportData : ObservableObject
    {
        private string serial;
        private string meterType;

        public string Serial
        {
            get
            {
                return serial;
            }
            set
            {
                Set(ref serial, value);
            }
        }
        public string MeterType
        {
            get
            {
                return meterType;
            }
            set
            {
                Set(ref meterType, value);
            }
        }

        public NetworkSettingsPassportData(PassportDataModel data)
        {
            // MeterType is read first. If GetSerial then throws, the catch still overwrites
            // MeterType with the default, so both values come from the same source.
            try
            {
                MeterType = data.GetMeterType();
                Serial = data.GetSerial();
            }catch (Exception)
            {
                MeterType = "MELMEVAN";
                Serial = "1";
            }
        }
    }
}
