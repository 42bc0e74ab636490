using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;
using System.Threading;
using DLMSClient.Net.DlmsEventsProfiles;
using Newtonsoft.Json;

namespace DLMSClient.Net.MeterVariants
{
    public class MELMEVANSinglePhase : GarlaniaSinglePhase
    {
        public bool IsMaxChipOnBoard = false;

        public MELMEVANSinglePhase(ClientDLMS dlmsClient, uint meterType) : base(dlmsClient, meterType)
        {
            _softwareObis = "0.0.96.1.3.255";
            _producer = "0.0.96.1.3.255";
            _crc = "0.0.96.1.128.255";
            _puFirmwareObis = "0.0.44.0.1.255";
            
            _currentValuesProfileAmperage = new string[] { "1.0.11.7.0.255" };
            _currentValuesProfileVoltage = new string[] { "1.0.12.7.0.255" };
            _currentValuesProfileActivePower = new string[] { "1.0.1.7.0.255" };
            _currentValuesProfileReactivePower = new string[] { "1.0.3.7.0.255" };
            _currentValuesProfileFullPower = new string[] { "1.0.9.7.0.255" };
            _currentValuesProfilePowerCoefficient = new string[] { "1.0.13.7.0.255" };

            _tanObis = new string[] { "1.0.131.7.0.255" };
            _maxPowerObis = new string[] { "1.0.15.6.0.255" };

            IsThersholdsSupported = true;
            IsDayZonesSupported = true;
            IsSinglePhase = true;
        }

        public override Response<string> GetFirmwareName(string crc = null)
        {
            return new Response<string>() { Value = "FWM_GARLANIA-100ART", IsOk = true };
        }


        public static uint? GetUintType(string meterType)
        {
            if (!(GetMeterTypes().ContainsValue(meterType))) return null;
            return uint.Parse(GetMeterTypes().First(d => d.Value == meterType).Key);
        }

        public override ProfileReadResponse ReadEventsProfiles(EventProfileType[] profiles, CancellationToken token)
        {
            ProfileReadResponse response = new ProfileReadResponse(false);
            response.MeterInfo = new ProfileMeterInfo() { MeterTypeInt = MeterType, Version = MeterVersion, MeterType = ConvertMeterType(MeterType) };
            List<RawEventProfile> temp = new List<RawEventProfile>();

            

            if (profiles == null || profiles.Count() == 0) return response;

            IEnumerable<EventProfileRequirements> requirements = EventProfileRequirements.GetRequirementsForGarlaniaSinglePhase(profiles);

            if (requirements == null || requirements.Count() == 0) return response;

             

            

            foreach (EventProfileRequirements profile in requirements)
            {
                 

                Response<RawEventProfile> result = ReadEventProfile(profile, token);
                response.AddErrorOfComponent(result);

                if (result.IsOk) temp.Add(result.Value);
            }


            


            if (response.IsOk) response.Profiles = BaseJournalProfile.ConvertProfilesForGarlaniaSinglePhase(temp.ToArray());
            
            return response;



        }

        public override BaseJournalProfile[] ParseProfileCsv(List<CsvProfile> data)
        {
            return BaseJournalProfile.ConvertProfilesFromGarlaniaSinglePhase(data);
        }

        public override NetworkStateModel GetNetworkState(CancellationToken token)
        {
            NetworkStateModel model = new NetworkStateModel();

            model.PassportData = LastPasportDataModel;
            model.MeterVersion = MeterVersion;

            Response<CurrentParametersProfile> parametrs = GetCurrentParametersProfile(token);
            model.ParametersProfile = parametrs.Value;
            model.AddErrorOfComponent(parametrs);

            Response<double?> angleResponse = ReadRegisterDouble("1.0.81.7.40.255", token, scaler: 1);
            model.InphaseAngles = new double?[] { angleResponse.Value };

            model.Tan = new double?[] { ReadRegisterDouble("1.0.131.7.0.255", token, scaler: 0.001).Value };

            Response<double?[]> maxPower = ReadPhaseRegisters(_maxPowerObis, token, 1e-5);
            model.MaxPower = maxPower.Value;
            model.AddErrorOfComponent(maxPower);

            var transformationCoef = GetTransformationCoefficentVoltage(token);
            model.TransformationCoefficentVoltage = transformationCoef.Value;
            model.AddErrorOfComponent(transformationCoef);

            transformationCoef = GetTransformationCoefficentAmperage(token);
            model.TransformationCoefficentAmperage = transformationCoef.Value;
            model.AddErrorOfComponent(transformationCoef);

            return model;
        }

        public override Response<CurrentParametersProfile> GetCurrentParametersProfile(CancellationToken token)
        {
            Response<DlmsProfile> profileResponse = Client.ReadProfile(_currentValuesProfile, _currentValuesProfileScaler, token);

            if (!profileResponse.IsOk) return new Response<CurrentParametersProfile>(profileResponse);

            DlmsProfile profile = profileResponse.Value;

            CurrentParametersProfileExtended model = new CurrentParametersProfileExtended();

            model.Amperage = profile.GetValues(_currentValuesProfileAmperage, 0);
            model.Voltage = profile.GetValues(_currentValuesProfileVoltage, 0);

            if (model?.Voltage?[0] < 0.3 && model?.Voltage?[0] > 0.19) model.Voltage[0] *= 1000;

            model.ActivePower = profile.GetValues(_currentValuesProfileActivePower, -3);
            model.ReactivePower = profile.GetValues(_currentValuesProfileReactivePower, -3);
            model.FullPower = profile.GetValues(_currentValuesProfileFullPower, -3);

            
            model.PowerCoefficient = profile.GetValues(_currentValuesProfilePowerCoefficient, 0);
            model.InphaseVoltage = profile.GetValues(_currentValuesProfileInphaseVoltage, 0);

            model.Frequency = profile.GetDoubleValue(_currentValuesProfileFrequency, 0);

            model.UaUbAngle = profile.GetDoubleValue("1.0.81.7.10.255", 0);

            model.UaUcAngle = profile.GetDoubleValue("1.0.81.7.20.255", 0);

            model.ZeroWireAmperage = profile.GetDoubleValue("1.0.91.7.0.255", 0);

            model.DifferentialCurrent = profile.GetDoubleValue("1.0.91.7.131.255", 0);



            return new Response<CurrentParametersProfile>() { Value = model };
        }

        public override Response<CurrentQuality> GetNetworkQuality(CancellationToken token)
        {
            Response<CurrentQuality> result = new Response<CurrentQuality>() { Value = new CurrentQuality() };

            var energy = Client.ReadRegister<double>("1.0.131.7.0.255", token);
            result.AddErrorOfComponent(energy);
            result.Value.CurrentReactive = energy.Value;

            var activationDurationEnergy = Client.ReadRegister<uint>("1.0.131.43.0.255", token);
            result.AddErrorOfComponent(activationDurationEnergy);
            result.Value.CurrentDuration = activationDurationEnergy.Value;

            var dayZone = Client.ReadData<byte>("0.0.96.14.1.255", token);
            result.AddErrorOfComponent(dayZone);
            result.Value.CurrentDayZone = dayZone.Value;

            var sumDeviation = Client.ReadRegister<double>("1.128.1.24.0.255", token);
            result.AddErrorOfComponent(sumDeviation);
            result.Value.PositiveDeviationPhaseA = sumDeviation.Value;

            var sumNegativeDeviation = Client.ReadRegister<double>("1.128.2.24.0.255", token);
            result.AddErrorOfComponent(sumNegativeDeviation);
            result.Value.NegativeDeviationPhaseA = sumNegativeDeviation.Value;



            return result;


        }

        public override Response<Tan> ReadTan(CancellationToken token)
        {
            Response<Tan> response = new Response<Tan>();

            response.Value = new Tan();


            Response<double?[]> result = ReadPhaseRegisters(_tanObis, token);

            response.AddErrorOfComponent(result);


            if (response.IsOk)
            {
                response.Value.Summ = result.Value[0];
            }

            return response;
        }

        public override string ConvertMeterType(uint valueFromDevice)
        {
            string result = null;

            try
            {
                Dictionary<string, string> garlania = GetMeterTypes();

                if (garlania.ContainsKey(valueFromDevice.ToString())) result = garlania[valueFromDevice.ToString()];
                else result = DataHelper.IntToHex((int)valueFromDevice);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return result;
        }

        public override Response<PhaseAngles> GetPhaseAngle(CancellationToken token)
        {
            Response<PhaseAngles> result = new Response<PhaseAngles>();
            result.Value = new PhaseAngles();

            var resolt1 = Client.ReadRegister<double>(_inphaseAngels[0], token);
            result.AddErrorOfComponent(resolt1);
            result.Value.IaUa = resolt1.Value;

            return result;
        }

        private static Dictionary<string, string> GetMeterTypes()
        {
            var data = Encoding.UTF8.GetString(Properties.Resources.GarlaniaSinglePhaseMeterType);

            var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(data);

            return result;
        }

        public static bool CheckType(uint meterType)
        {
            return GetMeterTypes().ContainsKey(meterType.ToString());
        }

        public override IImpulseOutputs ReadImpulseOutputState(CancellationToken token)
        {

            Response<byte> response = Client.ReadData<byte>("0.0.96.4.2.255", token);
            return new GarlaniaSinglePhaseImpulseOutput(response.Value);
        }

        public override IImpulseOutputs GetAllImpulseOutputs()
        {
            return new GarlaniaSinglePhaseImpulseOutput(0x0001);
        }

        public override PassportDataModel GetPassportData(CancellationToken token)
        {
            PassportDataModel response = new PassportDataModel();

            try
            {
                if (Client.IsObjectWithObisExsists(_clockDateObis)) response.AddObject<GXDateTime>(PassportDataModel.PassportDataField.Clock, GetClock(token));

                if (Client.IsObjectWithObisExsists(_serialObis))
                {
                    var temp = GetSerial(token);
                    response.AddObject(PassportDataModel.PassportDataField.Serial, temp);
                    CurrentSerial = 1;
                }

                if (Client.IsObjectWithObisExsists(_meterTypeObis))
                {
                    var temp = GetMeterType(token);
                    response.AddObject(PassportDataModel.PassportDataField.MeterType, temp);
                }


                if (Client.IsObjectWithObisExsists(_productionDateObis))
                {
                    Response<DateTime> temp = GetProductionDate(token);
                    try
                    {
                        string date = string.Format("{0}.{1}.{2}", temp.Value.Day, temp.Value.Month, temp.Value.Year);
                        response.AddObject(PassportDataModel.PassportDataField.ProductionDate, new Response<string>() { Value = date });
                    }
                    catch (Exception) { response.AddObject(PassportDataModel.PassportDataField.ProductionDate, temp); }
                }

                IsMaxChipOnBoard = true;
                _inphaseAngels = new string[] { "1.0.81.7.4.255", "1.0.81.7.51.255", "1.0.81.7.62.255" };
                response.AddObject(PassportDataModel.PassportDataField.Producer, new Response<string>() { Value = "ЗАВОД НАРТИС" });

                var smartVerion = GetSoftwareVersion(token).Value;

                if (GetSoftwareVersion(token).Value.RawValue.Equals("C7 E0 E2 EE E4 20 CD E0 F0 F2 E8 F1"))
                { response.AddObject(PassportDataModel.PassportDataField.Producer, new Response<string>() { Value = "ЗАВОД НАРТИС" }); }

                if (Client.IsObjectWithObisExsists(_spodesVersion)) response.AddObject(PassportDataModel.PassportDataField.SpodesVersion, GetSpodesVersion(token));

                if (Client.IsObjectWithObisExsists(_spodesExtendedVersion)) response.AddObject(PassportDataModel.PassportDataField.SpodesExtendedVersion, GetSpodesExtendedVersion(token));

                response.AddObject(PassportDataModel.PassportDataField.MetrologicalSoftwareVersion, GetMetrologicalSoftwareVersion(token));

                var s = GetSoftwareVersion(token);

                response.AddObject(PassportDataModel.PassportDataField.SoftwareVersion, new Response<string>() { IsOk = s.IsOk, Errors = s.Errors, Value = s.Value.PuVersionString });


                if (Client.IsObjectWithObisExsists(_currentTariff))
                {
                    Response<string> tariff = GetCurrentTariff(token);
                    response.AddObject(PassportDataModel.PassportDataField.CurrentTariff, tariff);
                }


                if (Client.IsObjectWithObisExsists(_transformationCoefficentAmperage)) response.AddObject(PassportDataModel.PassportDataField.TransformatonCoeficentAmperage, GetTransformationCoefficentAmperage(token));
                if (Client.IsObjectWithObisExsists(_transformationCoefficentVoltage)) response.AddObject(PassportDataModel.PassportDataField.TransformatonCoeficentVoltage, GetTransformationCoefficentVoltage(token));

                Response<string> crcStr = new Response<string>();

                Response<uint> crcResult = Client.ReadData<uint>("0.0.128.3.1.255", token);

                if (crcResult.IsOk)
                {
                    crcStr.Value = DataHelper.IntToHex((int)crcResult.Value, false);
                }

                response.AddObject(PassportDataModel.PassportDataField.CRC, crcStr);

                Response<string> puCrcStr = new Response<string>();

                Response<uint> puCrcResult = Client.ReadData<uint>("0.0.96.1.128.255", token);

                if (puCrcResult.IsOk)
                {
                    puCrcStr.Value = DataHelper.IntToHex((int)puCrcResult.Value, false);
                }

                response.AddObject(PassportDataModel.PassportDataField.CRC_insignificant, puCrcStr);

                response.AddObject(PassportDataModel.PassportDataField.FirmwareName, GetFirmwareName());

                if (Client.IsObjectWithObisExsists(_software_insignificant))
                {
                    response.AddObject(PassportDataModel.PassportDataField.SoftwareVersion_insignificant, GetSoftwareVersion_insignificant(token));
                }

            }
            catch
            {
                response.IsOk = false;
            }


            LastPasportDataModel = response;

            return response;
        }

        public Response<object> GetPlatformVersion(CancellationToken token)
        {
            return Client.ReadData(_platformVersionObis, token);
        }

        public virtual Response<string> GetIinsignificantSoftwareVersionByMetrologicalObis(CancellationToken token)
        {
            var result = Client.ReadData<uint>(_metrologicalSoftwareObis, token);

            if (!result.IsOk) return new Response<string>() { IsOk = result.IsOk, Errors = result.Errors };

            byte[] temp = BitConverter.GetBytes(result.Value);
            string value = string.Format("{0}.{1}", temp[1], temp[0].ToString("D2"));

            return new Response<string>() { IsOk = result.IsOk, Errors = result.Errors, Value = value };
        }

        protected override Response<RawEventProfile> ReadEventProfile(EventProfileRequirements requirement, CancellationToken token)
        {


            Response<RawEventProfile> response = new Response<RawEventProfile>();

            var profile = Client.ParsedObjects.FindByLN(ObjectType.ProfileGeneric, requirement.Obis) as GXDLMSProfileGeneric;

            if (profile == null)
            {
                response.AddError(string.Format("Профиль {0} не найден", requirement.Obis));
                return response;
            }

            response.Value = new RawEventProfile(requirement);

            var columns = Client.ReadCollumns(profile, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;

            var value = Client.GetUpdatedValue(new MeterObject(profile, 2), token) as object[][];

            foreach (var unit in value)
            {
                try
                {
                    RawEventProfileUnit profileUnit = new RawEventProfileUnit();

                    profileUnit.DateTime = GetValueForProfile<GXDateTime>(columns, unit, "0.0.1.0.0.255");
                    profileUnit.WorkTime = GetValueForProfile<UInt32>(columns, unit, "0.0.96.8.0.255");
                    profileUnit.Value = GetValueForProfile<byte>(columns, unit, requirement.EventCodeObis);

                    profileUnit.AdditionalAtributes = new Dictionary<string, object>();

                    if (!(requirement.AdditionalAtributes == null || requirement.AdditionalAtributes.Count() == 0))
                    {
                        foreach (var atribute in requirement.AdditionalAtributes)
                            profileUnit.AdditionalAtributes.Add(atribute, GetValueForProfile(columns, unit, atribute));
                    }

                    response.Value.Units.Add(profileUnit);


                }
                catch (Exception) { }
            }

            if (response?.Value?.Units != null) 
                response.Value.Units = response.Value.Units.OrderBy(val => val.DateTime).ToList();

            return response;
        }

        public override Response<uint> GetSerial(CancellationToken token)
        {
            var result = Client.ReadData<string>(_serialObis, token);

            if (result.IsOk)
            {
                uint? serial = null;
                try
                {
                    serial = uint.Parse(result.Value);
                }
                catch (Exception)
                {
                    serial = 1;
                }
                return new Response<uint>() { IsOk = true, Value = (uint)serial };
            }
            else
                return new Response<uint>() { IsOk = false, Errors = result.Errors };
        }

        public override Response<uint> GetTransformationCoefficentAmperage(CancellationToken token)
        {
            Response<uint> result = Client.ReadData<uint>(_transformationCoefficentAmperage, token);
            return new Response<uint>() { Value = result.Value, Errors = result.Errors, IsOk = result.IsOk };
        }

        public override Response<uint> GetTransformationCoefficentVoltage(CancellationToken token)
        {
            Response<uint> result = Client.ReadData<uint>(_transformationCoefficentVoltage, token);
            return new Response<uint>() { Value = result.Value, Errors = result.Errors, IsOk = result.IsOk };
        }

        public override Response<string> GetMetrologicalSoftwareVersion(CancellationToken token)
        {
            var result = Client.ReadData<uint>(_metrologicalSoftwareObis, token);

            if (!result.IsOk) return new Response<string>() { IsOk = result.IsOk, Errors = result.Errors };

            byte[] temp = BitConverter.GetBytes(result.Value);
            string value = string.Format("{0}.{1}", temp[3], temp[2].ToString("D2"));

            return new Response<string>() { IsOk = result.IsOk, Errors = result.Errors, Value = value };

        }

        public override Response<SoftwareVersion> GetSoftwareVersion(CancellationToken token)
        {
            var result = Client.ReadData<string>(_softwareObis, token);
            return new Response<SoftwareVersion>() { IsOk = result.IsOk, Errors = result.Errors, Value = new SoftwareVersion(result.Value) };
        }

        public override Response<string> GetProducer(CancellationToken token)
        {
            return Client.ReadData<string>(_producer, token);
        }

        public override Response<string> GetCRC(CancellationToken token)
        {
            var result = Client.ReadData<string>(_crc, token);

            if (result.Errors.Count > 0 && result.Errors[0].Contains("Полученный System.Byte[]"))
            {
                Response<byte[]> crcResult = Client.ReadData<byte[]>(_crc, token);

                StringBuilder temp = new StringBuilder();

                for (int i =0; i < crcResult.Value.Length; i++)
                {
                    temp.Append(crcResult.Value[i].ToString("X2"));
                    temp.Append(" ");
                }

                return new Response<string>() { IsOk = true, Errors = null, Value = temp.ToString() };
            }
             
            if (!result.IsOk) return new Response<string>() { IsOk = result.IsOk, Errors = result.Errors };

            return new Response<string>() { IsOk = result.IsOk, Errors = result.Errors, Value = result.Value };

        }


        public override Response<string> GetMeterType(CancellationToken token)
        {
            var result = Client.ReadData<UInt32>(_meterTypeObis, token);
            return new Response<string>() { IsOk = result.IsOk, Errors = result.Errors, Value = ConvertMeterType(result.Value) };

        }

        public byte[] StingToArray(string str)
        {
            // Удаление пробелов в код при чтении
            str = str.Replace("\n", String.Empty).Replace("\r", String.Empty).Replace(" ", String.Empty);
            byte[] raw = new byte[str.Length / 2];

            for (int i = 0; i < str.Length; i += 2)
            {
                raw[i / 2] = Convert.ToByte(str.Substring(i, 2), 16);
            }

            return raw;
        }

        public string StringToAsc(string str)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(str);

            string hexString = string.Empty;
            foreach (byte b in bytes)
            {
                hexString += b.ToString("x2");
            }

            return hexString;
        }

    }
}
