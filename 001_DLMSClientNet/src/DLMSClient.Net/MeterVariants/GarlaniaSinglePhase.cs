/*
 * Drives one family of single-phase DLMS meters over a ClientDLMS connection, building on
 * BaseMeter by supplying the OBIS codes, passport reading, event journals and network readings for
 * this variant. The constructor fixes a one-element OBIS array for each current-value quantity,
 * and the inherited phase-register helpers read those arrays. GetPassportData is the stateful
 * entry point: it probes optional objects, may set IsMaxChipOnBoard, may replace _producer and
 * _inphaseAngels, and caches its result in LastPasportDataModel. GetNetworkState and GetPhaseAngle
 * therefore depend on it having run first. Meter-type names come from an embedded JSON resource
 * that maps numeric codes, stored as strings, to names.
 */
using DLMSClient.Net.DlmsEventsProfiles;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using DLMSClient.Net.Properties;
using Gurux.Common;
using Newtonsoft.Json;
using System.Text;
using Gurux.Net;

namespace DLMSClient.Net.MeterVariants
{
    public class GarlaniaSinglePhase : BaseMeter
    {
        /// <summary>
        /// В некоторых счетчиках нартис встречается сразу 2 системы счета импульсов. 
        /// Первая - расчет по средствам МТЗ (Micro), MAX - с фазовыми углами и паспортными данными в других участках
        /// </summary>
        public bool IsMaxChipOnBoard = false;

        /// <summary>
        /// Each current-value OBIS array holds exactly one code because the meter has one phase,
        /// and ReadTan relies on index 0 of _tanObis being present.
        /// </summary>
        public GarlaniaSinglePhase(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType)
        {           
            _currentValuesProfileAmperage = new[]
            {
                "1.0.11.7.0.255"
            };
            _currentValuesProfileVoltage = new[]
            {
                "1.0.12.7.0.255"
            };
            _currentValuesProfileActivePower = new[]
            {
                "1.0.1.7.0.255"
            };
            _currentValuesProfileReactivePower = new[]
            {
                "1.0.3.7.0.255"
            };
            _currentValuesProfileFullPower = new[]
            {
                "1.0.9.7.0.255"
            };
            _currentValuesProfilePowerCoefficient = new[]
            {
                "1.0.13.7.0.255"
            };
            _tanObis = new[]
            {
                "1.0.131.7.0.255"
            };
            _maxPowerObis = new[]
            {
                "1.0.15.6.0.255"
            };

            IsThersholdsSupported = true;

            IsSinglePhase = true;
        }


        /// <summary>
        /// Always returns the same fixed name with IsOk true. The crc argument is ignored;
        /// GetPassportData passes either the CRC value from its non-MAX branch or null.
        /// </summary>
        public override Response<string> GetFirmwareName(string crc = null)
        {
            return new Response<string>() { Value = "FWM_GARLANIA-100ART", IsOk = true };
        }


        /// <summary>
        /// Reverse lookup from a type name to its numeric code. It returns null when no entry has
        /// that name, otherwise it parses the key of the first entry whose value matches. The
        /// resource is deserialized twice per call, and uint.Parse throws if that key is not a
        /// plain unsigned number.
        /// </summary>
        public static uint? GetUintType(string meterType)
        {
            if (!GetMeterTypes().ContainsValue(meterType))
            {
                return null;
            }
            return uint.Parse(GetMeterTypes().First(d => d.Value == meterType).Key);
        }

        #region Values for Garlania meter

        /// <summary>
        /// Profiles are read only when the requested set maps to at least one requirement for this
        /// meter. Otherwise the response comes back with just the meter info. Each requirement is
        /// read in turn and its errors are merged, and successfully read raw profiles are collected
        /// even when others fail.
        /// </summary>
        public override ProfileReadResponse ReadEventsProfiles(EventProfileType[] profiles, CancellationToken token)
        {
            var response = new ProfileReadResponse(false)
            {
                MeterInfo = new ProfileMeterInfo()
                {
                    MeterTypeInt = MeterType,
                    Version = MeterVersion,
                    MeterType = ConvertMeterType(MeterType)
                }
            };

            var rawProfiles = new List<RawEventProfile>();

            if (profiles == null || profiles.Count() == 0)
                return response;



            var requirementsForCurrentMeter = EventProfileRequirements.GetRequirementsForGarlaniaSinglePhase(profiles);

            if (requirementsForCurrentMeter == null || requirementsForCurrentMeter.Count() == 0)
                return response;


            foreach (var requrement in requirementsForCurrentMeter)
            {
                Response<RawEventProfile> profileItem = ReadEventProfile(requrement, token);
                response.AddErrorOfComponent(profileItem);
                if (profileItem.IsOk)
                    rawProfiles.Add(profileItem.Value);
            }

            // Conversion happens only if the merged response still reports IsOk. One failed
            // profile therefore leaves Profiles unset, while the merged errors stay available to
            // the caller.
            if (response.IsOk)
            {
                response.Profiles = BaseJournalProfile.ConvertProfilesForGarlaniaSinglePhase(rawProfiles.ToArray());
            }

            return response;
        }


        /// <summary>
        /// CSV rows go through the From converter for this variant rather than the For converter
        /// used on live reads.
        /// </summary>
        public override BaseJournalProfile[] ParseProfileCsv(List<CsvProfile> data)
        {
            return BaseJournalProfile.ConvertProfilesFromGarlaniaSinglePhase(data);
        }

        /// <summary>
        /// Passport data comes from the cache filled by GetPassportData, not from a new read, so it
        /// is null or stale unless that method ran first. The remaining reads run one after
        /// another. Each failure is merged into state but does not stop later reads, so a partial
        /// state is returned.
        /// </summary>
        public override NetworkStateModel GetNetworkState(CancellationToken token)
        {
            var state = new NetworkStateModel();
            state.PassportData = LastPasportDataModel;
            state.MeterVersion = MeterVersion;

            var profileResp = GetCurrentParametersProfile(token);
            state.ParametersProfile = profileResp.Value;
            state.AddErrorOfComponent(profileResp);

            var temperature = GetTemperature(token);
            state.Temperature = temperature.Value;
            state.AddErrorOfComponent(temperature);

            // _inphaseAngels is replaced by three MAX-chip codes once GetPassportData has detected
            // that chip. The angles read here depend on whether passport data was read earlier.
            var angels = ReadPhaseRegisters(_inphaseAngels, token);
            state.InphaseAngles = angels.Value;
            state.AddErrorOfComponent(angels);

            var tanResponse = ReadPhaseRegisters(_tanObis, token);
            state.Tan = tanResponse.Value;
            state.AddErrorOfComponent(tanResponse);

            // Only this read passes the extra 0.001 argument to ReadPhaseRegisters.
            var maxValues = ReadPhaseRegisters(_maxPowerObis, token, 0.001);
            state.MaxPower = maxValues.Value;
            state.AddErrorOfComponent(maxValues);

            var trCoeficientResponse = GetTransformationCoefficentVoltage(token);
            state.TransformationCoefficentVoltage = trCoeficientResponse.Value;
            state.AddErrorOfComponent(trCoeficientResponse);

            var trCoeficientResponseCurrent = GetTransformationCoefficentAmperage(token);
            state.TransformationCoefficentAmperage = trCoeficientResponseCurrent.Value;
            state.AddErrorOfComponent(trCoeficientResponseCurrent);

            return state;
        }

        /// <summary>
        /// Five fixed OBIS reads. Each value is assigned even when its read failed, so a failed
        /// field holds whatever Value that response carries, and the failure shows only through the
        /// merged errors. The reactive read uses the same code as _tanObis.
        /// </summary>
        public override Response<CurrentQuality> GetNetworkQuality(CancellationToken token)
        {
            var quality = new Response<CurrentQuality>() { Value = new CurrentQuality() };

            var reac = Client.ReadRegister<double>("1.0.131.7.0.255", token);
            quality.AddErrorOfComponent(reac);
            quality.Value.CurrentReactive = reac.Value;

            var time = Client.ReadRegister<uint>("1.0.131.43.0.255", token);
            quality.AddErrorOfComponent(time);
            quality.Value.CurrentDuration = time.Value;

            var timeZone = Client.ReadData<byte>("0.0.96.14.1.255", token);
            quality.AddErrorOfComponent(timeZone);
            quality.Value.CurrentDayZone = timeZone.Value;

            var positiveDeviation = Client.ReadRegister<double>("1.128.1.24.0.255", token);
            quality.AddErrorOfComponent(positiveDeviation);
            quality.Value.PositiveDeviationPhaseA = positiveDeviation.Value;


            var negativeDeviation = Client.ReadRegister<double>("1.128.2.24.0.255", token);
            quality.AddErrorOfComponent(negativeDeviation);
            quality.Value.NegativeDeviationPhaseA = negativeDeviation.Value;

            return quality;
        }


        /// <summary>
        /// Uses only element 0 of the phase-register result because _tanObis has a single code.
        /// When the merged response is not IsOk, Summ keeps its default.
        /// </summary>
        public override Response<Tan> ReadTan(CancellationToken token)
        {
            var responseOfCommand = new Response<Tan>();
            responseOfCommand.Value = new Tan();
            var first = ReadPhaseRegisters(_tanObis, token);
            responseOfCommand.AddErrorOfComponent(first);
            if (responseOfCommand.IsOk)
            {
                responseOfCommand.Value.Summ = first.Value[0];
            }
            return responseOfCommand;
        }


        /// <summary>
        /// Looks up the decimal text of the device code in the resource map. An unknown code falls
        /// back to DataHelper.IntToHex of the value cast to int. Any exception, such as a resource
        /// that fails to parse, is written to the console and null is returned.
        /// </summary>
        public override string ConvertMeterType(uint valueFromDevice)
        {
            string result = null;
            try
            {
                var dict = GetMeterTypes();
                if (dict.ContainsKey(valueFromDevice.ToString()))
                    result = dict[valueFromDevice.ToString()];
                else
                    result = DataHelper.IntToHex((int)valueFromDevice);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }


        /// <summary>
        /// Reads only the first angle code, which becomes the first MAX-chip code after
        /// GetPassportData has replaced the array. IaUa is assigned even if the read failed.
        /// </summary>
        public override Response<PhaseAngles> GetPhaseAngle(CancellationToken token)
        {
            var responseOfCommand = new Response<PhaseAngles>();
            responseOfCommand.Value = new PhaseAngles();
            var first = Client.ReadRegister<double>(this._inphaseAngels[0], token);
            responseOfCommand.AddErrorOfComponent(first);
            responseOfCommand.Value.IaUa = first.Value;
            return responseOfCommand;
        }

        #endregion

        #region Type parsing

        /// <summary>
        /// Decodes the embedded resource as UTF-8 JSON into a code-to-name map on every call. Keys
        /// are codes as decimal strings, so lookups go through uint.ToString().
        /// </summary>
        private static Dictionary<string, string> GetMeterTypes()
        {
            var text = Encoding.UTF8.GetString(Resources.GarlaniaSinglePhaseMeterType);
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
        }

        /// <summary>
        /// True only for codes present as keys in the resource map. Unlike ConvertMeterType, a
        /// parse failure here propagates as an exception.
        /// </summary>
        public static bool CheckType(uint meterType)
        {
            return GetMeterTypes().ContainsKey(meterType.ToString());
        }

        #endregion

        #region ImpulseOutputs
        /// <summary>
        /// The byte read is wrapped whether or not the read succeeded, so a failed read yields an
        /// output state built from the response's Value.
        /// </summary>
        public override IImpulseOutputs ReadImpulseOutputState(CancellationToken token)
        {
            var activeImpulse = Client.ReadData<byte>("0.0.96.4.2.255", token);
            return new GarlaniaSinglePhaseImpulseOutput(activeImpulse.Value);
        }


        /// <summary>
        /// Supplies an output object built from the constant 1, without contacting the meter.
        /// </summary>
        public override IImpulseOutputs GetAllImpulseOutputs()
        {
            return new GarlaniaSinglePhaseImpulseOutput(1);
        }
        #endregion

        #region PassportData
        /// <summary>
        /// Each optional object is read only if the client reports its OBIS as present, and each
        /// result is stored under its passport field. The whole body is wrapped, so an exception
        /// marks the result not OK but keeps the fields added so far. The result is cached in
        /// LastPasportDataModel either way, which GetNetworkState reads.
        /// </summary>
        public override PassportDataModel GetPassportData(CancellationToken token)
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
                    // CurrentSerial is set to 1 whenever the serial object exists, whatever the
                    // serial read returned.
                    CurrentSerial = 1;
                }

                if (Client.IsObjectWithObisExsists(_meterTypeObis))
                {
                    var meterType = GetMeterType(token);
                    result.AddObject(PassportDataModel.PassportDataField.MeterType, meterType);
                }

                if (Client.IsObjectWithObisExsists(_productionDateObis))
                {
                    var response = GetProductionDate(token);
                    try
                    {
                        // Day, month and year are joined with dots without zero padding. If
                        // building the string throws, the raw date response is stored instead.
                        var dateResult = $"{response.Value.Day}.{response.Value.Month}.{response.Value.Year}";
                        result.AddObject(PassportDataModel.PassportDataField.ProductionDate, new Response<string>() { Value = dateResult });
                    }
                    catch (Exception)
                    {
                        result.AddObject(PassportDataModel.PassportDataField.ProductionDate, response);
                    }
                }

                if (Client.IsObjectWithObisExsists(_platformVersionObis))
                {
                    // The platform object is taken as a raw byte array, decoded as Windows-1251
                    // text and stripped of NUL padding before the marker check. A value that is
                    // not a byte array makes the cast throw, which ends the method through the
                    // outer catch.
                    byte[] platformArray = (byte[])GetPlatformVersion(token).Value;
                    Encoding windows1251 = Encoding.GetEncoding("windows-1251");
                    string platform = windows1251.GetString(platformArray).Replace("\0", "");
                    // A matching platform marks the meter as carrying the MAX chip and adds both
                    // transformation coefficients. Nothing here sets IsMaxChipOnBoard back to
                    // false, so it stays true for later calls on this instance.
                    if (platform.Contains("MELMEVAN"))
                    {
                        result.AddObject(PassportDataModel.PassportDataField.Transformator_current,
                            new Response<string>{ Value = (GetTransformationCoefficentAmperage(token)).Value.ToString() });
                        result.AddObject(PassportDataModel.PassportDataField.Transformator_voltage,
                            new Response<string>{ Value = (GetTransformationCoefficentVoltage(token)).Value.ToString() });
                        IsMaxChipOnBoard = true;
                    }
                    // The producer code is switched whenever the platform object exists,
                    // regardless of the marker, so the producer check below probes this code
                    // instead.
                    _producer = "0.0.96.1.3.255";
                }
                // This must run before any angle read, because GetNetworkState and GetPhaseAngle
                // pick up these three codes afterwards.
                if (IsMaxChipOnBoard)
                    _inphaseAngels = new[] { "1.0.81.7.4.255", "1.0.81.7.51.255", "1.0.81.7.62.255" };
                if (Client.IsObjectWithObisExsists(_producer))
                    result.AddObject(PassportDataModel.PassportDataField.Producer, GetProducer(token));
                else
                {
                    // Without a producer object, the producer is inferred by comparing the raw
                    // software-version text with one fixed byte string. On a match, a fixed name
                    // is stored.
                    var version = GetSoftwareVersion(token).Value;
                    if (GetSoftwareVersion(token).Value.RawValue.Equals("C7 E0 E2 EE E4 20 CD E0 F0 F2 E8 F1"))
                    {
                        result.AddObject(PassportDataModel.PassportDataField.Producer, new Response<string> { Value="ЗАВОД НАРТИС" });
                    }
                }
                
                if (Client.IsObjectWithObisExsists(_spodesVersion))
                    result.AddObject(PassportDataModel.PassportDataField.SpodesVersion, GetSpodesVersion(token));

                if (Client.IsObjectWithObisExsists(_spodesExtendedVersion))
                    result.AddObject(PassportDataModel.PassportDataField.SpodesExtendedVersion, GetSpodesExtendedVersion(token));

                // The two software-version branches are exclusive on IsMaxChipOnBoard, so each
                // call fills SoftwareVersion at most once. On this branch the PU and MI versions
                // are also kept in fields, and the metrological version is added only when the
                // response says it is needed.
                if (!IsMaxChipOnBoard && Client.IsObjectWithObisExsists(_softwareObis))
                {
                    var softwareResponse = GetSoftwareVersion(token);

                    var fullSoftware = new Response<string>
                    {
                        IsOk = softwareResponse.IsOk,
                        Errors = softwareResponse.Errors,
                        Value = softwareResponse.Value.PuVersionString
                    };
                    result.AddObject(PassportDataModel.PassportDataField.SoftwareVersion, fullSoftware);


                    _puVersion = softwareResponse.Value.PuVersion;
                    _miVersion = softwareResponse.Value.MiVersion;

                    if (softwareResponse.Value.NeedMiVersion)
                    {
                        var softwareVersonResponse = new Response<string>
                        {
                            IsOk = softwareResponse.IsOk,
                            Errors = softwareResponse.Errors,
                            Value = softwareResponse.Value.MiVersion.ToString()
                        };
                        result.AddObject(PassportDataModel.PassportDataField.MetrologicalSoftwareVersion, softwareVersonResponse);
                    }
                }
                // On the MAX path the metrological version is read directly as a string from its
                // own object, without an existence check. The ordinary version string goes to
                // SoftwareVersion.
                if (IsMaxChipOnBoard)
                {
                    var metres = Client.ReadData<string>(_metrologicalSoftwareObis, token);

                    result.AddObject(PassportDataModel.PassportDataField.MetrologicalSoftwareVersion, new Response<string>()
                    {
                        IsOk = metres.IsOk,
                        Errors = metres.Errors,
                        Value = metres.Value
                    });

                    var insifnicantSoftwareResponse = GetSoftwareVersion(token);

                    result.AddObject(PassportDataModel.PassportDataField.SoftwareVersion, new Response<string>()
                    {
                        IsOk = insifnicantSoftwareResponse.IsOk,
                        Errors = insifnicantSoftwareResponse.Errors,
                        Value = insifnicantSoftwareResponse.Value.PuVersionString
                    });
                }
                if (Client.IsObjectWithObisExsists(_currentTariff))
                {
                    var currentTariffResponse = GetCurrentTariff(token);
                    result.AddObject(PassportDataModel.PassportDataField.CurrentTariff, currentTariffResponse);
                }
                Response<string> crcObject = null;
                // The MAX path reads two parameter hashes as unsigned integers and formats each
                // with DataHelper.IntToHex. A failed read still adds its field, with a null Value,
                // and crcObject stays null on this path.
                if (IsMaxChipOnBoard)
                {
                    var crcMax = new Response<string>();
                    var parametersHash = Client.ReadData<uint>("0.0.128.3.1.255", token);
                    if (parametersHash.IsOk)
                    {
                        crcMax.Value = DataHelper.IntToHex((int)parametersHash.Value, false);
                    }
                    result.AddObject(PassportDataModel.PassportDataField.CRC, crcMax);

                    var crcInsignificiant = new Response<string>();
                    var parametersHash_insignificiant = Client.ReadData<uint>("0.0.96.1.128.255", token);
                    if (parametersHash_insignificiant.IsOk)
                    {
                        crcInsignificiant.Value = DataHelper.IntToHex((int)parametersHash_insignificiant.Value, false);
                    }
                    result.AddObject(PassportDataModel.PassportDataField.CRC_insignificant, crcInsignificiant);
                }
                else if (Client.IsObjectWithObisExsists(_crc))
                {
                    // When this instance is actually one of the KF meter classes, that class's own
                    // GetCRC is called; otherwise the inherited one is used.
                    if (this is KFThreePhase)
                        crcObject = (this as KFThreePhase).GetCRC(token);
                    else if (this is KFSinglePhase)
                        crcObject = (this as KFSinglePhase).GetCRC(token);
                    else
                        crcObject = GetCRC(token);
                    result.AddObject(PassportDataModel.PassportDataField.CRC, crcObject);
                }

                // Receives a CRC value only from the non-MAX branch; otherwise it receives null.
                result.AddObject(PassportDataModel.PassportDataField.FirmwareName, GetFirmwareName(crcObject?.Value));

                if (Client.IsObjectWithObisExsists(_software_insignificant))
                {
                    result.AddObject(PassportDataModel.PassportDataField.SoftwareVersion_insignificant, GetSoftwareVersion_insignificant(token));
                }
            }
            catch
            {
                result.IsOk = false; ;
            }

            LastPasportDataModel = result;
            return result;
        }

        /// <summary>
        /// Returns the raw object, which GetPassportData casts to a byte array.
        /// </summary>
        public Response<object> GetPlatformVersion(CancellationToken token)
        {
            return Client.ReadData(_platformVersionObis, token);
        }

        /// <summary>
        /// Reads the metrological object as a uint and renders its two low bytes as major.minor,
        /// with the minor part padded to two digits. BitConverter follows machine byte order: on a
        /// little-endian machine, 261 (0x0105) gives bytes 5 and 1 and the string "1.05". A failed
        /// read returns its errors with no value.
        /// </summary>
        public virtual Response<string> GetIinsignificantSoftwareVersionByMetrologicalObis(CancellationToken token)
        {
            var metrologicalSoftware = Client.ReadData<uint>(_metrologicalSoftwareObis, token);
            if (!metrologicalSoftware.IsOk)
                return new Response<string>()
                {
                    IsOk = metrologicalSoftware.IsOk,
                    Errors = metrologicalSoftware.Errors
                };

            var ins_Software_Bytes = BitConverter.GetBytes(metrologicalSoftware.Value);

            var val = string.Format("{0}.{1}", ins_Software_Bytes[1], ins_Software_Bytes[0].ToString("D2"));

            return new Response<string>()
            {
                IsOk = metrologicalSoftware.IsOk,
                Errors = metrologicalSoftware.Errors,
                Value = val
            };
        }

        #endregion

        #region Private
        /// <summary>
        /// Looks up the profile among the client's parsed objects by logical name, reads its
        /// capture columns, then reads attribute 2 to get the rows as object arrays. Each row
        /// becomes a unit holding clock, work time, event code and any extra attributes, each found
        /// by OBIS among the columns.
        /// </summary>
        protected override Response<RawEventProfile> ReadEventProfile(EventProfileRequirements requirement, CancellationToken token)
        {
            var response = new Response<RawEventProfile>();

            // A missing profile is reported through AddError before any meter read, and no Value
            // is set.
            var profile = Client.ParsedObjects.FindByLN(Gurux.DLMS.Enums.ObjectType.ProfileGeneric, requirement.Obis) as GXDLMSProfileGeneric;
            if (profile == null)
            {
                response.AddError("Профиль " + requirement.Obis + " не найден");
                return response;
            }
            response.Value = new RawEventProfile(requirement);

            var columns = Client.ReadCollumns(profile, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;

            var values = Client.GetUpdatedValue(new MeterObject(profile, 2), token) as object[][];

            foreach (var objects in values)
            {
                try
                {
                    var newProfileItem = new RawEventProfileUnit();

                    newProfileItem.DateTime = GetValueForProfile<GXDateTime>(columns, objects, "0.0.1.0.0.255");
                    newProfileItem.WorkTime = GetValueForProfile<uint>(columns, objects, "0.0.96.8.0.255");
                    newProfileItem.Value = GetValueForProfile<byte>(columns, objects, requirement.EventCodeObis);
                    newProfileItem.AdditionalAtributes = new Dictionary<string, object>();

                    if (requirement.AdditionalAtributes != null && requirement.AdditionalAtributes.Count() > 0)
                    {
                        // Dictionary.Add throws on a repeated key, which lands in the catch below
                        // and drops that row.
                        foreach (var key in requirement.AdditionalAtributes)
                            newProfileItem.AdditionalAtributes.Add(key, GetValueForProfile(columns, objects, key));
                    }
                    response.Value.Units.Add(newProfileItem);
                }
                catch (Exception)
                {
                    // Any row whose values cannot be extracted is skipped silently, so the unit
                    // count can be lower than the row count.
                    continue;
                }
            }
            // Units are sorted by DateTime, so callers receive events in time order whatever order
            // the buffer returned.
            if(response?.Value?.Units!=null)
                response.Value.Units = response.Value.Units.OrderBy(val => val.DateTime).ToList();
            return response;
        }
        #endregion
    }
}
