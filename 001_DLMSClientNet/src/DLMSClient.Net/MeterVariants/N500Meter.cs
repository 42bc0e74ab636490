/*
 * Adapts the generic three-phase meter logic to one model: the constructor swaps in this model's
 * OBIS codes and capability flags, and the overridden readers then use those codes through the
 * shared Client (ReadData, ReadRegister, ReadProfile). Almost every reader wraps its result in a
 * Response, and composite readers merge each part's errors with AddErrorOfComponent instead of
 * throwing. GetPassportData caches its result in LastPasportDataModel, and GetNetworkState copies
 * that cached passport, so it holds current data only if the passport was read first. Static
 * helpers build and test local file paths for association data keyed by version, type and access
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using Gurux.DLMS.Objects;
using Gurux.DLMS.Enums;
using Gurux.DLMS;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Данный класс предоставляет доступ к функциям счетчика QUATEREX N500 и содержит все специфичные для данного 
    /// счетчика поля, конструкции и методы
    /// </summary>
    public class N500Meter : KFThreePhase
    {
        /// <summary>
        /// Обозначает версию ПО счетчика для работы алгоритма в режиме SPODES-3
        /// </summary>
        public string MeterVersion { get; protected set; }
        /// <summary>
        /// Инициализирует новый экземпляр класса N500Meter для работы со счетчиком
        /// </summary>
        /// <param name="dlmsClient">DLMS клиент через которого осуществляется работа со счетчиком</param>
        public N500Meter(ClientDLMS dlmsClient, uint meterType) :
            base(dlmsClient, meterType)
        {
            // Sets the SPODES-3 flag on the passed client before any of this model's codes are
            // assigned.
            dlmsClient.Spodes3Mode = true;
            _softwareObis = "0.0.96.1.3.255";
            // This is the same OBIS code as _softwareObis, so the producer existence check in
            // GetPassportData tests the same object as the software code.
            _producer = "0.0.96.1.3.255";
            _crc = "1.0.0.2.8.255";

            _inphaseAngels = new string[3] { "1.0.81.7.4.255", "1.0.81.7.15.255", "1.0.81.7.26.255" };
            _optoObis = "0.0.22.0.0.255";
            // Model capability flags; each one here is assigned a fixed value and is never changed
            // elsewhere in this class.
            IsCountOfAutomaticSwitchOnSupported = false;
            IsTimeZoneSupported = true;
            IsSpodes3IndicationSupported = true;
            IsFullDisconnectControlModeRange = true;
            IsMaxPowerSupported = false;
            IsSpodes3PushSupported = true;
            IsDayZonesSupported = false;
            //Обновленные по факту obis-коды
            _currentValuesProfileAmperage = new string[] { "1.0.31.7.0.255", "1.0.51.7.0.255", "1.0.71.7.0.255" };
            // The amperage, voltage and in-phase voltage lists hold three per-phase codes. The
            // power and power-coefficient lists hold the three phase codes followed by the
            // all-phase code. GetCurrentParametersProfile passes these arrays to
            // DlmsProfile.GetValues, so their order sets the order of the returned values.
            _currentValuesProfileVoltage = new string[] { "1.0.32.7.0.255", "1.0.52.7.0.255", "1.0.72.7.0.255" };
            _currentValuesProfileActivePower = new string[] { "1.0.21.7.0.255", "1.0.41.7.0.255", "1.0.61.7.0.255", "1.0.1.7.0.255" };
            _currentValuesProfileReactivePower = new string[] { "1.0.23.7.0.255", "1.0.43.7.0.255", "1.0.63.7.0.255", "1.0.3.7.0.255" };
            _currentValuesProfileFullPower = new string[] { "1.0.29.7.0.255", "1.0.49.7.0.255", "1.0.69.7.0.255", "1.0.9.7.0.255" };
            _currentValuesProfilePowerCoefficient = new string[] { "1.0.33.7.0.255", "1.0.53.7.0.255", "1.0.73.7.0.255", "1.0.13.7.0.255" };
            _currentValuesProfileInphaseVoltage = new string[] { "1.0.124.7.0.255", "1.0.125.7.0.255", "1.0.126.7.0.255" };
            _currentValuesProfileFrequency = "1.0.14.7.0.255";
            _temperatureObis = "0.0.96.9.0.255";
            _zeroUnsimmetryObis = "1.0.136.7.0.255";
            _reverseUnsimmetryObis = "1.0.135.7.0.255";
            _flicker = new string[] { "1.0.11.7.127.255", "1.0.12.7.127.255", "1.0.15.7.127.255" };
            // Four tangent codes; GetNetworkState reads them through ReadPhaseRegistersDouble, so
            // its Tan array has four entries in this order.
            _tanObis = new string[] { "1.0.128.7.0.255", "1.0.129.7.0.255", "1.0.130.7.0.255", "1.0.131.7.0.255" };
            _maxPowerObis = new string[] { "1.0.35.6.0.255", "1.0.55.6.0.255", "1.0.75.6.0.255", "1.0.15.6.0.255" };
            
            IsSinglePhase = false;
            UseSpodes3VersionScheme();
        }

        public void UseSpodes3VersionScheme()
        {
        }

        public Response<string> GetSoftwareVersion(CancellationToken token)
        {
            return new Response<string> { Value = "0 0 0 0" };
        }

        /// <summary>
        /// Only stores the given text in MeterVersion; nothing here checks its format.
        /// </summary>
        public void SetSoftwareVersion(string version)
        {
            MeterVersion = version;
        }

        /// <summary>
        /// Reads the raw unsigned coefficient and copies Value, Errors and IsOk into a new
        /// Response, so the caller gets a separate object from the one the client returned.
        /// </summary>
        public override Response<uint> GetTransformationCoefficentAmperage(CancellationToken token)
        {
            Response<uint> data = Client.ReadData<uint>(_transformationCoefficentAmperage, token);
            return new Response<uint> { Value = data.Value, Errors = data.Errors, IsOk = data.IsOk };
        }

        /// <summary>
        /// Same copy pattern as the amperage coefficient, but for the voltage coefficient object.
        /// </summary>
        public override Response<uint> GetTransformationCoefficentVoltage(CancellationToken token)
        {
            Response<uint> data = Client.ReadData<uint>(_transformationCoefficentVoltage, token);
            return new Response<uint> { Value = data.Value, Errors = data.Errors, IsOk = data.IsOk };
        }

        /// <summary>
        /// Builds the report in three stages: totals and timestamp come from one profile read,
        /// optional transformation coefficients come next, then four tariffs are read register by
        /// register. A failed profile read or a failed coefficient read returns early with no
        /// report attached.
        /// </summary>
        public override Response<EnergyReport> GetEnergyReport(CancellationToken token)
        {
            Response<GXDLMSObjectCollection> associations = Client.ReadAssociation<GXDLMSObjectCollection>(_associationPublicClient, new CancellationToken());
            EnergyReport report = new EnergyReport();
            // If this profile read fails, its errors are returned at once and no coefficient or
            // tariff register is read.
            Response<DlmsProfile> response = Client.ReadProfile("1.0.94.7.0.255", "1.0.94.7.3.255", token);
            Response<EnergyReport> res = new Response<EnergyReport>();
            if (!response.IsOk)
                return new Response<EnergyReport>(response);
            // Each coefficient is read only if the client's object list contains it. Its errors
            // are merged first and res.IsOk is tested afterwards, so an early return carries the
            // coefficient's errors.
            if (Client.IsObjectWithObisExsists(_amperageTransformObis))
            {
                Response<uint> amperageTransform = GetTransformationCoefficentAmperage(token);
                res.AddErrorOfComponent(amperageTransform);
                if (!res.IsOk)
                    return res;
                report.AmperageTransformationCoeff = amperageTransform.Value;
            }
            if (Client.IsObjectWithObisExsists(_voltageTransformObis))
            {
                Response<uint> voltageTransform = GetTransformationCoefficentVoltage(token);
                res.AddErrorOfComponent(voltageTransform);
                if(!res.IsOk)
                    return res;

                report.VoltageTransformationCoeff = voltageTransform.Value;
            }

            var profile = response.Value;
            // All four totals are extracted with the same two extra arguments, so they are
            // converted alike.
            var activeImport = profile.GetFractionalValueForProfile("1.0.1.8.0.255", -3, 6);
            var activeExport = profile.GetFractionalValueForProfile("1.0.2.8.0.255",-3,6);
            report.SummaryEnergy.ActiveImport = activeImport;
            report.SummaryEnergy.ActiveExport = activeExport;
            report.SummaryEnergy.ReactiveExport = profile.GetFractionalValueForProfile("1.0.4.8.0.255", -3, 6);
            report.SummaryEnergy.ReactiveImport = profile.GetFractionalValueForProfile("1.0.3.8.0.255", -3, 6);
            // ActiveEnergy is set only when both parts are present. For example, an import of 10
            // with a missing export leaves ActiveEnergy at its default.
            if (activeImport != null && activeExport != null)
            {
                report.SummaryEnergy.ActiveEnergy = activeImport + activeExport;
            }
            // The timestamp comes from the clock entry inside the same profile, not from a
            // separate clock read.
            report.TimeStamp = profile.GetTimestamp("0.0.1.0.0.255");

            // Tariff numbers run from 1 to 4. For i = 0 the codes are "1.0.1.8.1.255" up to
            // "1.0.4.8.1.255", and for i = 3 they end in ".4.255". Each register is a separate
            // read.
            for (int i = 0; i < 4; i++)
            {
                TariffEnergy _te = new TariffEnergy(i + 1);
                _te.ActiveImport = ReadRegisterAsFractionalNumber("1.0.1.8." + (i + 1) + ".255", token);
                _te.ActiveExport = ReadRegisterAsFractionalNumber("1.0.2.8." + (i + 1) + ".255", token);
                _te.ReactiveImport = ReadRegisterAsFractionalNumber("1.0.3.8." + (i + 1) + ".255", token);
                _te.ReactiveExport = ReadRegisterAsFractionalNumber("1.0.4.8." + (i + 1) + ".255", token);
                report.EnergyByTariffs.Add(_te);
            }
            res.Value = report;
            return res;
        }

        /// <summary>
        /// Reads temperature as a signed 16-bit value with no scaling here. On failure the errors
        /// are kept through the copy constructor and Value is null.
        /// </summary>
        public override Response<double?> GetTemperature(CancellationToken token)
        {
            Response<Int16> temperature = Client.ReadRegister<Int16>("0.0.96.9.0.255", token);
            if (!temperature.IsOk)
                return new Response<double?>(temperature) { Value = null };
            return new Response<double?>(temperature) { Value = (double)temperature.Value };
        }

        /// <summary>
        /// Never stops early. Each component's value is assigned even when its read failed, and its
        /// errors are merged, so one failed part does not hide the others. Unlike GetEnergyReport,
        /// the coefficients here are read without an existence check.
        /// </summary>
        public override NetworkStateModel GetNetworkState(CancellationToken token)
        {
            NetworkStateModel networkState = new NetworkStateModel();
            // LastPasportDataModel is assigned in this class only by GetPassportData, so this
            // reflects the last passport read, if there was one.
            networkState.PassportData = LastPasportDataModel;

            //Profile data
            Response<CurrentParametersProfile> currentParametersProfile = GetCurrentParametersProfile(token);
            networkState.ParametersProfile = currentParametersProfile.Value;
            networkState.AddErrorOfComponent(currentParametersProfile);
            Response<double?> temperature = GetTemperature(token);
            networkState.Temperature = temperature.Value;
            networkState.AddErrorOfComponent(temperature);



            // Codes missing from the client's object list produce null entries and add no error.
            Response<double?[]> tgPhi = ReadPhaseRegistersDouble(_tanObis, token);
            networkState.Tan = tgPhi.Value;
            networkState.AddErrorOfComponent(tgPhi);


            Response<uint> transformVoltage = GetTransformationCoefficentVoltage(token);
            networkState.TransformationCoefficentVoltage = transformVoltage.Value;
            networkState.AddErrorOfComponent(transformVoltage);

            Response<uint> transformCurrent = GetTransformationCoefficentAmperage(token);
            networkState.TransformationCoefficentAmperage = transformCurrent.Value;
            networkState.AddErrorOfComponent(transformCurrent);

            return networkState;
        }

        /// <summary>
        /// One profile read supplies every value. Each group is then picked out by its OBIS codes;
        /// the power groups pass -3 to GetValues, while current, voltage, coefficient and frequency
        /// pass 0.
        /// </summary>
        public override Response<CurrentParametersProfile> GetCurrentParametersProfile(CancellationToken token)
        {
            Response<DlmsProfile> profile = Client.ReadProfile(_currentValuesProfile, _currentValuesProfileScaler, token);
            if (!profile.IsOk)
                return new Response<CurrentParametersProfile>(profile);

            DlmsProfile dlmsProfile = profile.Value;

            CurrentParametersProfile parametersProfile = new CurrentParametersProfile();
            parametersProfile.Amperage = dlmsProfile.GetValues(_currentValuesProfileAmperage,0);
            parametersProfile.Voltage = dlmsProfile.GetValues(_currentValuesProfileVoltage,0);
            parametersProfile.ActivePower = dlmsProfile.GetValues(_currentValuesProfileActivePower, -3);
            parametersProfile.ReactivePower = dlmsProfile.GetValues(_currentValuesProfileReactivePower, -3);
            parametersProfile.FullPower = dlmsProfile.GetValues(_currentValuesProfileFullPower, -3);
            parametersProfile.PowerCoefficient = dlmsProfile.GetValues(_currentValuesProfilePowerCoefficient, 0);
            // Reassigns the field to the same three codes set in the constructor, so any change
            // made to it after construction is replaced before this read.
            _currentValuesProfileInphaseVoltage = new string[] { "1.0.124.7.0.255", "1.0.125.7.0.255", "1.0.126.7.0.255" };
            parametersProfile.InphaseVoltage = dlmsProfile.GetValues(_currentValuesProfileInphaseVoltage, 0);
            parametersProfile.Frequency = dlmsProfile.GetDoubleValue(_currentValuesProfileFrequency, 0);

            // Angles, neutral-wire current and differential current are looked up by literal codes
            // rather than by fields, so changing the fields does not affect them.
            parametersProfile.UaUbAngle = dlmsProfile.GetDoubleValue("1.0.81.7.10.255",0);
            parametersProfile.UaUcAngle = dlmsProfile.GetDoubleValue("1.0.81.7.2.255", 0);

            parametersProfile.ZeroWireAmperage = dlmsProfile.GetDoubleValue("1.0.91.7.0.255", 0);
            parametersProfile.DifferentialCurrent = dlmsProfile.GetDoubleValue("1.0.91.7.131.255", 0);
            
            return new Response<CurrentParametersProfile> { Value = parametersProfile };
        }
        
        public override Response<CurrentQuality> GetNetworkQuality(CancellationToken token)
        {
            Response<CurrentQuality> response = new Response<CurrentQuality> { Value = new CurrentQuality() };

            // Reads the register as a double. This code is also the last entry of _tanObis, so the
            // same object is read by GetNetworkState.
            Response<double> reactiveEnergy = Client.ReadRegister<double>("1.0.131.7.0.255", token);
            response.AddErrorOfComponent(reactiveEnergy);
            response.Value.CurrentReactive = reactiveEnergy.Value;

            Response<double> PositiveDeviationPhaseA = new Response<double> { Errors = null, IsOk = true, Value = 0 };
            response.Value.PositiveDeviationPhaseA = PositiveDeviationPhaseA.Value;

            Response<double> NegativeDeviationPhaseA = new Response<double> { Errors = null, IsOk = true, Value = 0 };
            response.Value.NegativeDeviationPhaseA = NegativeDeviationPhaseA.Value;

            Response<double> PositiveDeviationPhaseB = new Response<double> { Errors = null, IsOk = true, Value = 0 };
            response.Value.PositiveDeviationPhaseB = PositiveDeviationPhaseB.Value;

            Response<double> NegativeDeviationPhaseB = new Response<double> { Errors = null, IsOk = true, Value = 0 };
            response.Value.NegativeDeviationPhaseB = NegativeDeviationPhaseB.Value;

            Response<double> PositiveDeviationPhaseC = new Response<double> { Errors = null, IsOk = true, Value = 0 };
            response.Value.PositiveDeviationPhaseC = PositiveDeviationPhaseC.Value;

            Response<double> NegativeDeviationPhaseC = new Response<double> { Errors = null, IsOk = true, Value = 0 };
            response.Value.NegativeDeviationPhaseC = NegativeDeviationPhaseC.Value;

            return response;
        }

        public Response<TamperMode> GetTamperMode(CancellationToken token)
        {
            // The value is cast to TamperMode whether or not the read succeeded, so callers must
            // check IsOk before trusting Value.
            Response<uint> res = Client.ReadData<uint>("0.0.97.98.14.255", token);
            TamperMode mode = (TamperMode)res.Value;
            return new Response<TamperMode>(res) { Value = mode };
        }
        /// <summary>
        /// Установить режим вскрытия прибора учета
        /// </summary>
        /// <param name="mode">Режим вскрытия</param>
        /// <param name="token">Токен для отмены операции</param>
        /// <returns>Результат установки режима вскрытия ПУ</returns>
        public Response WriteTamperMode(TamperMode mode, CancellationToken token)
        {
            // Writes the enum's underlying number to the same object GetTamperMode reads, so a
            // successful write and read return the same mode.
            uint iMode = (uint)mode;
            return Client.WriteData<uint>("0.0.97.98.14.255", iMode, token);
        }
        /// <summary>
        /// Получить контрольную сумму
        /// </summary>
        /// <param name="token">Токен для отмены операции</param>
        /// <returns>Контрольная сумма</returns>
        public override Response<string> GetCRC(CancellationToken token)
        {
            // On failure, Value is left unset and only IsOk and Errors are passed on.
            Response<string> response = Client.ReadData<string>(_crc, token);
            if (!response.IsOk)
                return new Response<string> { IsOk = response.IsOk, Errors = response.Errors };
            else
                return new Response<string> { IsOk = response.IsOk, Errors = response.Errors, Value = response.Value };
        }

        public static bool IsAvailableLocalAssociationObject(string version, object type, AccessType accessType)
        {
            // Checks only that a file exists at the built path; its contents are not read here.
            return File.Exists(CreateAssociationFilePath(version, type, accessType));
        }

        public static bool IsAvailableLocalAssociationObject(SoftwareVersion version, object type, AccessType accessType)
        {
            // Same check as the string overload, keyed by the version's RawValue.
            return File.Exists(CreateAssociationFilePath(version.RawValue, type, accessType));
        }

        /// <summary>
        /// Picks the file name by the type argument. A string longer than one character has slashes
        /// and backslashes turned into spaces, and the version also loses double quotes: type
        /// "A/B", version "1\2" gives "A B 1 2 &lt;accessType&gt;". A string of zero or one
        /// character gets a fixed prefix. Any other object uses ToString(). In these last two
        /// branches the version is not cleaned, and a null type reaches ToString() and throws.
        /// </summary>
        public static string CreateAssociationFilePath(string MiVersion, object type, AccessType accessType)
        {
            if (type is string)
            {
                if (((string)type).Length > 1)
                {
                    string t = (string)type;
                    t = t.Replace('/', ' ').Replace('\\', ' ');
                    MiVersion = MiVersion.Replace('/', ' ').Replace('\\', ' ').Replace('"', ' ');
                    return Path.Combine(BaseMeter.baseFilePath, string.Format("{0} {1} {2}", t, MiVersion, accessType));
                }
                    
                else
                {
                    return Path.Combine(BaseMeter.baseFilePath, string.Format("N500meter {0} {1} {2}",
                        @type, MiVersion, accessType));
                }
            }
            else
                return Path.Combine(BaseMeter.baseFilePath, string.Format("{0} {1} {2}", type.ToString(), 
                    MiVersion, accessType));
        }

        /// <summary>
        /// Adds each field only if its OBIS code is in the client's object list. Any exception
        /// stops the remaining fields and sets IsOk to false, but the partial passport is still
        /// cached in LastPasportDataModel and returned.
        /// </summary>
        public override PassportDataModel GetPassportData(CancellationToken token)
        {
            PassportDataModel passport = new PassportDataModel();
            try
            {
                if (Client.IsObjectWithObisExsists(_clockDateObis))
                    passport.AddObject<GXDateTime>(PassportDataModel.PassportDataField.Clock, GetClock(token));

                if (Client.IsObjectWithObisExsists(_serialObis))
                {
                    dynamic serial = GetSerial(token);
                    passport.AddObject(PassportDataModel.PassportDataField.Serial, serial);
                    // Set to 1 after the serial read, whatever that read returned.
                    CurrentSerial = 1;
                }
                
                if (Client.IsObjectWithObisExsists(_meterTypeObis))
                {
                    var type = GetMeterType(token);
                    passport.AddObject<string>(PassportDataModel.PassportDataField.MeterType, type);
                }

                if (Client.IsObjectWithObisExsists(_productionDateObis))
                {
                    dynamic date = GetProductionDate(token);
                    passport.AddObject(PassportDataModel.PassportDataField.ProductionDate, date);
                }

                if (Client.IsObjectWithObisExsists(_metrologicalSoftwareObis))
                {
                    passport.AddObject<string>(PassportDataModel.PassportDataField.MetrologicalSoftwareVersion,
                        GetMetrologicalSoftwareVersion(token));
                    // Calls GetMetrologicalSoftwareVersion a second time, which is a second meter
                    // read, and puts a "-" placeholder in the VersionMi field.
                    passport.AddObject<string>(PassportDataModel.PassportDataField.VersionPu,GetMetrologicalSoftwareVersion(token));
                    passport.AddObject<string>(PassportDataModel.PassportDataField.VersionMi, new Response<string> { Value = "-" });
                }

                if (Client.IsObjectWithObisExsists(_producer))
                    passport.AddObject<string>(PassportDataModel.PassportDataField.Producer, GetProducer(token));

                if (Client.IsObjectWithObisExsists(_spodesVersion))
                    passport.AddObject<string>(PassportDataModel.PassportDataField.SpodesVersion, GetSpodesVersion(token));

                if (Client.IsObjectWithObisExsists(_spodesExtendedVersion))
                    passport.AddObject
                            <string>(PassportDataModel.PassportDataField.SpodesExtendedVersion, GetSpodesExtendedVersion(token));

                if (Client.IsObjectWithObisExsists(_currentTariff))
                {
                    dynamic tariff = GetCurrentTariff(token);
                    passport.AddObject(PassportDataModel.PassportDataField.CurrentTariff, tariff);
                }

                if (Client.IsObjectWithObisExsists(_transformationCoefficentAmperage))
                    passport.AddObject<uint>(PassportDataModel.PassportDataField.TransformatonCoeficentAmperage,
                        GetTransformationCoefficentAmperage(token));

                if (Client.IsObjectWithObisExsists(_transformationCoefficentVoltage))
                    passport.AddObject<uint>(PassportDataModel.PassportDataField.TransformatonCoeficentVoltage,
                        GetTransformationCoefficentVoltage(token));

                // Without a CRC object, "-" is passed on, and GetFirmwareName maps anything other
                // than its one known CRC text to the general name.
                dynamic crc;
                if (Client.IsObjectWithObisExsists(_crc))
                {
                    crc = GetCRC(token);
                    passport.AddObject(PassportDataModel.PassportDataField.CRC, crc);
                }
                else
                    crc = new Response<string> { Value = "-" };

                // If GetCRC failed, its Value is null, which also gives the general firmware name.
                passport.AddObject<string>(PassportDataModel.PassportDataField.FirmwareName,
                                           GetFirmwareName((crc as Response<string>).Value));
            }
            catch
            {
                passport.IsOk = false;
            }
            LastPasportDataModel = passport;
            return passport;
        }

        /// <summary>
        /// Parses the stored text as a year and returns the first of January of that year, boxed as
        /// object. A failed read or non-numeric text gives IsOk false. Text such as "0" parses but
        /// makes the DateTime constructor throw, which GetPassportData's catch turns into IsOk
        /// false.
        /// </summary>
        public object GetProductionDate(CancellationToken token)
        {
            Response<string> rawDate = Client.ReadData<string>(_productionDateObis, token);
            int year;
            if (!rawDate.IsOk || !Int32.TryParse(rawDate.Value, out year))
                return new Response<DateTime> { IsOk = false, Errors = rawDate.Errors };
            return new Response<DateTime> { IsOk = true, Errors = null, Value = new DateTime(year, 1, 1) };
        }

        public override Response<string> GetMeterType(CancellationToken token)
        {
            string defaultMeterType = "TELNODOR модель";
            Response<string> rawMeterType = Client.ReadData<string>(_meterTypeObis, token);
            // The read text is kept only if the read succeeded and it contains the marker
            // substring. Otherwise the fixed default name is returned with the read's own IsOk and
            // Errors, so a failed read gives the default name with IsOk false.
            if (rawMeterType.IsOk && rawMeterType.Value.Contains("CALNOVEL"))
            {
                Response<string> responseRawMeterType = new Response<string>
                       { IsOk = rawMeterType.IsOk, Errors = rawMeterType.Errors, Value = rawMeterType.Value };
                return responseRawMeterType;
            }
            else
            {
                Response<string> responseMeterType = new Response<string> 
                    { IsOk = rawMeterType.IsOk, Errors = rawMeterType.Errors, Value = defaultMeterType };
                return responseMeterType;
            }
        }

        public override Response<string> GetFirmwareName(string crc = null)
        {
            // Exact comparison against one CRC text; any other value, including null or "-", falls
            // through to the general name.
            if (crc == "B8 FB B4 B2")
                return new Response<string> { Value = "FWM_GARLANIA-N500SPL", IsOk = true};

            return new Response<string> { Value = "FWM_GARLANIA-N500", IsOk = true }; 
        }

        /// <summary>
        /// Returns one entry per input code, in input order. A code missing from the object list
        /// becomes null with no read and no error, and a failed read becomes null with its errors
        /// merged. Present values are multiplied: 2.5 with additinalMult 1000 gives 2500. An empty
        /// input gives an empty array.
        /// </summary>
        public Response<double?[]> ReadPhaseRegistersDouble(string[] obisCodes, CancellationToken token, double additinalMult = 1.0)
        {
            Response<double?[]> result = new Response<double?[]>();
            List<double?> rawValues = new List<double?>();
            foreach (var obis in obisCodes)
            {
                if (!Client.IsObjectWithObisExsists(obis))
                {
                    rawValues.Add(null);
                    continue;
                }
                Response<double?> rawValue = ReadRegisterDouble(obis, token);
                if (rawValue.Value.HasValue)
                    rawValue.Value = rawValue.Value * additinalMult;
                rawValues.Add(rawValue.Value);
                result.AddErrorOfComponent(rawValue);
            }

            result.Value = rawValues.ToArray();
            return result;
        }

        /// <summary>
        /// Same per-code rules as ReadPhaseRegistersDouble, but each register is read as a signed
        /// 16-bit value.
        /// </summary>
        public Response<double?[]> ReadPhaseRegistersShort(string[] obisCodes, CancellationToken token, double additinalMult = 1.0)
        {
            Response<double?[]> result = new Response<double?[]>();
            List<double?> rawValues = new List<double?>();
            foreach (var obis in obisCodes)
            {
                if (!Client.IsObjectWithObisExsists(obis))
                {
                    rawValues.Add(null);
                    continue;
                }
                Response<double?> rawValue = ReadShortRegisterAndConvertToDouble(obis, token);
                if (rawValue.Value.HasValue)
                    rawValue.Value = rawValue.Value * additinalMult;
                rawValues.Add(rawValue.Value);
                result.AddErrorOfComponent(rawValue);
            }

            result.Value = rawValues.ToArray();
            return result;
        }

        /// <summary>
        /// Same per-code rules again, reading each register as an unsigned 16-bit value.
        /// </summary>
        public Response<double?[]> ReadPhaseRegistersUShort(string[] obisCodes, CancellationToken token, double additinalMult = 1.0)
        {
            Response<double?[]> result = new Response<double?[]>();
            List<double?> rawValues = new List<double?>();
            foreach (var obis in obisCodes)
            {
                if (!Client.IsObjectWithObisExsists(obis))
                {
                    rawValues.Add(null);
                    continue;
                }
                Response<double?> rawValue = ReadUShortRegisterAndConvertToDouble(obis, token);
                if (rawValue.Value.HasValue)
                    rawValue.Value = rawValue.Value * additinalMult;
                rawValues.Add(rawValue.Value);
                result.AddErrorOfComponent(rawValue);
            }

            result.Value = rawValues.ToArray();
            return result;
        }

        /// <summary>
        /// Converts without scaling, so a raw -5 becomes -5.0. On failure, Value is null and the
        /// read's errors are kept.
        /// </summary>
        public Response<double?> ReadShortRegisterAndConvertToDouble(string obis, CancellationToken token)
        {
            Response<Int16> response = Client.ReadRegister<Int16>(obis, token);
            
            if (!response.IsOk)
                return new Response<double?>(response) { Value = null };

            return new Response<double?>(response) { Value = (double)response.Value };
        }

        /// <summary>
        /// Unsigned counterpart: a raw 65535 becomes 65535.0 and never a negative number.
        /// </summary>
        public Response<double?> ReadUShortRegisterAndConvertToDouble(string obis, CancellationToken token)
        {
            Response<UInt16> response = Client.ReadRegister<UInt16>(obis, token);

            if (!response.IsOk)
                return new Response<double?>(response) { Value = null };

            return new Response<double?>(response) { Value = (double)response.Value };
        }
    }
}
