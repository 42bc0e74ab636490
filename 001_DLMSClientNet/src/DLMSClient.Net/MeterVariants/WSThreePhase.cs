/*
 * Adapts a single-phase meter driver to a three-phase meter over a DLMS client. The constructor
 * swaps in three-phase object codes and feature flags, and the overridden readers then build
 * results from them. GetPassportData reads the identity fields and stores them in
 * LastPasportDataModel. GetNetworkState reuses that stored model with live readings, so it should
 * be called after GetPassportData. Each reader wraps the client's result in a Response, so errors
 * travel to the caller and are not thrown.
 */
using System;
using System.Threading;
using Gurux.DLMS.Enums;
using DLMSClient.Net;
using static DLMSClient.Net.MeterVariants.PassportDataModel;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Inherits the single-phase reading logic and changes only the object codes, flags and readers
    /// that differ for three phases.
    /// </summary>
    public class WSThreePhase : WSSinglePhase
    {
        /// <summary>
        /// The base constructor runs before this body, so every field assigned here replaces the
        /// value the single-phase constructor set.
        /// </summary>
        public WSThreePhase(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType)
        {
            // Switches the shared client into SPODES 3 mode, which affects every later read made
            // through this client.
            dlmsClient.Spodes3Mode = true;

            _softwareObis = "0.0.96.1.8.255";//Тип заводской платы и версия ПО + тип исполнения
            _producer = "0.0.96.1.3.255";//Изготовитель	COSEM_LOGICAL_NAME	3

            _crc = "1.0.0.2.8.255";

            // Per-phase angle codes, one for each of the three phases.
            _inphaseAngels = new string[] { "1.0.81.7.4.255", "1.0.81.7.15.255", "1.0.81.7.26.255" };

         


            _optoObis = "0.0.22.0.0.255";// Состояние оптопорта"

            // These capability flags tell callers which features to offer for this meter; max
            // power and day zones are reported as unsupported.
            IsTimeZoneSupported = true;

            IsSpodes3IndicationSupported = true;

            IsFullDisconnectControlModeRange = true;

            IsMaxPowerSupported = false;

            IsSpodes3PushSupported = true;

            IsDayZonesSupported = false;

            // Per-phase code arrays are ordered L1, L2, L3, following the standard OBIS groups
            // 31/51/71 for current and 32/52/72 for voltage.
            _currentValuesProfileAmperage = new string[] { "1.0.31.7.0.255", "1.0.51.7.0.255", "1.0.71.7.0.255" };
            _currentValuesProfileVoltage = new string[] { "1.0.32.7.0.255", "1.0.52.7.0.255", "1.0.72.7.0.255" };
            // Power arrays add a fourth entry after the three phases: the all-phase total (OBIS C
            // groups 1, 3, 9 and 13).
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
            _tanObis = new string[] { "1.0.128.7.0.255", "1.0.129.7.0.255", "1.0.130.7.0.255", "1.0.131.7.0.255" };
            _maxPowerObis = new string[] { "1.0.1.6.0.255" };

            _inphaseAngels = new string[] { "1.0.81.7.4.255", "1.0.81.7.15.255", "1.0.81.7.26.255" };

            IsSinglePhase = false;
        }

        /// <summary>
        /// The crc argument may be null: then crc?.Contains yields null, the comparison with true
        /// is false, and the default name is kept.
        /// </summary>
        public override Response<string> GetFirmwareName(string crc = null)
        {
            var name = "FWM_GARLANIA-I300";

            // Only a CRC text containing this exact byte sequence selects the alternative firmware
            // name.
            if (crc?.Contains("AE 0D 60 B7") == true)
            {
                name = "FWM_GARLANIA-I100";
            }

            return new Response<string>
            {
                Value = name,
                IsOk = true
            };
        }

        /// <summary>
        /// Reads the whole current-values profile once, then replaces some phase values with direct
        /// register reads.
        /// </summary>
        public override Response<CurrentParametersProfile> GetCurrentParametersProfile(CancellationToken token)
        {
            var res = Client.ReadProfile(_currentValuesProfile, _currentValuesProfileScaler, token);
            // If the profile read fails, returns at once with the client's errors and makes no
            // register reads.
            if (!res.IsOk)
                return new Response<CurrentParametersProfile>(res);
            var profile = res.Value;
            var resultModel = new CurrentParametersProfile();
            resultModel.Amperage = profile.GetValues(_currentValuesProfileAmperage, 0);
            resultModel.Voltage = profile.GetValues(_currentValuesProfileVoltage, 0);
            // The profile gives the starting values. Each direct read below overwrites only the
            // phase entry it read, and only if that read succeeded. A failed read leaves the
            // profile value in place. The total at index 3 is never overwritten.
            resultModel.ActivePower = profile.GetValues(_currentValuesProfileActivePower, -3);
            { var r = Client.ReadRegister<int>("1.0.21.7.0.255", token); if (r.IsOk) resultModel.ActivePower[0] = r.Value * Math.Pow(10, -3); }
            { var r = Client.ReadRegister<int>("1.0.41.7.0.255", token); if (r.IsOk) resultModel.ActivePower[1] = r.Value * Math.Pow(10, -3); }
            { var r = Client.ReadRegister<int>("1.0.61.7.0.255", token); if (r.IsOk) resultModel.ActivePower[2] = r.Value * Math.Pow(10, -3); }

            resultModel.ReactivePower = profile.GetValues(_currentValuesProfileReactivePower, -3);
            { var r = Client.ReadRegister<int>("1.0.23.7.0.255", token); if (r.IsOk) resultModel.ReactivePower[0] = r.Value * Math.Pow(10, -3); }
            { var r = Client.ReadRegister<int>("1.0.43.7.0.255", token); if (r.IsOk) resultModel.ReactivePower[1] = r.Value * Math.Pow(10, -3); }
            { var r = Client.ReadRegister<int>("1.0.63.7.0.255", token); if (r.IsOk) resultModel.ReactivePower[2] = r.Value * Math.Pow(10, -3); }

            resultModel.FullPower = profile.GetValues(_currentValuesProfileFullPower, -3);
            { var r = Client.ReadRegister<int>("1.0.29.7.0.255", token); if (r.IsOk) resultModel.FullPower[0] = r.Value * Math.Pow(10, -3); }
            { var r = Client.ReadRegister<int>("1.0.49.7.0.255", token); if (r.IsOk) resultModel.FullPower[1] = r.Value * Math.Pow(10, -3); }
            { var r = Client.ReadRegister<int>("1.0.69.7.0.255", token); if (r.IsOk) resultModel.FullPower[2] = r.Value * Math.Pow(10, -3); }

            // Power-factor registers are read as double and stored without scaling, unlike the
            // power readings above.
            resultModel.PowerCoefficient = profile.GetValues(_currentValuesProfilePowerCoefficient, 0);
            { var r = Client.ReadRegister<double>("1.0.33.7.0.255", token); if (r.IsOk) resultModel.PowerCoefficient[0] = r.Value; }
            { var r = Client.ReadRegister<double>("1.0.53.7.0.255", token); if (r.IsOk) resultModel.PowerCoefficient[1] = r.Value; }
            { var r = Client.ReadRegister<double>("1.0.73.7.0.255", token); if (r.IsOk) resultModel.PowerCoefficient[2] = r.Value; }

            resultModel.InphaseVoltage = profile.GetValues(_currentValuesProfileInphaseVoltage, 0);
            resultModel.InphaseVoltage = null;
            resultModel.Frequency = profile.GetDoubleValue(_currentValuesProfileFrequency, 0);

            resultModel.UaUbAngle = null;
            resultModel.UaUcAngle = null;

            // Neutral-wire current and differential current come only from the profile, with no
            // register fallback.
            resultModel.ZeroWireAmperage = profile.GetDoubleValue("1.0.91.7.0.255", 0);

            resultModel.DifferentialCurrent = profile.GetDoubleValue("1.0.91.7.131.255", 0);

            // IsOk is not set here, so the result carries whatever default Response gives it.
            return new Response<CurrentParametersProfile>
            {
                Value = resultModel
            };
        }

        /// <summary>
        /// Reads the first max-power code as an extended register. The double is cast to uint,
        /// which truncates toward zero (12.9 becomes 12).
        /// </summary>
        public Response<uint> GetMaxPower(CancellationToken token)
        {
            var resp = Client.ReadExtendedRegister<double>(_maxPowerObis[0], token);
            return new Response<uint>
            {
                Value = (uint)resp.Value,
                Errors = resp.Errors,
                IsOk = resp.IsOk
            };
        }

        /// <summary>
        /// Converts the tariff byte at index 1 from an ASCII digit into a tariff label by
        /// subtracting 48 ('0'). For example, byte 0x32 ('2') gives "T2".
        /// </summary>
        public override Response<string> GetCurrentTariff(CancellationToken token)
        {
            var resp = Client.ReadData<byte[]>(_currentTariff, token);
            // On failure, returns the errors without touching the byte array.
            if (!resp.IsOk)
                return new Response<string>
                {
                    IsOk = resp.IsOk,
                    Errors = resp.Errors
                };
            return new Response<string>
            {
                IsOk = resp.IsOk,
                Errors = resp.Errors,
                Value = $"T{resp.Value[1] - 48}"
            };
        }

        /// <summary>
        /// Passes the client's uint reading straight through; Value, Errors and IsOk are copied as
        /// they are.
        /// </summary>
        public override Response<uint> GetTransformationCoefficentAmperage(CancellationToken token)
        {
            var resp = Client.ReadData<uint>(_transformationCoefficentAmperage, token);
            return new Response<uint>
            {
                Value = resp.Value,
                Errors = resp.Errors,
                IsOk = resp.IsOk
            };
        }
        public override Response<uint> GetTransformationCoefficentVoltage(CancellationToken token)
        {
            var resp = Client.ReadData<uint>(_transformationCoefficentVoltage, token);
            return new Response<uint>
            {
                Value = resp.Value,
                Errors = resp.Errors,
                IsOk = resp.IsOk
            };
        }
        /// <summary>
        /// Collects the identity fields. Each field is read only if the client reports an object
        /// with that code. The order matters because later steps use values read earlier. Any
        /// exception stops the collection, and fields already gathered stay in the result.
        /// </summary>
        public override PassportDataModel GetPassportData(CancellationToken token)
        {
            var result = new PassportDataModel();
            try
            {
                if (Client.IsObjectWithObisExsists(_clockDateObis))
                    result.AddObject(PassportDataField.Clock, GetClock(token));

                if (Client.IsObjectWithObisExsists(_serialObis))
                {
                    var serResp = GetSerial(token);
                    result.AddObject(PassportDataField.Serial, serResp);
                    // Marks that a serial number has been read during this pass.
                    CurrentSerial = 1;
                }

                if (Client.IsObjectWithObisExsists(_meterTypeObis))
                {
                    var mPerResp = GetMeterType(token);
                    result.AddObject(PassportDataField.MeterType, mPerResp);
                }

                // The production date is formatted as day.month.year without zero padding. For
                // example, day 7 and month 4 give "7.4." followed by the year.
                if (Client.IsObjectWithObisExsists(_productionDateObis))
                {
                    var pdResp = GetProductionDate(token);
                    try
                    {
                        var value = $"{pdResp.Day.Value}.{pdResp.Month.Value}.{pdResp.Year.Value}";
                        result.AddObject(PassportDataField.ProductionDate, new Response<string>
                        {
                            Value = value
                        });
                    }
                    catch (Exception ex)
                    {
                        result.AddObject(PassportDataField.ProductionDate, pdResp);
                    }
                }

                if (Client.IsObjectWithObisExsists(_metrologicalSoftwareObis))
                    result.AddObject(PassportDataField.MetrologicalSoftwareVersion, GetMetrologicalSoftwareVersion(token));

                if (Client.IsObjectWithObisExsists(_producer))
                    result.AddObject(PassportDataField.Producer, GetProducer(token));

                if (Client.IsObjectWithObisExsists(_spodesVersion))
                    result.AddObject(PassportDataField.SpodesVersion, GetSpodesVersion(token));

                if (Client.IsObjectWithObisExsists(_spodesExtendedVersion))
                    result.AddObject(PassportDataField.SpodesExtendedVersion, GetSpodesExtendedVersion(token));

                // Reads the version text and parses it with SoftwareVersion. The device and
                // metrology versions are kept in fields so that other readers in the class can use
                // them.
                if (Client.IsObjectWithObisExsists(_softwareObis))
                {
                    var verPuResp = Client.ReadData<string>(_softwareObis, token);
                    var verResp = new SoftwareVersion(verPuResp.Value);

                    result.AddObject(PassportDataField.VersionPu, new Response<string>()
                    {
                        IsOk = verPuResp.IsOk,
                        Errors = verPuResp.Errors,
                        Value = verResp.PuVersionString
                    });

                    _puVersion = verResp.PuVersion;
                    _miVersion = verResp.MiVersion;

                    // A separate metrology version entry is added only when the parsed version
                    // says one is needed.
                    if (verResp.NeedMiVersion)
                        result.AddObject(PassportDataField.VersionMi, new Response<string>
                        {
                            IsOk = verPuResp.IsOk,
                            Errors = verPuResp.Errors,
                            Value = verResp.MiVersion.ToString()
                        });
                }

                if (Client.IsObjectWithObisExsists(_currentTariff))
                {
                    // If this instance implements ITarifProvider, that interface's
                    // GetCurrentTariff is called, which may be an explicit implementation
                    // different from the override above. dynamic lets either return type be
                    // stored.
                    dynamic v = this is ITarifProvider ? ((ITarifProvider)this).GetCurrentTariff(token) : GetCurrentTariff(token);
                    result.AddObject(PassportDataField.CurrentTariff, v);
                }

                if (Client.IsObjectWithObisExsists(_transformationCoefficentAmperage))
                    result.AddObject(PassportDataField.TransformatonCoeficentAmperage, GetTransformationCoefficentAmperage(token));

                if (Client.IsObjectWithObisExsists(_transformationCoefficentVoltage))
                    result.AddObject(PassportDataField.TransformatonCoeficentVoltage, GetTransformationCoefficentVoltage(token));

                // The CRC must be read before the firmware name, because GetFirmwareName chooses
                // the name from the CRC text. If no CRC object exists, crcValue stays null and the
                // default name is used.
                string crcValue = null;
                if (Client.IsObjectWithObisExsists(_crc))
                {
                    dynamic val = GetCRC(token);
                    result.AddObject(PassportDataField.CRC, val);
                    crcValue = val?.Value?.ToString();
                }

                // The firmware name is added even when no CRC object exists.
                result.AddObject(PassportDataField.FirmwareName, GetFirmwareName(crcValue));
                
                if (Client.IsObjectWithObisExsists(_crc_insignificant))
                {
                    // When this object exists, a fixed "-" is stored without reading the device.
                    result.AddObject(PassportDataField.CRC_insignificant, new Response<string> { Value = "-" });
                }

                if (Client.IsObjectWithObisExsists(_software_insignificant))
                {
                    result.AddObject(PassportDataField.SoftwareVersion_insignificant, GetSoftwareVersion_insignificant(token));
                }
            }
            catch
            {
                result.IsOk = false;
            }

            // The model is stored even when IsOk is false, and GetNetworkState later reuses it as
            // is.
            LastPasportDataModel = result;
            return result;
        }

        /// <summary>
        /// Returns the client's errors if the read fails. Otherwise it returns a fixed "-" and
        /// ignores the text that was read.
        /// </summary>
        public override Response<string> GetSoftwareVersion_insignificant(CancellationToken token)
        {
            
            var resp = Client.ReadData<string>(_software_insignificant, token);
            if (!resp.IsOk)
                return new Response<string> { IsOk = resp.IsOk, Errors = resp.Errors };
            
            try
            {
                return new Response<string>
                {
                    IsOk = resp.IsOk,
                    Errors = resp.Errors,
                    Value = "-"
                };
            }
            catch (Exception ex)
            {
                var barResp = Client.ReadData<byte[]>(_software_insignificant, token);
                return new Response<string>
                {
                    IsOk = barResp.IsOk,
                    Errors = barResp.Errors,
                    Value = new SoftwareVersion(barResp.Value).PuVersionString
                };
            }
        }

        /// <summary>
        /// Combines the stored passport data with fresh readings. Errors from the profile,
        /// temperature and coefficient reads are added to the result, and the model is returned
        /// even when some parts failed.
        /// </summary>
        public override NetworkStateModel GetNetworkState(CancellationToken token)
        {
            var result = new NetworkStateModel();
            // No device read is made here: if GetPassportData has not run yet, this holds whatever
            // was stored earlier.
            result.PassportData = LastPasportDataModel;
            result.MeterVersion = MeterVersion;
            var parRes = GetCurrentParametersProfile(token);
            result.ParametersProfile = parRes.Value;
            result.AddErrorOfComponent(parRes);

            var temperRes = GetTemperature(token);
            result.Temperature = temperRes.Value;
            result.AddErrorOfComponent(temperRes);

            // Four tangent slots in the same order as _tanObis: the three phases, then the total.
            result.Tan = new double?[] { 0, 0, 0, 0 };

            // Only the Value of each register read is used here; their errors are not added to the
            // result.
            result.Tan[0] = Client.ReadRegister<double>("1.0.128.7.0.255", token).Value;
            result.Tan[1] = Client.ReadRegister<double>("1.0.129.7.0.255", token).Value;
            result.Tan[2] = Client.ReadRegister<double>("1.0.130.7.0.255", token).Value;
            result.Tan[3] = Client.ReadRegister<double>("1.0.131.7.0.255", token).Value;

            var trVRes = GetTransformationCoefficentVoltage(token);
            result.TransformationCoefficentVoltage = trVRes.Value;
            result.AddErrorOfComponent(trVRes);

            var trARes = GetTransformationCoefficentAmperage(token);
            result.TransformationCoefficentAmperage = trARes.Value;
            result.AddErrorOfComponent(trARes);

            return result;
        }

        /// <summary>
        /// Builds an energy snapshot: totals come from a profile read with its scaler, and
        /// per-tariff values come from individual registers.
        /// </summary>
        public override Response<EnergyReport> GetEnergyReport(CancellationToken token)
        {
            var report = new EnergyReport();

            var profileResp = Client.ReadProfile("1.0.94.7.0.255", "1.0.94.7.3.255", token);
            // A failed profile read returns at once with its errors, and the coefficients are not
            // read.
            if (!profileResp.IsOk)
                return new Response<EnergyReport>(profileResp);

            var result = new Response<EnergyReport>();

            // Each transformation coefficient is read only if its object exists. If reading it
            // adds an error, the result is returned with no report value.
            if (Client.IsObjectWithObisExsists(_amperageTransformObis))
            {
                var amperageTransformationCoeff = GetTransformationCoefficentAmperage(token);
                result.AddErrorOfComponent(amperageTransformationCoeff);
                if (!result.IsOk) return result;
                report.AmperageTransformationCoeff = amperageTransformationCoeff.Value;
            }

            if (Client.IsObjectWithObisExsists(_voltageTransformObis))
            {
                var voltageTransformationCoeff = GetTransformationCoefficentVoltage(token);
                result.AddErrorOfComponent(voltageTransformationCoeff);
                if (!result.IsOk) return result;
                report.VoltageTransformationCoeff = voltageTransformationCoeff.Value;
            }

            var profile = profileResp.Value;
            // Totals for import, export and both reactive directions come from the profile, with
            // scaler -3 and 6 as the fractional precision argument.
            var activeImport = profile.GetFractionalValueForProfile("1.0.1.8.0.255", -3, 6);
            var activeExport = profile.GetFractionalValueForProfile("1.0.2.8.0.255", -3, 6);
            report.SummaryEnergy.ActiveImport = activeImport;
            report.SummaryEnergy.ActiveExport = activeExport;
            report.SummaryEnergy.ReactiveExport = profile.GetFractionalValueForProfile("1.0.4.8.0.255", -3, 6);
            report.SummaryEnergy.ReactiveImport = profile.GetFractionalValueForProfile("1.0.3.8.0.255", -3, 6);
            // The combined active energy is set only when both import and export were found in the
            // profile.
            if (activeImport != null && activeExport != null)
            {
                report.SummaryEnergy.ActiveEnergy = activeImport + activeExport;
            }

            report.TimeStamp = profile.GetTimestamp("0.0.1.0.0.255");

            // Reads tariffs 1 to 4 by putting i + 1 into the E field of each code. For example, i
            // = 0 reads "1.0.1.8.1.255" for tariff 1 active import.
            for (int i = 0; i < 4; i++)
            {
                var tariff = new TariffEnergy(i + 1);
                tariff.ActiveImport = ReadRegisterAsFractionalNumber($"1.0.1.8.{i + 1}.255", token);
                tariff.ActiveExport = ReadRegisterAsFractionalNumber($"1.0.2.8.{i + 1}.255", token);
                tariff.ReactiveImport = ReadRegisterAsFractionalNumber($"1.0.3.8.{i + 1}.255", token);
                tariff.ReactiveExport = ReadRegisterAsFractionalNumber($"1.0.4.8.{i + 1}.255", token);
                report.EnergyByTariffs.Add(tariff);
            }

            // The report is returned even if some tariff register reads failed, because their
            // outcomes are not checked here.
            result.Value = report;

            return result;
        }
    }
}
