using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.DlmsEventsProfiles;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Internal;
using Gurux.DLMS.Objects;
using Gurux.DLMS.Objects.Enums;
using Newtonsoft.Json;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Счётчик СПОДЭС: общие для всех вариантов чтение и запись объектов через ClientDLMS
    /// </summary>
    public class BaseMeter
    {
        /// <summary>
        /// Папка программы (кэш объектов ассоциации)
        /// </summary>
        public static string baseFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Meter_Config");

        static BaseMeter()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        private const string MeterTypeObis = "0.0.96.1.1.255";

        protected Version _miVersion;
        protected Version _puVersion;

        protected string _clockDateObis = "0.0.1.0.0.255";
        protected string _serialObis = "0.0.96.1.0.255";
        protected string _meterTypeObis = MeterTypeObis;
        protected string _softwareObis = "0.0.96.1.2.255";
        protected string _producer = "0.0.96.1.3.255";
        protected string _productionDateObis = "0.0.96.1.4.255";
        protected string _spodesVersion = "0.0.96.1.6.255";
        protected string _spodesExtendedVersion = "0.0.96.1.7.255";
        protected string _platformVersionObis = "0.0.96.1.9.255";
        protected string _accountingPointObis = "0.0.96.1.10.255";
        protected string _crc_insignificant = "0.0.96.1.128.255";
        protected string _software_insignificant = "0.0.96.1.129.255";
        protected string _metrologicalSoftwareObis = "0.0.96.1.8.255";
        protected string _firmwareNameObis = "1.0.0.2.0.255";
        protected string _crc = "1.0.0.2.8.255";
        protected string _currentTariff = "0.0.96.14.0.255";
        protected string _transformationCoefficentAmperage = "1.0.0.4.2.255";
        protected string _transformationCoefficentVoltage = "1.0.0.4.3.255";
        protected string _amperageTransformObis = "1.0.0.4.2.255";
        protected string _voltageTransformObis = "1.0.0.4.3.255";
        protected string _lineResistanceObis = "1.0.0.10.2.255";
        protected string _transformResistanceObis = "1.0.0.10.1.255";
        protected string _lineLossesObis = "1.0.88.8.0.255";
        protected string _transformLossesObis = "1.0.89.8.0.255";
        protected string _associationPublicClient = "0.0.40.0.1.255";
        protected string _optoObis = "0.0.22.0.0.255";
        protected string _puFirmwareObis = "0.0.44.0.0.255";
        protected string _miFirmwareObis = "0.0.44.0.1.255";
        protected string _temperatureObis = "0.0.96.9.0.255";
        protected string _zeroUnsimmetryObis = "1.0.136.7.0.255";
        protected string _reverseUnsimmetryObis = "1.0.135.7.0.255";
        protected string _currentValuesProfile = "1.0.94.7.0.255";
        protected string _currentValuesProfileScaler = "1.0.94.7.3.255";
        protected string _currentValuesProfileFrequency = "1.0.14.7.0.255";
        protected string _impulseOutputObis = "0.0.96.4.2.255";
        protected string _disconnectControlObis = "0.0.96.3.10.255";
        protected string _automaticSwitchOnObis = "0.0.96.3.128.255";
        protected string _plombObis = "0.0.96.51.5.255";
        protected string _tamperModeObis = "0.0.97.98.14.255";
        protected string _pushSetupObis = "0.0.25.9.0.255";
        protected string _pushStateObis = "0.0.25.9.128.255";
        protected string _alarmRegisterObis = "0.0.97.98.0.255";
        protected string _alarmFilterObis = "0.0.97.98.10.255";
        protected string _indicationListObis = "0.0.21.0.128.255";
        protected string _indicationSwitchTimeObis = "0.0.21.0.129.255";
        protected string _lcdSettingsObis = "0.0.21.0.130.255";

        protected string[] _currentValuesProfileAmperage = { "1.0.31.7.0.255", "1.0.51.7.0.255", "1.0.71.7.0.255" };
        protected string[] _currentValuesProfileVoltage = { "1.0.32.7.0.255", "1.0.52.7.0.255", "1.0.72.7.0.255" };
        protected string[] _currentValuesProfileActivePower = { "1.0.21.7.0.255", "1.0.41.7.0.255", "1.0.61.7.0.255", "1.0.1.7.0.255" };
        protected string[] _currentValuesProfileReactivePower = { "1.0.23.7.0.255", "1.0.43.7.0.255", "1.0.63.7.0.255", "1.0.3.7.0.255" };
        protected string[] _currentValuesProfileFullPower = { "1.0.29.7.0.255", "1.0.49.7.0.255", "1.0.69.7.0.255", "1.0.9.7.0.255" };
        protected string[] _currentValuesProfilePowerCoefficient = { "1.0.33.7.0.255", "1.0.53.7.0.255", "1.0.73.7.0.255", "1.0.13.7.0.255" };
        protected string[] _currentValuesProfileInphaseVoltage = { "1.0.124.7.0.255", "1.0.125.7.0.255", "1.0.126.7.0.255" };
        protected string[] _tanObis = { "1.0.128.7.0.255", "1.0.129.7.0.255", "1.0.130.7.0.255", "1.0.131.7.0.255" };
        protected string[] _maxPowerObis = { "1.0.35.6.0.255", "1.0.55.6.0.255", "1.0.75.6.0.255", "1.0.15.6.0.255" };
        protected string[] _inphaseAngels = { "1.0.81.7.4.255", "1.0.81.7.15.255", "1.0.81.7.26.255" };
        protected string[] _flicker = { "1.0.11.7.127.255", "1.0.12.7.127.255", "1.0.15.7.127.255" };
        protected string[] _spodes3IndicationObis = { "0.0.21.0.1.255", "0.0.21.0.2.255" };

        public BaseMeter(ClientDLMS dlmsClient, uint meterType)
        {
            Client = dlmsClient;
            MeterType = meterType;
        }

        public ClientDLMS Client { get; }

        public uint MeterType { get; }

        public SoftwareVersion MeterVersion { get; set; }

        public PassportDataModel LastPasportDataModel { get; set; }

        public uint? CurrentSerial { get; set; }

        public SupportedProtocol SupportedProtocol => Client != null && Client.Spodes3Mode ? SupportedProtocol.Spodes3 : SupportedProtocol.Spodes2;

        public bool IsGatewaySupported { get; protected set; }
        public bool IsTelemetrySupported { get; protected set; }
        public bool IsCurrentReadingsResetSupported { get; protected set; }
        public bool IsMaxPowerSupported { get; protected set; }
        public bool IsTamperSupported { get; protected set; }
        public bool IsDayZonesSupported { get; protected set; }
        public bool IsCountOfAutomaticSwitchOnSupported { get; protected set; }
        public bool IsThersholdsSupported { get; protected set; }
        public bool IsSecondRsSupported { get; protected set; }
        public bool IsSecondSocketSupported { get; protected set; }
        public bool IsTimeZoneSupported { get; protected set; }
        public bool IsProtocolManagerSupported { get; protected set; }
        public bool IsSinglePhase { get; protected set; }
        public bool IsSpodes3IndicationSupported { get; protected set; }
        public bool IsFullDisconnectControlModeRange { get; protected set; }
        public bool IsSpodes3PushSupported { get; protected set; }

        #region Meter type

        /// <summary>
        /// Создать счётчик по типу, считанному из прибора (или из файла)
        /// </summary>
        public static BaseMeter GetInstance(ClientDLMS client, uint meterType)
        {
            if (StemMeter.CheckType(meterType))
                return new StemMeter(client, meterType);
            if (GarlaniaSinglePhase.CheckType(meterType))
                return new GarlaniaSinglePhase(client, meterType);
            if (IsInTable(Properties.Resources.N500MeterType, meterType))
                return new N500Meter(client, meterType);
            if (IsInTable(Properties.Resources.WSThreePhaseMeterType, meterType))
                return new WSThreePhase(client, meterType);
            if (IsInTable(Properties.Resources.MELMEVANSinglePhaseMeterType, meterType))
                return new MELMEVANSinglePhase(client, meterType);
            return new UnknownMeter(client, meterType);
        }

        private static bool IsInTable(byte[] table, uint meterType)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(table)).ContainsKey(meterType.ToString());
        }

        /// <summary>
        /// Подключиться, считать тип и версию ПО счётчика
        /// </summary>
        public static BaseMeter TryToConnectAndGetMeter(ClientDLMS client, CancellationToken token)
        {
            client.InitConnection();
            var meterType = client.ReadData<uint>(MeterTypeObis, token);
            var meter = meterType.IsOk ? GetInstance(client, meterType.Value) : new UnknownMeter(client, 0);
            return TryToConnectSelectedMeter(client, token, meter);
        }

        /// <summary>
        /// Считать версию ПО для выбранного варианта счётчика на установленном соединении
        /// </summary>
        public static BaseMeter TryToConnectSelectedMeter(ClientDLMS client, CancellationToken token, BaseMeter meter)
        {
            if (client.IsObjectWithObisExsists(meter._softwareObis))
            {
                var version = meter.GetSoftwareVersion(token);
                if (version.IsOk)
                {
                    meter._miVersion = version.Value.MiVersion;
                    meter._puVersion = version.Value.PuVersion;
                    meter.SetSoftwareVersion(version.Value);
                }
            }
            return meter;
        }

        public virtual void SetSoftwareVersion(SoftwareVersion version)
        {
            MeterVersion = version;
        }

        public virtual string ConvertMeterType(uint valueFromDevice)
        {
            return DataHelper.IntToHex((int)valueFromDevice);
        }

        #endregion

        #region Passport data

        public virtual PassportDataModel GetPassportData(CancellationToken token)
        {
            var result = new PassportDataModel();
            try
            {
                if (Client.IsObjectWithObisExsists(_clockDateObis))
                    result.AddObject(PassportDataModel.PassportDataField.Clock, GetClock(token));

                if (Client.IsObjectWithObisExsists(_serialObis))
                {
                    var serial = GetSerial(token);
                    result.AddObject(PassportDataModel.PassportDataField.Serial, serial);
                    CurrentSerial = serial.Value;
                }

                if (Client.IsObjectWithObisExsists(_meterTypeObis))
                    result.AddObject(PassportDataModel.PassportDataField.MeterType, GetMeterType(token));

                if (Client.IsObjectWithObisExsists(_productionDateObis))
                {
                    Response<DateTime> date = GetProductionDate(token);
                    result.AddObject(PassportDataModel.PassportDataField.ProductionDate, new Response<string>(date) { Value = date.Value.ToString("dd.MM.yyyy") });
                }

                if (Client.IsObjectWithObisExsists(_softwareObis))
                {
                    var software = GetSoftwareVersion(token);
                    result.AddObject(PassportDataModel.PassportDataField.VersionPu, new Response<string>(software) { Value = software.Value?.PuVersionString });
                    if (software.Value?.NeedMiVersion == true)
                        result.AddObject(PassportDataModel.PassportDataField.VersionMi, new Response<string>(software) { Value = software.Value.MiVersion.ToString() });
                }

                if (Client.IsObjectWithObisExsists(_metrologicalSoftwareObis))
                    result.AddObject(PassportDataModel.PassportDataField.MetrologicalSoftwareVersion, GetMetrologicalSoftwareVersion(token));

                if (Client.IsObjectWithObisExsists(_producer))
                    result.AddObject(PassportDataModel.PassportDataField.Producer, GetProducer(token));

                if (Client.IsObjectWithObisExsists(_spodesVersion))
                    result.AddObject(PassportDataModel.PassportDataField.SpodesVersion, GetSpodesVersion(token));

                if (Client.IsObjectWithObisExsists(_spodesExtendedVersion))
                    result.AddObject(PassportDataModel.PassportDataField.SpodesExtendedVersion, GetSpodesExtendedVersion(token));

                if (Client.IsObjectWithObisExsists(_currentTariff))
                    result.AddObject(PassportDataModel.PassportDataField.CurrentTariff, GetCurrentTariff(token));

                if (Client.IsObjectWithObisExsists(_transformationCoefficentAmperage))
                    result.AddObject(PassportDataModel.PassportDataField.TransformatonCoeficentAmperage, GetTransformationCoefficentAmperage(token));

                if (Client.IsObjectWithObisExsists(_transformationCoefficentVoltage))
                    result.AddObject(PassportDataModel.PassportDataField.TransformatonCoeficentVoltage, GetTransformationCoefficentVoltage(token));

                Response<string> crc = null;
                if (Client.IsObjectWithObisExsists(_crc))
                {
                    crc = GetCRC(token);
                    result.AddObject(PassportDataModel.PassportDataField.CRC, crc);
                }

                result.AddObject(PassportDataModel.PassportDataField.FirmwareName, GetFirmwareName(crc?.Value));

                if (Client.IsObjectWithObisExsists(_software_insignificant))
                    result.AddObject(PassportDataModel.PassportDataField.SoftwareVersion_insignificant, GetSoftwareVersion_insignificant(token));
            }
            catch
            {
                result.IsOk = false;
            }

            LastPasportDataModel = result;
            return result;
        }

        public Response<GXDateTime> GetClock(CancellationToken token)
        {
            return Client.ReadData<GXDateTime>(_clockDateObis, token);
        }

        public virtual Response<uint> GetSerial(CancellationToken token)
        {
            return Client.ReadData<uint>(_serialObis, token);
        }

        public virtual Response<string> GetMeterType(CancellationToken token)
        {
            var result = Client.ReadData<uint>(_meterTypeObis, token);
            return new Response<string>(result) { Value = ConvertMeterType(result.Value) };
        }

        /// <summary>
        /// Дата выпуска (Response&lt;DateTime&gt;)
        /// </summary>
        public dynamic GetProductionDate(CancellationToken token)
        {
            var result = Client.ReadData<string>(_productionDateObis, token);
            var date = result.IsOk ? DataHelper.ConverteProductionDate(result.Value) : null;
            var response = new Response<DateTime>(result) { Value = date ?? default(DateTime) };
            if (result.IsOk && date == null)
                response.AddError(_productionDateObis);
            return response;
        }

        public virtual Response<SoftwareVersion> GetSoftwareVersion(CancellationToken token)
        {
            var result = Client.ReadData<string>(_softwareObis, token);
            if (!result.IsOk)
                return new Response<SoftwareVersion>(result);
            return new Response<SoftwareVersion>(result) { Value = new SoftwareVersion(result.Value) };
        }

        public virtual Response<string> GetMetrologicalSoftwareVersion(CancellationToken token)
        {
            return Client.ReadData<string>(_metrologicalSoftwareObis, token);
        }

        public virtual Response<string> GetSoftwareVersion_insignificant(CancellationToken token)
        {
            return Client.ReadData<string>(_software_insignificant, token);
        }

        public virtual Response<string> GetCRC(CancellationToken token)
        {
            var result = Client.ReadData<uint>(_crc, token);
            return new Response<string>(result) { Value = result.IsOk ? DataHelper.IntToHex((int)result.Value, false) : null };
        }

        public virtual Response<string> GetFirmwareName(string crc = null)
        {
            return Client.ReadData<string>(_firmwareNameObis, CancellationToken.None);
        }

        public virtual Response<string> GetProducer(CancellationToken token)
        {
            return Client.ReadData<string>(_producer, token);
        }

        public Response<string> GetSpodesVersion(CancellationToken token)
        {
            return Client.ReadData<string>(_spodesVersion, token);
        }

        public Response<string> GetSpodesExtendedVersion(CancellationToken token)
        {
            return Client.ReadData<string>(_spodesExtendedVersion, token);
        }

        public virtual Response<string> GetCurrentTariff(CancellationToken token)
        {
            return Client.ReadData<string>(_currentTariff, token);
        }

        public virtual Response<uint> GetTransformationCoefficentAmperage(CancellationToken token)
        {
            return Client.ReadData<uint>(_transformationCoefficentAmperage, token);
        }

        public virtual Response<uint> GetTransformationCoefficentVoltage(CancellationToken token)
        {
            return Client.ReadData<uint>(_transformationCoefficentVoltage, token);
        }

        public Response WriteTransformCoeff(uint amperage, uint voltage, CancellationToken token)
        {
            var result = new Response();
            result.AddErrorOfComponent(Client.WriteData(_transformationCoefficentAmperage, amperage, token));
            result.AddErrorOfComponent(Client.WriteData(_transformationCoefficentVoltage, voltage, token));
            return result;
        }

        public Response<string> GetAccountingPointInfo(CancellationToken token, string encoding)
        {
            var result = Client.ReadData<byte[]>(_accountingPointObis, token);
            return new Response<string>(result) { Value = result.IsOk ? Encoding.GetEncoding(encoding).GetString(result.Value).TrimEnd('\0') : null };
        }

        public Response WriteAccountingPointInfo(string info, CancellationToken token, string encoding)
        {
            return Client.WriteData(_accountingPointObis, Encoding.GetEncoding(encoding).GetBytes(info), token);
        }

        #endregion

        #region Network parameters

        public virtual NetworkStateModel GetNetworkState(CancellationToken token)
        {
            var result = new NetworkStateModel { PassportData = LastPasportDataModel, MeterVersion = MeterVersion };

            var parameters = GetCurrentParametersProfile(token);
            result.ParametersProfile = parameters.Value;
            result.AddErrorOfComponent(parameters);

            var temperature = GetTemperature(token);
            result.Temperature = temperature.Value;
            result.AddErrorOfComponent(temperature);

            var angles = ReadPhaseRegisters(_inphaseAngels, token);
            result.InphaseAngles = angles.Value;
            result.AddErrorOfComponent(angles);

            var tan = ReadPhaseRegisters(_tanObis, token);
            result.Tan = tan.Value;
            result.AddErrorOfComponent(tan);

            if (IsMaxPowerSupported)
            {
                var power = ReadPhaseRegisters(_maxPowerObis, token, 0.001);
                result.MaxPower = power.Value;
                result.AddErrorOfComponent(power);
            }

            var voltage = GetTransformationCoefficentVoltage(token);
            result.TransformationCoefficentVoltage = voltage.Value;
            result.AddErrorOfComponent(voltage);

            var amperage = GetTransformationCoefficentAmperage(token);
            result.TransformationCoefficentAmperage = amperage.Value;
            result.AddErrorOfComponent(amperage);

            return result;
        }

        public virtual Response<CurrentParametersProfile> GetCurrentParametersProfile(CancellationToken token)
        {
            var data = Client.ReadProfile(_currentValuesProfile, _currentValuesProfileScaler, token);
            if (!data.IsOk)
                return new Response<CurrentParametersProfile>(data);

            var profile = data.Value;
            return new Response<CurrentParametersProfile>
            {
                Value = new CurrentParametersProfile
                {
                    Amperage = profile.GetValues(_currentValuesProfileAmperage, 0),
                    Voltage = profile.GetValues(_currentValuesProfileVoltage, 0),
                    ActivePower = profile.GetValues(_currentValuesProfileActivePower, -3),
                    ReactivePower = profile.GetValues(_currentValuesProfileReactivePower, -3),
                    FullPower = profile.GetValues(_currentValuesProfileFullPower, -3),
                    PowerCoefficient = profile.GetValues(_currentValuesProfilePowerCoefficient, 0),
                    InphaseVoltage = profile.GetValues(_currentValuesProfileInphaseVoltage, 0),
                    Frequency = profile.GetDoubleValue(_currentValuesProfileFrequency, 0),
                    UaUbAngle = profile.GetDoubleValue("1.0.81.7.10.255", 0),
                    UaUcAngle = profile.GetDoubleValue("1.0.81.7.20.255", 0),
                    ZeroWireAmperage = profile.GetDoubleValue("1.0.91.7.0.255", 0),
                    DifferentialCurrent = profile.GetDoubleValue("1.0.91.7.131.255", 0)
                }
            };
        }

        public virtual Response<double?> GetTemperature(CancellationToken token)
        {
            return ReadShortRegisterAndConvertToDouble(_temperatureObis, token);
        }

        public virtual Response<PhaseAngles> GetPhaseAngle(CancellationToken token)
        {
            var angles = ReadPhaseRegisters(_inphaseAngels, token);
            var result = new Response<PhaseAngles>(angles) { Value = new PhaseAngles() };
            if (result.IsOk)
            {
                result.Value.IaUa = angles.Value[0] ?? 0;
                result.Value.IbUb = angles.Value.ElementAtOrDefault(1) ?? 0;
                result.Value.IcUc = angles.Value.ElementAtOrDefault(2) ?? 0;
            }
            return result;
        }

        public virtual Response<Tan> ReadTan(CancellationToken token)
        {
            var tan = ReadPhaseRegisters(_tanObis, token);
            var result = new Response<Tan>(tan) { Value = new Tan() };
            if (result.IsOk)
            {
                result.Value.A = tan.Value.ElementAtOrDefault(0);
                result.Value.B = tan.Value.ElementAtOrDefault(1);
                result.Value.C = tan.Value.ElementAtOrDefault(2);
                result.Value.Summ = tan.Value.Last();
            }
            return result;
        }

        public virtual Response<CurrentQuality> GetNetworkQuality(CancellationToken token)
        {
            var result = new Response<CurrentQuality> { Value = new CurrentQuality() };

            var zero = ReadRegisterDouble(_zeroUnsimmetryObis, token);
            result.AddErrorOfComponent(zero);
            result.Value.ZeroUnsimmetryCoef = zero.Value;

            var reverse = ReadRegisterDouble(_reverseUnsimmetryObis, token);
            result.AddErrorOfComponent(reverse);
            result.Value.ReverseUnsimmetryCoef = reverse.Value;

            var flicker = ReadPhaseRegisters(_flicker, token);
            result.AddErrorOfComponent(flicker);
            result.Value.FlickerA = flicker.Value.ElementAtOrDefault(0);
            result.Value.FlickerB = flicker.Value.ElementAtOrDefault(1);
            result.Value.FlickerC = flicker.Value.ElementAtOrDefault(2);

            return result;
        }

        protected Response<double?[]> ReadPhaseRegisters(string[] obis, CancellationToken token, double additionalMult = 1)
        {
            var result = new Response<double?[]>();
            var values = new List<double?>();
            foreach (var code in obis)
            {
                if (!Client.IsObjectWithObisExsists(code))
                {
                    values.Add(null);
                    continue;
                }
                var value = ReadRegisterDouble(code, token, additionalMult);
                result.AddErrorOfComponent(value);
                values.Add(value.Value);
            }
            result.Value = values.ToArray();
            return result;
        }

        protected Response<double?> ReadRegisterDouble(string obis, CancellationToken token, double scaler = 1)
        {
            var result = Client.ReadRegister<double>(obis, token);
            return new Response<double?>(result) { Value = result.IsOk ? result.Value * scaler : (double?)null };
        }

        protected Response<double?> ReadShortRegisterAndConvertToDouble(string obis, CancellationToken token)
        {
            var result = Client.ReadRegister<short>(obis, token);
            return new Response<double?>(result) { Value = result.IsOk ? result.Value : (double?)null };
        }

        protected Response<double?> ReadIntRegisterAndConvertToDouble(string obis, CancellationToken token)
        {
            var result = Client.ReadRegister<int>(obis, token);
            return new Response<double?>(result) { Value = result.IsOk ? result.Value : (double?)null };
        }

        protected FractionalNumber ReadRegisterAsFractionalNumber(string obis, CancellationToken token)
        {
            var register = (GXDLMSRegister)Client.Objects.FindByLN(ObjectType.Register, obis);
            Client.GetUpdatedValue(new MeterObject(register, 3), token);
            Client.GetUpdatedValue(new MeterObject(register, 2), token);
            return new FractionalNumber(Convert.ToInt64(register.RawValue), register.GetRealScaler() - 3, 6);
        }

        public double ConvertTo(long num, long startPow, long additional)
        {
            return num * Math.Pow(10, startPow - additional);
        }

        #endregion

        #region Energy

        public virtual Response<EnergyReport> GetEnergyReport(CancellationToken token)
        {
            var result = new Response<EnergyReport>();
            var data = Client.ReadProfile(_currentValuesProfile, _currentValuesProfileScaler, token);
            result.AddErrorOfComponent(data);
            var amperage = GetTransformationCoefficentAmperage(token);
            result.AddErrorOfComponent(amperage);
            var voltage = GetTransformationCoefficentVoltage(token);
            result.AddErrorOfComponent(voltage);
            if (!result.IsOk)
                return result;

            var profile = data.Value;
            TariffEnergy Fill(TariffEnergy energy, int tariff)
            {
                energy.ActiveImport = profile.GetFractionalValueForProfile($"1.0.1.8.{tariff}.255", -3, 6);
                energy.ActiveExport = profile.GetFractionalValueForProfile($"1.0.2.8.{tariff}.255", -3, 6);
                energy.ReactiveImport = profile.GetFractionalValueForProfile($"1.0.3.8.{tariff}.255", -3, 6);
                energy.ReactiveExport = profile.GetFractionalValueForProfile($"1.0.4.8.{tariff}.255", -3, 6);
                energy.ActiveEnergy = energy.ActiveImport + energy.ActiveExport;
                return energy;
            }

            var report = new EnergyReport
            {
                TimeStamp = profile.GetTimestamp(_clockDateObis),
                AmperageTransformationCoeff = amperage.Value,
                VoltageTransformationCoeff = voltage.Value
            };
            Fill(report.SummaryEnergy, 0);
            for (int i = 1; i <= 8 && profile.IsObisExsits($"1.0.1.8.{i}.255"); i++)
                report.EnergyByTariffs.Add(Fill(new TariffEnergy(i), i));

            if (profile.IsObisExsits(_lineLossesObis) && profile.IsObisExsits(_transformLossesObis))
            {
                var line = GetLineResistance(token);
                var transform = GetTranformationResistance(token);
                if (transform.IsOk)
                    report.TransformLosses = profile.GetDoubleValue(_transformLossesObis, 0) / transform.Value * Math.Pow(10, -3);
                if (line.IsOk)
                    report.LineLosses = profile.GetDoubleValue(_lineLossesObis, 0) * line.Value * Math.Pow(10, -3);
            }

            result.Value = report;
            return result;
        }

        public Response ResetCurrentReadings(CancellationToken token)
        {
            return ExecuteMethod(Client.Objects.FindByLN(ObjectType.ScriptTable, "0.0.10.0.0.255"), 1, (ushort)1, DataType.UInt16, token);
        }

        public Response RestMaxPower(CancellationToken token)
        {
            var result = new Response();
            foreach (var obis in _maxPowerObis.Where(Client.IsObjectWithObisExsists))
                result.AddErrorOfComponent(ExecuteMethod(Client.Objects.FindByLN(ObjectType.None, obis), 1, (sbyte)0, DataType.Int8, token));
            return result;
        }

        public Response<ulong> GetActivePowerForPeriod(CancellationToken token)
        {
            var register = (GXDLMSDemandRegister)Client.Objects.FindByLN(ObjectType.DemandRegister, "1.0.1.4.0.255");
            return new Response<ulong>(Client.ReadDlmsObject(register, 8, token)) { Value = register.Period };
        }

        public Response WriteActivePowerForPeriod(ulong period, CancellationToken token)
        {
            var register = (GXDLMSDemandRegister)Client.Objects.FindByLN(ObjectType.DemandRegister, "1.0.1.4.0.255");
            register.Period = period;
            return Client.WriteObject(register, 8, token);
        }

        public Response<double> GetLineResistance(CancellationToken token)
        {
            return Client.ReadRegister<double>(_lineResistanceObis, token);
        }

        public Response<double> GetTranformationResistance(CancellationToken token)
        {
            return Client.ReadRegister<double>(_transformResistanceObis, token);
        }

        public Response WriteLineResistance(double value, CancellationToken token)
        {
            return Client.WriteRegisterUInt(_lineResistanceObis, value, token);
        }

        public Response WriteTrasformationResistance(double value, CancellationToken token)
        {
            return Client.WriteRegisterUInt(_transformResistanceObis, value, token);
        }

        #endregion

        #region Archives

        public virtual Response<BaseArchive> ReadLoadProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return ReadArchive("1.0.99.1.0.255", "1.0.94.7.4.255", startTime, endTime, token, units => new LoadProfile(units, GetArchiveMeterInfo()));
        }

        public virtual Response<BaseArchive> ReadHourProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return ReadArchive("1.0.99.2.0.255", "1.0.94.7.6.255", startTime, endTime, token, units => new HourProfile(units, GetArchiveMeterInfo()));
        }

        public Response<BaseArchive> ReadDayProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return ReadArchive("1.0.98.2.0.255", "1.0.94.7.2.255", startTime, endTime, token, units => new DayProfile(units, GetArchiveMeterInfo()));
        }

        public Response<BaseArchive> ReadMonthProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return ReadArchive("1.0.98.1.0.255", "1.0.94.7.1.255", startTime, endTime, token, units => new MonthProfile(units, GetArchiveMeterInfo()));
        }

        public Response<BaseArchive> ReadYearProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return ReadArchive("1.0.98.3.0.255", "1.0.94.7.7.255", startTime, endTime, token, units => new YearProfile(units, GetArchiveMeterInfo()));
        }

        private Response<BaseArchive> ReadArchive(string profileObis, string scalerObis, DateTime? startTime, DateTime? endTime, CancellationToken token, Func<List<ArchiveUnit>, BaseArchive> create)
        {
            bool readLast = !startTime.HasValue || !endTime.HasValue;
            var archResult = Client.ReadArchive(profileObis, scalerObis, token, readLast, startTime, endTime);
            if (!archResult.IsOk)
                return new Response<BaseArchive>(archResult);
            return new Response<BaseArchive> { Value = create(CreateUnits(archResult.Value)) };
        }

        private ArchiveMeterInfo GetArchiveMeterInfo()
        {
            return new ArchiveMeterInfo { MeterTypeInt = MeterType, Version = MeterVersion, MeterType = ConvertMeterType(MeterType) };
        }

        protected List<ArchiveUnit> CreateUnits(Dictionary<string, ArchiveRecord[]> columns)
        {
            return columns.Select(column => ArchiveUnit.CreateArchiveUnit(column.Key, column.Value, false)).Where(unit => unit != null).ToList();
        }

        public virtual BaseArchive ParseArchiveCsv(CsvArchive archive)
        {
            switch (archive.ArchiveType)
            {
                case "Часовой профиль":
                    return new HourProfile(archive);
                case "Ежесуточный профиль":
                    return new DayProfile(archive);
                case "Ежемесячный профиль":
                    return new MonthProfile(archive);
                case "Годовой профиль":
                    return new YearProfile(archive);
                default:
                    return new LoadProfile(archive);
            }
        }

        public Response ResetCurrentProfile(CancellationToken token)
        {
            return ResetProfile("1.0.99.1.0.255", token);
        }

        public Response ResetHourProfile(CancellationToken token)
        {
            return ResetProfile("1.0.99.2.0.255", token);
        }

        public Response ResetDayProfile(CancellationToken token)
        {
            return ResetProfile("1.0.98.2.0.255", token);
        }

        public Response ResetMonthProfile(CancellationToken token)
        {
            return ResetProfile("1.0.98.1.0.255", token);
        }

        public Response ResetYearProfile(CancellationToken token)
        {
            return ResetProfile("1.0.98.3.0.255", token);
        }

        protected Response ResetProfile(string profileObis, CancellationToken token)
        {
            return ExecuteMethod(Client.Objects.FindByLN(ObjectType.ProfileGeneric, profileObis), 1, (sbyte)0, DataType.Int8, token);
        }

        public Response<uint> GetWritePeriod(CancellationToken token)
        {
            var profile = (GXDLMSProfileGeneric)Client.Objects.FindByLN(ObjectType.ProfileGeneric, "1.0.99.1.0.255");
            return new Response<uint>(Client.ReadDlmsObject(profile, 4, token)) { Value = profile.CapturePeriod / 60 };
        }

        public Response SetWritePeriod(uint period, CancellationToken token)
        {
            var profile = (GXDLMSProfileGeneric)Client.Objects.FindByLN(ObjectType.ProfileGeneric, "1.0.99.1.0.255");
            profile.CapturePeriod = period * 60;
            return Client.WriteObject(profile, 4, token);
        }

        public Response<GXDateTime> ReadMonthPeriod(CancellationToken token)
        {
            var schedule = (GXDLMSActionSchedule)Client.Objects.FindByLN(ObjectType.SingleActionSchedule, "0.0.15.0.0.255");
            var result = new Response<GXDateTime>(Client.ReadDlmsObject(schedule, 4, token));
            result.Value = schedule.ExecutionTime?.FirstOrDefault();
            return result;
        }

        public Response WriteMonthPeriod(GXDateTime date, CancellationToken token)
        {
            var schedule = (GXDLMSActionSchedule)Client.Objects.FindByLN(ObjectType.SingleActionSchedule, "0.0.15.0.0.255");
            schedule.ExecutionTime = new[] { date };
            return Client.WriteObject(schedule, 4, token);
        }

        #endregion

        #region Telemetry

        /// <summary>
        /// Запись профиля телеизмерений
        /// </summary>
        public class TelemetryItem
        {
            public GXDateTime TimeStamp { get; set; }
            public double? VoltageA { get; set; }
            public double? VoltageB { get; set; }
            public double? VoltageC { get; set; }
            public double? AmperageA { get; set; }
            public double? AmperageB { get; set; }
            public double? AmperageC { get; set; }
            public FractionalNumber ActivePower { get; set; }
            public FractionalNumber ReactivePower { get; set; }
            public FractionalNumber Power { get; set; }
            public FractionalNumber PowerCoefficent { get; set; }

            public List<string> ToListOfString()
            {
                return new List<object> { TimeStamp, AmperageA, AmperageB, AmperageC, VoltageA, VoltageB, VoltageC, ActivePower, ReactivePower, Power, PowerCoefficent }
                    .Select(value => value?.ToString() ?? "-").ToList();
            }
        }

        public virtual Response<TelemetryItem[]> ReadTelemetryProfile(CancellationToken token)
        {
            var result = new Response<TelemetryItem[]>();
            try
            {
                var profile = (GXDLMSProfileGeneric)Client.Objects.FindByLN(ObjectType.ProfileGeneric, "1.0.94.7.5.255");
                var columns = Client.ReadCollumns(profile, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;
                var rows = Client.ReadProfile(profile, token) as object[][];
                var scalerProfile = (GXDLMSProfileGeneric)Client.Objects.FindByLN(ObjectType.ProfileGeneric, "1.0.94.7.12.255");
                var scalerColumns = Client.ReadCollumns(scalerProfile, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;
                var scalers = (Client.ReadProfileByCountWithReconnect(1, scalerProfile, 1, token) as object[][]).First();

                result.Value = rows.Select(row => new TelemetryItem
                {
                    TimeStamp = GetValueForProfile<GXDateTime>(columns, row, _clockDateObis),
                    VoltageA = GetFractionalValueForProfile<uint>(columns, row, scalerColumns, scalers, "1.0.32.7.0.255", 0, 3)?.DoubleValue,
                    VoltageB = GetFractionalValueForProfile<uint>(columns, row, scalerColumns, scalers, "1.0.52.7.0.255", 0, 3)?.DoubleValue,
                    VoltageC = GetFractionalValueForProfile<uint>(columns, row, scalerColumns, scalers, "1.0.72.7.0.255", 0, 3)?.DoubleValue,
                    AmperageA = GetFractionalValueForProfile<uint>(columns, row, scalerColumns, scalers, "1.0.31.7.0.255", 0, 3)?.DoubleValue,
                    AmperageB = GetFractionalValueForProfile<uint>(columns, row, scalerColumns, scalers, "1.0.51.7.0.255", 0, 3)?.DoubleValue,
                    AmperageC = GetFractionalValueForProfile<uint>(columns, row, scalerColumns, scalers, "1.0.71.7.0.255", 0, 3)?.DoubleValue,
                    ActivePower = GetFractionalValueForProfile<int>(columns, row, scalerColumns, scalers, "1.0.1.7.0.255", -3, 6),
                    ReactivePower = GetFractionalValueForProfile<int>(columns, row, scalerColumns, scalers, "1.0.3.7.0.255", -3, 6),
                    Power = GetFractionalValueForProfile<uint>(columns, row, scalerColumns, scalers, "1.0.9.7.0.255", -3, 6),
                    PowerCoefficent = GetFractionalValueForProfile<int>(columns, row, scalerColumns, scalers, "1.0.13.7.0.255", 0, 6)
                }).ToArray();
            }
            catch (Exception ex)
            {
                result.AddError(ex.Message);
            }
            return result;
        }

        protected T GetValueForProfile<T>(List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> profileCaptureObjects, object[] profileValues, string obisCode)
        {
            T result = default(T);
            try
            {
                result = (T)profileValues[profileCaptureObjects.FindIndex(m => m.Key.LogicalName.Equals(obisCode))];
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }

        protected object GetValueForProfile(List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> profileCaptureObjects, object[] profileValues, string obisCode)
        {
            return GetValueForProfile<object>(profileCaptureObjects, profileValues, obisCode);
        }

        protected FractionalNumber GetFractionalValueForProfile<T>(List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> profileCaptureObjects, object[] profileValues,
            List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> scaleCollumns, object[] scaleArray, string obisCode, int additionalMult = -3, int accuracy = 6)
        {
            FractionalNumber result = null;
            try
            {
                T profileValue = (T)profileValues[profileCaptureObjects.FindIndex(m => m.Key.LogicalName.Equals(obisCode))];
                var scale = (sbyte)((object[])scaleArray[scaleCollumns.FindIndex(col => col.Key.LogicalName.Equals(obisCode))])[0];
                result = new FractionalNumber(Convert.ToInt64(profileValue), scale + additionalMult, accuracy);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }

        #endregion

        #region Journals

        public virtual ProfileReadResponse ReadEventsProfiles(EventProfileType[] profiles, CancellationToken token)
        {
            return ReadEventsProfiles(profiles, EventProfileRequirements.GetRequirementsForGarlaniaSinglePhase, BaseJournalProfile.ConvertProfilesForGarlania, token);
        }

        protected ProfileReadResponse ReadEventsProfiles(EventProfileType[] profiles, Func<EventProfileType[], IEnumerable<EventProfileRequirements>> getRequirements,
            Func<RawEventProfile[], BaseJournalProfile[]> convert, CancellationToken token)
        {
            var response = new ProfileReadResponse(false)
            {
                MeterInfo = new ProfileMeterInfo { MeterTypeInt = MeterType, Version = MeterVersion, MeterType = ConvertMeterType(MeterType) }
            };
            if (profiles == null || profiles.Length == 0)
                return response;

            var rawProfiles = new List<RawEventProfile>();
            foreach (var requirement in getRequirements(profiles))
            {
                var profile = ReadEventProfile(requirement, token);
                response.AddErrorOfComponent(profile);
                if (profile.IsOk)
                    rawProfiles.Add(profile.Value);
            }

            if (response.IsOk)
                response.Profiles = convert(rawProfiles.ToArray());
            return response;
        }

        public virtual BaseJournalProfile[] ParseProfileCsv(List<CsvProfile> data)
        {
            return BaseJournalProfile.ConvertProfilesFromGarlania(data);
        }

        public virtual Response ResetEventProfiles(EventProfileType[] profiles, CancellationToken token)
        {
            var result = new Response();
            foreach (var requirement in EventProfileRequirements.GetRequirementsForGarlaniaSinglePhase(profiles))
            {
                result.AddErrorOfComponent(ResetProfile(requirement.Obis, token));
                if (!result.IsOk)
                    break;
            }
            return result;
        }

        public virtual Response<RawEventProfile> ReadRawEventsProfileWithReconnect(int tryCount, EventProfileType profile, CancellationToken token, int batchSize)
        {
            var requirement = EventProfileRequirements.GetRequirementsForGarlaniaSinglePhase(new[] { profile }).First();
            return ReadEventProfileWithReconnect(tryCount, requirement, token, batchSize);
        }

        protected virtual Response<RawEventProfile> ReadEventProfile(EventProfileRequirements requirement, CancellationToken token)
        {
            return ReadEventRows(requirement, token, profile => Client.GetUpdatedValue(new MeterObject(profile, 2), token));
        }

        /// <summary>
        /// Последние batchSize записей журнала (ClientDLMS переподключается до tryCount раз)
        /// </summary>
        protected Response<RawEventProfile> ReadEventProfileWithReconnect(int tryCount, EventProfileRequirements requirement, CancellationToken token, int batchSize)
        {
            return ReadEventRows(requirement, token, profile => Client.ReadProfileByCountWithReconnect(tryCount, profile, batchSize, token));
        }

        private Response<RawEventProfile> ReadEventRows(EventProfileRequirements requirement, CancellationToken token, Func<GXDLMSProfileGeneric, object> readRows)
        {
            var response = new Response<RawEventProfile>();
            var profile = Client.ParsedObjects.FindByLN(ObjectType.ProfileGeneric, requirement.Obis) as GXDLMSProfileGeneric;
            if (profile == null)
            {
                response.AddError("Профиль " + requirement.Obis + " не найден");
                return response;
            }
            response.Value = new RawEventProfile(requirement);

            var columns = Client.ReadCollumns(profile, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;
            foreach (var row in readRows(profile) as object[][])
            {
                var unit = new RawEventProfileUnit
                {
                    DateTime = GetValueForProfile<GXDateTime>(columns, row, "0.0.1.0.0.255"),
                    WorkTime = GetValueForProfile<uint>(columns, row, "0.0.96.8.0.255"),
                    Value = GetValueForProfile<byte>(columns, row, requirement.EventCodeObis),
                    AdditionalAtributes = new Dictionary<string, object>()
                };
                foreach (var key in requirement.AdditionalAtributes ?? Enumerable.Empty<string>())
                    unit.AdditionalAtributes.Add(key, GetValueForProfile(columns, row, key));
                response.Value.Units.Add(unit);
            }
            response.Value.Units = response.Value.Units.OrderBy(unit => unit.DateTime).ToList();
            return response;
        }

        #endregion

        #region Thresholds

        public virtual Response<Theresholds> ReadTheresholds(CancellationToken token)
        {
            var result = new Response<Theresholds> { Value = new Theresholds() };
            double Read(string obis)
            {
                var value = Client.ReadRegister<double>(obis, token);
                result.AddErrorOfComponent(value);
                return value.Value;
            }

            result.Value.TgThreshold = Read("1.0.131.35.0.255");
            result.Value.MaxAmperageThreshold = Read("1.0.11.35.0.255");
            result.Value.MatchedVoltage = Read("1.0.0.6.4.255");
            result.Value.LowVoltageThreshold = Read("1.0.12.31.0.255");
            result.Value.HighVoltageThreshold = Read("1.0.12.35.0.255");
            result.Value.AbortVoltageThreshold = Read("1.0.12.39.0.255");
            return result;
        }

        public virtual Response WriteTheresholds(Theresholds theresholds, CancellationToken token)
        {
            var result = new Response();
            result.AddErrorOfComponent(Client.WriteRegisterInt("1.0.131.35.0.255", theresholds.TgThreshold, token));
            result.AddErrorOfComponent(Client.WriteRegisterInt("1.0.11.35.0.255", theresholds.MaxAmperageThreshold, token));
            result.AddErrorOfComponent(Client.WriteRegisterUInt("1.0.0.6.4.255", theresholds.MatchedVoltage, token));
            result.AddErrorOfComponent(Client.WriteRegisterUInt("1.0.12.31.0.255", theresholds.LowVoltageThreshold, token));
            result.AddErrorOfComponent(Client.WriteRegisterUInt("1.0.12.35.0.255", theresholds.HighVoltageThreshold, token));
            result.AddErrorOfComponent(Client.WriteRegisterUInt("1.0.12.39.0.255", theresholds.AbortVoltageThreshold, token));
            return result;
        }

        #endregion

        #region Load control

        public Response DisconnectLoad(CancellationToken token)
        {
            return ExecuteMethod(Client.Objects.FindByLN(ObjectType.DisconnectControl, _disconnectControlObis), 1, (sbyte)0, DataType.Int8, token);
        }

        public Response ConnectLoad(CancellationToken token)
        {
            return ExecuteMethod(Client.Objects.FindByLN(ObjectType.DisconnectControl, _disconnectControlObis), 2, (sbyte)0, DataType.Int8, token);
        }

        public Response<LoadControlModel> GetControlModel(CancellationToken token)
        {
            var control = (GXDLMSDisconnectControl)Client.Objects.FindByLN(ObjectType.DisconnectControl, _disconnectControlObis);
            return new Response<LoadControlModel>(Client.ReadDlmsObject(control, new[] { 2, 3, 4 }, token))
            {
                Value = new LoadControlModel { OutputState = control.OutputState, State = control.ControlState, Mode = control.ControlMode }
            };
        }

        public Response WriteControlMode(ControlMode mode, CancellationToken token)
        {
            var control = (GXDLMSDisconnectControl)Client.Objects.FindByLN(ObjectType.DisconnectControl, _disconnectControlObis);
            control.ControlMode = mode;
            return Client.WriteObject(control, 4, token);
        }

        public Response<int> GetAutomaticSwitchOnCount(CancellationToken token)
        {
            return Client.ReadData<int>(_automaticSwitchOnObis, token);
        }

        public Response WriteAutomaticSwitchOnCount(int count, CancellationToken token)
        {
            return Client.WriteData(_automaticSwitchOnObis, count, token);
        }

        public byte GetElectronicPlombCurrentState(CancellationToken token)
        {
            var result = Client.ReadData<byte>(_plombObis, token);
            if (!result.IsOk)
                throw new Exception(result.GetErrorsDescription());
            return result.Value;
        }

        public bool ChangeElectronicPlombCurrentState(bool state, CancellationToken token)
        {
            return Client.WriteData(_plombObis, (byte)(state ? 1 : 0), token).IsOk;
        }

        public virtual Response<List<DlmsLimiter>> GetAllLimiters(CancellationToken token)
        {
            var result = new Response<List<DlmsLimiter>> { Value = new List<DlmsLimiter>() };
            foreach (var limiter in DlmsLimiter.GetAllNewStemLimiters())
            {
                var dlmsLimiter = GetLimitter(limiter, token);
                if (dlmsLimiter == null)
                    continue;
                result.AddErrorOfComponent(dlmsLimiter);
                result.Value.Add(dlmsLimiter.Value);
            }
            return result;
        }

        /// <summary>
        /// Прочитать ограничитель; null, если в счётчике его нет
        /// </summary>
        public virtual Response<DlmsLimiter> GetLimitter(DlmsLimiter dlmslimiter, CancellationToken token)
        {
            if (!Client.IsObjectWithObisExsists(dlmslimiter.Obis))
                return null;

            var result = new Response<DlmsLimiter>();
            try
            {
                var limiter = (GXDLMSLimiter)Client.Objects.FindByLN(ObjectType.Limiter, dlmslimiter.Obis);
                if (Client.GetUpdatedValue(new MeterObject(limiter, 2), token) is GXDLMSRegister monitored)
                {
                    Client.GetUpdatedValue(new MeterObject(monitored, 3), token);
                    dlmslimiter.Scaler = monitored.Scaler;
                }

                dlmslimiter.TheresholdValue = Convert.ToInt64(Client.GetUpdatedValue(new MeterObject(limiter, 3), token));
                dlmslimiter.MinimumDurationOfExcess = (uint)Client.GetUpdatedValue(new MeterObject(limiter, 6), token);
                dlmslimiter.MinimumDurationOfReturn = (uint)Client.GetUpdatedValue(new MeterObject(limiter, 7), token);
                dlmslimiter.MinimumDurationOfReturnAvailable = true;
                dlmslimiter.IsActive = dlmslimiter.MinimumDurationOfExcess != uint.MaxValue;
                result.Value = dlmslimiter;
            }
            catch (Exception ex)
            {
                result.AddError(ex.Message);
            }
            return result;
        }

        public virtual void WriteLimiters(List<DlmsLimiter> limiters, CancellationToken token)
        {
            foreach (var limit in limiters)
            {
                var limiter = (GXDLMSLimiter)Client.Objects.FindByLN(ObjectType.Limiter, limit.Obis);
                if (limit.IsActive && limit.CanUserChangeValue)
                {
                    var type = GXCommon.GetValueType(limiter.ThresholdActive);
                    limiter.ThresholdActive = Convert.ChangeType(limit.TheresholdValue, limiter.ThresholdActive.GetType());
                    limiter.SetDataType(3, type);
                    Client.WriteObject(limiter, 3, token);
                }
                limiter.MinOverThresholdDuration = limit.IsActive ? limit.MinimumDurationOfExcess : uint.MaxValue;
                Client.WriteObject(limiter, 6, token);
                if (limit.IsActive && limit.MinimumDurationOfReturnAvailable)
                {
                    limiter.MinUnderThresholdDuration = limit.MinimumDurationOfReturn;
                    Client.WriteObject(limiter, 7, token);
                }
            }
        }

        public Response<TamperMode> GetTamperMode(CancellationToken token)
        {
            var result = Client.ReadData<uint>(_tamperModeObis, token);
            return new Response<TamperMode>(result) { Value = (TamperMode)result.Value };
        }

        public Response WriteTamperMode(TamperMode mode, CancellationToken token)
        {
            return Client.WriteData(_tamperModeObis, (uint)mode, token);
        }

        #endregion

        #region Clock

        public Response SetClockHard(DateTime time, CancellationToken token)
        {
            return Client.WriteData(_clockDateObis, new GXDateTime(time), token);
        }

        public Response SetClockSoft(int seconds, CancellationToken token)
        {
            return ExecuteMethod(Client.Objects.FindByLN(ObjectType.Clock, _clockDateObis), 6, (short)seconds, DataType.Int16, token);
        }

        public Response<bool> ReadClockSeason(CancellationToken token)
        {
            var clock = (GXDLMSClock)Client.Objects.FindByLN(ObjectType.Clock, _clockDateObis);
            return new Response<bool>(Client.ReadDlmsObject(clock, 8, token)) { Value = clock.Enabled };
        }

        public Response SetClockSeason(bool enabled, CancellationToken token)
        {
            var clock = (GXDLMSClock)Client.Objects.FindByLN(ObjectType.Clock, _clockDateObis);
            clock.Enabled = enabled;
            return Client.WriteObject(clock, 8, token);
        }

        public Response<int> ReadTimeZone(CancellationToken token)
        {
            var clock = (GXDLMSClock)Client.Objects.FindByLN(ObjectType.Clock, _clockDateObis);
            return new Response<int>(Client.ReadDlmsObject(clock, 3, token)) { Value = clock.TimeZone };
        }

        public Response WriteTimeZone(int timeZone, CancellationToken token)
        {
            var clock = (GXDLMSClock)Client.Objects.FindByLN(ObjectType.Clock, _clockDateObis);
            clock.TimeZone = timeZone;
            return Client.WriteObject(clock, 3, token);
        }

        #endregion

        #region Tariff schedule and day zones

        public Response WriteTariffSchedule(DLMSSchedule schedule, CancellationToken token, string calendarObis, string specialDaysObis)
        {
            var result = new Response();
            var calendar = (GXDLMSActivityCalendar)Client.Objects.FindByLN(ObjectType.ActivityCalendar, calendarObis);
            calendar.SeasonProfilePassive = schedule.SeasonProfiles.ToArray();
            calendar.WeekProfileTablePassive = schedule.WeekProfiles.ToArray();
            calendar.DayProfileTablePassive = schedule.DayProfiles.ToArray();
            result.AddErrorOfComponent(Client.WriteObject(calendar, 7, token));
            result.AddErrorOfComponent(Client.WriteObject(calendar, 8, token));
            result.AddErrorOfComponent(Client.WriteObject(calendar, 9, token));

            if (schedule.SpecialDays != null)
            {
                var specialDays = (GXDLMSSpecialDaysTable)Client.Objects.FindByLN(ObjectType.SpecialDaysTable, specialDaysObis);
                specialDays.Entries = schedule.SpecialDays.ToArray();
                result.AddErrorOfComponent(Client.WriteObject(specialDays, 2, token));
            }

            if (schedule.ActivateNow)
            {
                result.AddErrorOfComponent(ExecuteMethod(calendar, 1, (sbyte)0, DataType.Int8, token));
            }
            else
            {
                calendar.Time = new GXDateTime(schedule.ActivationDate);
                result.AddErrorOfComponent(Client.WriteObject(calendar, 10, token));
            }
            return result;
        }

        public Response<DayZonesConfiguration> GetDayZonesConfiguration(CancellationToken token)
        {
            var low = Client.ReadRegister<double>("1.0.131.35.1.255", token);
            var high = Client.ReadRegister<double>("1.0.131.35.2.255", token);
            var calendar = (GXDLMSActivityCalendar)Client.Objects.FindByLN(ObjectType.ActivityCalendar, "0.0.13.0.1.255");
            var specialDays = (GXDLMSSpecialDaysTable)Client.Objects.FindByLN(ObjectType.SpecialDaysTable, "0.0.11.0.1.255");
            var result = new Response<DayZonesConfiguration>(low);
            result.AddErrorOfComponent(high);
            result.Value = new DayZonesConfiguration
            {
                LowPowerZoneThereshold = low.Value,
                HighPowerZoneThereshold = high.Value,
                Schedule = new DLMSSchedule
                {
                    ActivationDate = (GXDateTime)Client.GetUpdatedValue(new MeterObject(calendar, 10), token),
                    SeasonProfiles = ((GXDLMSSeasonProfile[])Client.GetUpdatedValue(new MeterObject(calendar, 3), token))?.ToList(),
                    WeekProfiles = ((GXDLMSWeekProfile[])Client.GetUpdatedValue(new MeterObject(calendar, 4), token))?.ToList(),
                    DayProfiles = ((GXDLMSDayProfile[])Client.GetUpdatedValue(new MeterObject(calendar, 5), token))?.ToList(),
                    SpecialDays = ((GXDLMSSpecialDay[])Client.GetUpdatedValue(new MeterObject(specialDays, 2), token))?.ToList()
                }
            };
            return result;
        }

        public Response WriteDayZonesConfiguration(DayZonesConfiguration configuration, CancellationToken token)
        {
            var result = new Response();
            result.AddErrorOfComponent(Client.WriteRegisterUInt("1.0.131.35.1.255", configuration.LowPowerZoneThereshold, token));
            result.AddErrorOfComponent(Client.WriteRegisterUInt("1.0.131.35.2.255", configuration.HighPowerZoneThereshold, token));
            result.AddErrorOfComponent(WriteTariffSchedule(configuration.Schedule, token, "0.0.13.0.1.255", "0.0.11.0.1.255"));
            return result;
        }

        #endregion

        #region Display

        public Response<LcdSettings> ReadLCDSettings(CancellationToken token)
        {
            var result = Client.ReadData<byte>(_lcdSettingsObis, token);
            return new Response<LcdSettings>(result) { Value = (LcdSettings)result.Value };
        }

        public Response WriteLCDSettings(LcdSettings settings, CancellationToken token)
        {
            return Client.WriteData(_lcdSettingsObis, (byte)settings, token);
        }

        /// <summary>
        /// Таблица индикации: пары байт (цикл, режим)
        /// </summary>
        public Response<IndicationDataModel> ReadIndication(CancellationToken token)
        {
            var switchTime = Client.ReadData<uint>(_indicationSwitchTimeObis, token);
            var list = Client.ReadData<byte[]>(_indicationListObis, token);
            var result = new Response<IndicationDataModel>(switchTime);
            result.AddErrorOfComponent(list);
            if (result.IsOk)
                result.Value = new IndicationDataModel
                {
                    SwitchTime = switchTime.Value,
                    Models = Enumerable.Range(0, list.Value.Length / 2).Select(i => new IndicationModeDataModel { Cycle = list.Value[2 * i], Mode = list.Value[2 * i + 1] }).ToList()
                };
            return result;
        }

        public Response SetIndication(IndicationDataModel model, CancellationToken token)
        {
            var result = Client.WriteData(_indicationSwitchTimeObis, model.SwitchTime, token);
            result.AddErrorOfComponent(Client.WriteData(_indicationListObis, model.Models.SelectMany(mode => new[] { (byte)mode.Cycle, mode.Mode }).ToArray(), token));
            return result;
        }

        /// <summary>
        /// Списки индикации СПОДЭС 3: объекты захвата профилей 0.0.21.0.1.255 (автопрокрутка) и 0.0.21.0.2.255 (по кнопке)
        /// </summary>
        public Response<Spodes3IndicationDataModel> ReadSpodes3Indication(CancellationToken token)
        {
            var result = new Response<Spodes3IndicationDataModel> { Value = new Spodes3IndicationDataModel { Models = new List<Spodes3IndicationModeDataModel>() } };
            foreach (var obis in _spodes3IndicationObis)
            {
                var list = (GXDLMSProfileGeneric)Client.Objects.FindByLN(ObjectType.ProfileGeneric, obis);
                var columns = (List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>)Client.ReadCollumns(list, token);
                result.Value.Models.AddRange(columns.Select(column => new Spodes3IndicationModeDataModel { CycleObis = obis, Mode = column.Key.LogicalName }));
            }
            return result;
        }

        public Response SetSpodes3Indication(Spodes3IndicationDataModel model, CancellationToken token)
        {
            var result = new Response();
            foreach (var obis in _spodes3IndicationObis)
            {
                var list = (GXDLMSProfileGeneric)Client.Objects.FindByLN(ObjectType.ProfileGeneric, obis);
                list.CaptureObjects = model.Models.Where(mode => mode.CycleObis == obis)
                    .Select(mode => new GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>(Client.Objects.FindByLN(ObjectType.None, mode.Mode), new GXDLMSCaptureObject(2, 0))).ToList();
                result.AddErrorOfComponent(Client.WriteObject(list, 3, token));
            }
            return result;
        }

        #endregion

        #region Push

        public Response<PushSetupSettings> GetPushSetupSettings(CancellationToken token)
        {
            var push = (GXDLMSPushSetup)Client.Objects.FindByLN(ObjectType.PushSetup, _pushSetupObis);
            return new Response<PushSetupSettings>(Client.ReadDlmsObject(push, new[] { 3, 6, 7 }, token))
            {
                Value = new PushSetupSettings
                {
                    ServiceType = push.Service,
                    DestionationAddress = push.Destination,
                    MessageType = push.Message,
                    NumberOfRetries = push.NumberOfRetries,
                    RepetitionDelay = push.RepetitionDelay
                }
            };
        }

        public Response<PushState> GetPushSetupState(CancellationToken token)
        {
            var result = Client.ReadData<byte>(_pushStateObis, token);
            return new Response<PushState>(result) { Value = (PushState)result.Value };
        }

        public Response WritePushSetupSettings(PushSetupSettings settings, CancellationToken token)
        {
            var push = (GXDLMSPushSetup)Client.Objects.FindByLN(ObjectType.PushSetup, _pushSetupObis);
            push.Service = settings.ServiceType;
            push.Destination = settings.DestionationAddress;
            push.Message = settings.MessageType;
            push.NumberOfRetries = settings.NumberOfRetries;
            push.RepetitionDelay = settings.RepetitionDelay;
            return WriteAttributes(push, token, 3, 6, 7);
        }

        public Response<PushEventBitMap> GetPushState(CancellationToken token)
        {
            var result = Client.ReadData<uint>(_alarmRegisterObis, token);
            return new Response<PushEventBitMap>(result) { Value = (PushEventBitMap)result.Value };
        }

        public Response ResetPushState(CancellationToken token)
        {
            return Client.WriteData(_alarmRegisterObis, 0u, token);
        }

        public Response<PushEventBitMap> GetPushFilter(CancellationToken token)
        {
            var result = Client.ReadData<uint>(_alarmFilterObis, token);
            return new Response<PushEventBitMap>(result) { Value = (PushEventBitMap)result.Value };
        }

        public Response WritePushFilter(PushEventBitMap filter, CancellationToken token)
        {
            return Client.WriteData(_alarmFilterObis, (uint)filter, token);
        }

        public Response<PushSetupSpodes3Settings> GetSpodes3PushSetupSettings(CancellationToken token)
        {
            var push = (GXDLMSPushSetup)Client.Objects.FindByLN(ObjectType.PushSetup, _pushSetupObis);
            return new Response<PushSetupSpodes3Settings>(Client.ReadDlmsObject(push, new[] { 3, 4, 5, 6, 7, 8, 9, 11 }, token))
            {
                Value = new PushSetupSpodes3Settings
                {
                    ServiceType = push.Service,
                    DestionationAddress = push.Destination,
                    MessageType = push.Message,
                    CommunicationWindow = push.CommunicationWindow,
                    RandomisationStartInterval = push.RandomisationStartInterval,
                    NumberOfRetries = push.NumberOfRetries,
                    RepetitionDelay = push.RepetitionDelaySpodes,
                    Port = push.Port,
                    ClientSap = push.ClientSap,
                    PushWorkMethod = push.PushWorkMethod
                }
            };
        }

        public Response WriteSpodes3PushSetupSettings(PushSetupSpodes3Settings settings, CancellationToken token)
        {
            var push = (GXDLMSPushSetup)Client.Objects.FindByLN(ObjectType.PushSetup, _pushSetupObis);
            push.Service = settings.ServiceType;
            push.Destination = settings.DestionationAddress;
            push.Message = settings.MessageType;
            push.RandomisationStartInterval = settings.RandomisationStartInterval;
            push.NumberOfRetries = settings.NumberOfRetries;
            push.RepetitionDelaySpodes = settings.RepetitionDelay;
            push.Port = settings.Port;
            push.ClientSap = settings.ClientSap;
            push.PushWorkMethod = settings.PushWorkMethod;
            return WriteAttributes(push, token, 3, 5, 6, 7, 8, 9, 11);
        }

        public Response ForcePush(CancellationToken token)
        {
            return ExecuteMethod(Client.Objects.FindByLN(ObjectType.PushSetup, _pushSetupObis), 1, (sbyte)0, DataType.Int8, token);
        }

        #endregion

        #region Interfaces

        public virtual Response<GsmInfo> GetGsmInfo(CancellationToken token)
        {
            var result = new Response<GsmInfo> { Value = new GsmInfo() };

            var gprs = (GXDLMSGprsSetup)Client.Objects.FindByLN(ObjectType.GprsSetup, "0.0.25.4.0.255");
            result.AddErrorOfComponent(Client.ReadDlmsObject(gprs, 2, token));
            result.Value.ParseApn(gprs.APN);

            var parameters = Client.ReadData<string>("0.0.96.12.5.255", token);
            result.AddErrorOfComponent(parameters);
            result.Value.ParseCommunicationParameters(parameters.Value);

            var diagnostic = (GXDLMSGSMDiagnostic)Client.Objects.FindByLN(ObjectType.GsmDiagnostic, "0.0.25.6.0.255");
            result.AddErrorOfComponent(Client.ReadDlmsObject(diagnostic, new[] { 2, 3, 4, 6 }, token));
            result.Value.Operator = diagnostic.Operator;
            result.Value.CircuitSwitchStatus = diagnostic.CircuitSwitchStatus;
            result.Value.Status = diagnostic.Status;
            result.Value.SignalLevel = CellUtils.SignalDescription(diagnostic.CellInfo);

            var ip = (GXDLMSIp4Setup)Client.Objects.FindByLN(ObjectType.Ip4Setup, "0.2.25.1.0.255");
            result.AddErrorOfComponent(Client.ReadDlmsObject(ip, 3, token));
            result.Value.ClientIP = ip.IPAddress;

            var tcp = (GXDLMSTcpUdpSetup)Client.Objects.FindByLN(ObjectType.TcpUdpSetup, GetGsmTcpObis(result.Value.Mode));
            result.AddErrorOfComponent(Client.ReadDlmsObject(tcp, new[] { 2, 6 }, token));
            result.Value.Port = tcp.Port;
            result.Value.InactivityTimeout = tcp.InactivityTimeout;

            var hdlc = (GXDLMSHdlcSetup)Client.Objects.FindByLN(ObjectType.IecHdlcSetup, "0.6.22.0.0.255");
            result.AddErrorOfComponent(Client.ReadDlmsObject(hdlc, new[] { 7, 8 }, token));
            result.Value.InterCharachterTimeout = hdlc.InterCharachterTimeout;
            result.Value.InterFrameTimeout = hdlc.InactivityTimeout;
            return result;
        }

        public Response WriteGSMConfiguration(GsmConfiguration configuration, CancellationToken token)
        {
            var result = new Response();
            var gprs = (GXDLMSGprsSetup)Client.Objects.FindByLN(ObjectType.GprsSetup, "0.0.25.4.0.255");
            gprs.APN = $"{configuration.APN}/{configuration.ApnUser}/{configuration.ApnPassword}";
            result.AddErrorOfComponent(Client.WriteObject(gprs, 2, token));
            result.AddErrorOfComponent(Client.WriteData("0.0.96.12.5.255", $"{(int)configuration.Mode}/{configuration.SmsCenter}", token));

            var ip = (GXDLMSIp4Setup)Client.Objects.FindByLN(ObjectType.Ip4Setup, "0.2.25.1.0.255");
            ip.IPAddress = configuration.ClientIP;
            result.AddErrorOfComponent(Client.WriteObject(ip, 3, token));

            var tcp = (GXDLMSTcpUdpSetup)Client.Objects.FindByLN(ObjectType.TcpUdpSetup, GetGsmTcpObis(configuration.Mode));
            tcp.Port = configuration.Port;
            result.AddErrorOfComponent(Client.WriteObject(tcp, 2, token));

            result.AddErrorOfComponent(WriteHdlcSetup("0.6.22.0.0.255", configuration.InterCharachterTimeout, configuration.InterFrameTimeout, token));
            return result;
        }

        private static string GetGsmTcpObis(ModemMode mode)
        {
            return mode == ModemMode.TcpIp ? "0.4.25.0.0.255" : "0.3.25.0.0.255";
        }

        public Response ResetGSM(CancellationToken token)
        {
            return Client.WriteData("0.128.6.0.2.255", (byte)1, token);
        }

        public Response<EthernetConfigurationNew> ReadEthernetConfiguration(CancellationToken token)
        {
            var result = new Response<EthernetConfigurationNew>();
            var mac = (GXDLMSMacAddressSetup)Client.Objects.FindByLN(ObjectType.MacAddressSetup, "0.1.25.2.0.255");
            result.AddErrorOfComponent(Client.ReadDlmsObject(mac, 2, token));
            var tcp = (GXDLMSTcpUdpSetup)Client.Objects.FindByLN(ObjectType.TcpUdpSetup, "0.1.25.0.0.255");
            result.AddErrorOfComponent(Client.ReadDlmsObject(tcp, new[] { 2, 6 }, token));
            var ip = (GXDLMSIp4Setup)Client.Objects.FindByLN(ObjectType.Ip4Setup, "0.1.25.1.0.255");
            result.AddErrorOfComponent(Client.ReadDlmsObject(ip, new[] { 3, 7, 8 }, token));
            var hdlc = (GXDLMSHdlcSetup)Client.Objects.FindByLN(ObjectType.IecHdlcSetup, "0.4.22.0.0.255");
            result.AddErrorOfComponent(Client.ReadDlmsObject(hdlc, new[] { 7, 8 }, token));
            var mode = Client.ReadData<byte>("0.128.6.0.1.255", token);
            result.AddErrorOfComponent(mode);

            result.Value = new EthernetConfigurationNew
            {
                Mac = mac.MacAddress,
                Mode = (EthernetMode)mode.Value,
                IsSecondSocketSupported = IsSecondSocketSupported,
                CommonEthernetTcpUdpSetup = new CommonEthernetTcpUdpSetup { PortOfIncomingConnections = tcp.Port, TcpInactivityTimeoutServerMode = tcp.InactivityTimeout },
                CommonEthernetIp4Setup = new CommonEthernetIp4Setup { IpAdress = ip.IPAddress, SubnetMask = ip.SubnetMask, IpGatewayAdress = ip.GatewayIPAddress },
                HdlcSetup = new EthernetHdlcSetup { InterCharachterTimeout = hdlc.InterCharachterTimeout, InterFrameTimeout = hdlc.InactivityTimeout },
                FirstSocket = ReadEthernetSocketSetup("0.2.25.0.0.255", "0.4.25.1.0.255", result, token)
            };
            if (IsSecondSocketSupported)
                result.Value.SecondSocket = ReadEthernetSocketSetup("0.5.25.0.0.255", "0.5.25.1.0.255", result, token);
            return result;
        }

        private EthernetSocketSetup ReadEthernetSocketSetup(string tcpObis, string ipObis, Response<EthernetConfigurationNew> result, CancellationToken token)
        {
            var tcp = (GXDLMSTcpUdpSetup)Client.Objects.FindByLN(ObjectType.TcpUdpSetup, tcpObis);
            var ip = (GXDLMSIp4Setup)Client.Objects.FindByLN(ObjectType.Ip4Setup, ipObis);
            result.AddErrorOfComponent(Client.ReadDlmsObject(tcp, new[] { 2, 6 }, token));
            result.AddErrorOfComponent(Client.ReadDlmsObject(ip, 3, token));
            return new EthernetSocketSetup
            {
                SocketIpSetup = new SocketIpSetup { IpAdressOfRemoteServer = ip.IPAddress },
                SocketTcpUdpSetup = new SocketTcpUdpSetup { PortOfRemoteServer = tcp.Port, TcpInactivityTimeoutOfRemote = tcp.InactivityTimeout }
            };
        }

        public virtual Response WriteEthernetConfiguration(EthernetConfigurationNew configuration, CancellationToken token)
        {
            var result = new Response();
            result.AddErrorOfComponent(WriteMac("0.1.25.2.0.255", configuration.Mac, token));
            result.AddErrorOfComponent(WriteTcpUdpSetup("0.1.25.0.0.255", configuration.CommonEthernetTcpUdpSetup, token));
            result.AddErrorOfComponent(WriteIpSetup("0.1.25.1.0.255", configuration.CommonEthernetIp4Setup, token));
            result.AddErrorOfComponent(WriteEthernetSocketSetup("0.2.25.0.0.255", "0.4.25.1.0.255", configuration.FirstSocket, token));
            if (IsSecondSocketSupported)
                result.AddErrorOfComponent(WriteEthernetSocketSetup("0.5.25.0.0.255", "0.5.25.1.0.255", configuration.SecondSocket, token));
            result.AddErrorOfComponent(WriteEthernetMode((byte)configuration.Mode, token));
            result.AddErrorOfComponent(WriteHdlcSetup("0.4.22.0.0.255", configuration.HdlcSetup.InterCharachterTimeout, configuration.HdlcSetup.InterFrameTimeout, token));
            return result;
        }

        public virtual Response WriteEthernetMode(byte mode, CancellationToken token)
        {
            return Client.WriteData("0.128.6.0.1.255", mode, token);
        }

        protected Response WriteMac(string obis, string mac, CancellationToken token)
        {
            var setup = (GXDLMSMacAddressSetup)Client.Objects.FindByLN(ObjectType.MacAddressSetup, obis);
            setup.MacAddress = mac;
            return Client.WriteObject(setup, 2, token);
        }

        protected Response WriteTcpUdpSetup(string obis, CommonEthernetTcpUdpSetup setup, CancellationToken token)
        {
            var tcp = (GXDLMSTcpUdpSetup)Client.Objects.FindByLN(ObjectType.TcpUdpSetup, obis);
            tcp.Port = setup.PortOfIncomingConnections;
            tcp.InactivityTimeout = setup.TcpInactivityTimeoutServerMode;
            return WriteAttributes(tcp, token, 2, 6);
        }

        protected Response WriteIpSetup(string obis, CommonEthernetIp4Setup setup, CancellationToken token)
        {
            var ip = (GXDLMSIp4Setup)Client.Objects.FindByLN(ObjectType.Ip4Setup, obis);
            ip.IPAddress = setup.IpAdress;
            ip.SubnetMask = setup.SubnetMask;
            ip.GatewayIPAddress = setup.IpGatewayAdress;
            return WriteAttributes(ip, token, 3, 7, 8);
        }

        protected Response WriteEthernetSocketSetup(string tcpObis, string ipObis, EthernetSocketSetup setup, CancellationToken token)
        {
            var tcp = (GXDLMSTcpUdpSetup)Client.Objects.FindByLN(ObjectType.TcpUdpSetup, tcpObis);
            tcp.Port = setup.SocketTcpUdpSetup.PortOfRemoteServer;
            tcp.InactivityTimeout = setup.SocketTcpUdpSetup.TcpInactivityTimeoutOfRemote;
            var result = WriteAttributes(tcp, token, 2, 6);

            var ip = (GXDLMSIp4Setup)Client.Objects.FindByLN(ObjectType.Ip4Setup, ipObis);
            ip.IPAddress = setup.SocketIpSetup.IpAdressOfRemoteServer;
            result.AddErrorOfComponent(Client.WriteObject(ip, 3, token));
            return result;
        }

        public Response WriteHdlcSetup(HdlcConfiguration[] configurations, CancellationToken token)
        {
            var result = new Response();
            foreach (var configuration in configurations)
            {
                var hdlc = (GXDLMSHdlcSetup)Client.Objects.FindByLN(ObjectType.IecHdlcSetup, configuration.Obis);
                hdlc.CommunicationSpeed = configuration.CommunicationSpeed;
                hdlc.InterCharachterTimeout = configuration.InterCharachterTimeout;
                hdlc.InactivityTimeout = configuration.InactivityTimeout;
                hdlc.DeviceAddress = configuration.DeviceAddress;
                result.AddErrorOfComponent(WriteAttributes(hdlc, token, 2, 7, 8, 9));
            }
            return result;
        }

        protected Response WriteHdlcSetup(string obis, int interCharachterTimeout, int interFrameTimeout, CancellationToken token)
        {
            var hdlc = (GXDLMSHdlcSetup)Client.Objects.FindByLN(ObjectType.IecHdlcSetup, obis);
            hdlc.InterCharachterTimeout = interCharachterTimeout;
            hdlc.InactivityTimeout = interFrameTimeout;
            return WriteAttributes(hdlc, token, 7, 8);
        }

        public Response<GXDLMSHdlcSetup> GetOptoSettings(CancellationToken token)
        {
            var hdlc = (GXDLMSHdlcSetup)Client.Objects.FindByLN(ObjectType.IecHdlcSetup, _optoObis);
            return new Response<GXDLMSHdlcSetup>(Client.ReadDlmsObject(hdlc, new[] { 7, 8 }, token)) { Value = hdlc };
        }

        public Response WriteHdlcSetupForOpto(int interFrameTimeout, int interCharachterTimeout, CancellationToken token)
        {
            return WriteHdlcSetup(_optoObis, interCharachterTimeout, interFrameTimeout, token);
        }

        public Response WriteGatewayConfiguration(GatewayType gateway, uint timeout, CancellationToken token)
        {
            var result = Client.WriteData("0.0.166.0.2.255", (byte)gateway, token);
            result.AddErrorOfComponent(Client.WriteData("0.0.166.0.3.255", timeout, token));
            return result;
        }

        public virtual IImpulseOutputs ReadImpulseOutputState(CancellationToken token)
        {
            return new GarlaniaImpulseOutput(Client.ReadData<byte>(_impulseOutputObis, token).Value);
        }

        public virtual IImpulseOutputs GetAllImpulseOutputs()
        {
            return new GarlaniaImpulseOutput((byte)GarlaniaImpulseOutput.GarlaniaImpulseMode.Telemetry);
        }

        public Response WriteImpulseMode(byte mode, CancellationToken token)
        {
            return Client.WriteData(_impulseOutputObis, mode, token);
        }

        /// <summary>
        /// Вызов метода объекта; ответ счётчика с ошибкой приходит как ReplyException
        /// </summary>
        private Response ExecuteMethod(GXDLMSObject target, int method, object data, DataType type, CancellationToken token)
        {
            Client.ExecuteMethod(target, method, token, data, type);
            return new Response();
        }

        private Response WriteAttributes(GXDLMSObject target, CancellationToken token, params int[] attributes)
        {
            var result = new Response();
            foreach (var attribute in attributes)
                result.AddErrorOfComponent(Client.WriteObject(target, attribute, token));
            return result;
        }

        #endregion

        #region Passwords and firmware

        public Response ChangeReaderPassword(string password, CancellationToken token)
        {
            var association = (GXDLMSAssociationLogicalName)Client.Objects.FindByLN(ObjectType.AssociationLogicalName, "0.0.40.0.2.255");
            association.Secret = Encoding.ASCII.GetBytes(password);
            return Client.WriteObject(association, 7, token);
        }

        public virtual Response ChangeConfiguratorPassword(string newPassword, string oldPassword, CancellationToken token)
        {
            var association = (GXDLMSAssociationLogicalName)Client.Objects.FindByLN(ObjectType.AssociationLogicalName, "0.0.40.0.3.255");
            var data = Gurux.DLMS.Secure.GXSecure.Secure(Client.Settings, Client.Settings.Cipher, 0u, Encoding.ASCII.GetBytes(newPassword), Encoding.ASCII.GetBytes(oldPassword));
            return Client.Execute(association, 2, token, data, DataType.OctetString);
        }

        /// <summary>
        /// Процент переданного образа ПО
        /// </summary>
        public event Action<double> ImageTransferProgressChanged;

        public Response WriteMiFirmware(byte[] firmware, CancellationToken token)
        {
            return WriteFirmware(_miFirmwareObis, firmware, false, token);
        }

        public Response WritePuFirmware(byte[] firmware, CancellationToken token)
        {
            return WriteFirmware(_puFirmwareObis, firmware, false, token);
        }

        public Response ResumeWriteFirmware(byte[] firmware, CancellationToken token)
        {
            return WriteFirmware(_puFirmwareObis, firmware, true, token);
        }

        public Response<ImageTransferStatus> CheckPuUpdateStatus(CancellationToken token)
        {
            return GetImageTransferStatus(_puFirmwareObis, token);
        }

        public Response<ImageTransferStatus> CheckMiUpdateStatus(CancellationToken token)
        {
            return GetImageTransferStatus(_miFirmwareObis, token);
        }

        private Response<ImageTransferStatus> GetImageTransferStatus(string obis, CancellationToken token)
        {
            var image = (GXDLMSImageTransfer)Client.Objects.FindByLN(ObjectType.ImageTransfer, obis);
            return new Response<ImageTransferStatus>(Client.ReadDlmsObject(image, 6, token)) { Value = image.ImageTransferStatus };
        }

        /// <summary>
        /// Передача образа ПО (класс 18): инициация, блоки, проверка и активация
        /// </summary>
        private Response WriteFirmware(string obis, byte[] firmware, bool resume, CancellationToken token)
        {
            var image = (GXDLMSImageTransfer)Client.Objects.FindByLN(ObjectType.ImageTransfer, obis);
            var result = Client.ReadDlmsObject(image, new[] { 2, 4 }, token);
            uint block = 0;
            if (resume)
                block = image.ImageFirstNotTransferredBlockNumber;
            else
                result.AddErrorOfComponent(ExecuteMethod(image, 1, new object[] { Encoding.ASCII.GetBytes(obis), (uint)firmware.Length }, DataType.Structure, token));

            for (; result.IsOk && block * image.ImageBlockSize < firmware.Length; block++)
            {
                var data = firmware.Skip((int)(block * image.ImageBlockSize)).Take((int)image.ImageBlockSize).ToArray();
                result.AddErrorOfComponent(ExecuteMethod(image, 2, new object[] { block, data }, DataType.Structure, token));
                ImageTransferProgressChanged?.Invoke(Math.Min(100.0, (block + 1) * image.ImageBlockSize * 100.0 / firmware.Length));
            }

            if (result.IsOk)
                result.AddErrorOfComponent(ExecuteMethod(image, 3, (sbyte)0, DataType.Int8, token));
            if (result.IsOk)
                result.AddErrorOfComponent(ExecuteMethod(image, 4, (sbyte)0, DataType.Int8, token));
            return result;
        }

        #endregion
    }
}
