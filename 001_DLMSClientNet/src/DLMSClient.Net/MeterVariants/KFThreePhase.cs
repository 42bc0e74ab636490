/*
 * Adapts the single-phase meter logic to a three-phase meter on the same client. The constructor
 * runs the base constructor, points the inherited OBIS fields at three-phase codes and switches
 * the shared client into Spodes3 mode, so every read method below uses these codes. Each read goes
 * through Client (ReadData, ReadRegister, ReadExtendedRegister, ReadProfile), and the result is
 * copied into a new Response. GetEnergyReport stops at the first failed component, while
 * GetNetworkState keeps reading after failures and gathers each component's errors with
 * AddErrorOfComponent.
 */
using System;
using System.Threading;
using DLMSClient.Net;
using Gurux.DLMS;
using Gurux.DLMS.Objects;

namespace DLMSClient.Net.MeterVariants
{
    public class KFThreePhase : KFSinglePhase
    {
        /// <summary>
        /// Runs after the base constructor, so these assignments replace the values it set.
        /// Spodes3Mode is set on the client object that was passed in, not on this instance.
        /// </summary>
        public KFThreePhase(DLMSClient.Net.ClientDLMS dlmsClient, uint meterType)
            : base(dlmsClient, meterType)
        {
            dlmsClient.Spodes3Mode = true;
            _softwareObis = "0.0.96.1.8.255";
            _producer = "0.0.96.1.3.255";
            _crc = "1.0.0.2.8.255";
            _inphaseAngels = new string[]
            {
                "1.0.81.7.4.255", "1.0.81.7.15.255", "1.0.81.7.26.255",
            };
            _optoObis = "0.0.22.0.0.255";

            // Capability flags for this variant. Max power and day zones are reported as
            // unsupported; timezone, the full disconnect control mode range and Spodes3 push are
            // reported as supported.
            IsTimeZoneSupported           = true;
            IsFullDisconnectControlModeRange = true;
            IsMaxPowerSupported           = false;
            IsSpodes3PushSupported        = true;
            IsDayZonesSupported           = false;

            // Phase arrays hold one code per phase in index order 0–2. The power arrays have a
            // fourth entry at index 3, which GetCurrentParametersProfile keeps from the profile
            // while it replaces indexes 0–2 with direct register reads.
            _currentValuesProfileAmperage    = new string[] { "1.0.31.7.0.255", "1.0.51.7.0.255", "1.0.71.7.0.255" };
            _currentValuesProfileVoltage     = new string[] { "1.0.32.7.0.255", "1.0.52.7.0.255", "1.0.72.7.0.255" };
            _currentValuesProfileActivePower = new string[] { "1.0.21.7.0.255", "1.0.41.7.0.255", "1.0.61.7.0.255", "1.0.1.7.0.255" };
            _currentValuesProfileReactivePower = new string[] { "1.0.23.7.0.255", "1.0.43.7.0.255", "1.0.63.7.0.255", "1.0.3.7.0.255" };
            _currentValuesProfileFullPower = new string[] { "1.0.29.7.0.255", "1.0.49.7.0.255", "1.0.69.7.0.255", "1.0.9.7.0.255" };
            _currentValuesProfilePowerCoefficient = new string[] { "1.0.33.7.0.255", "1.0.53.7.0.255", "1.0.73.7.0.255", "1.0.13.7.0.255" };
            _currentValuesProfileInphaseVoltage = new string[] { "1.0.124.7.0.255", "1.0.125.7.0.255", "1.0.126.7.0.255" };
            _currentValuesProfileFrequency = "1.0.14.7.0.255";
            _temperatureObis = "0.0.96.9.0.255";
            _zeroUnsimmetryObis = "1.0.136.7.0.255";
            _reverseUnsimmetryObis = "1.0.135.7.0.255";
            _flicker = new string[] { "1.0.11.7.127.255", "1.0.12.7.127.255", "1.0.15.7.127.255", };
            // Four codes read by GetNetworkState through ReadPhaseRegisters with a factor of 1.
            // The last code is also the register that GetNetworkQuality reads.
            _tanObis = new string[] { "1.0.128.7.0.255", "1.0.129.7.0.255", "1.0.130.7.0.255", "1.0.131.7.0.255" };
            _maxPowerObis = new string[] { "1.0.1.6.0.255" };

            _inphaseAngels = new string[]
            {
                "1.0.81.7.4.255", "1.0.81.7.15.255", "1.0.81.7.26.255",
            };

            // Marks the meter as three-phase after the base constructor has run.
            IsSinglePhase = false;
            UseSpodes3VersionScheme();
        }

        public void UseSpodes3VersionScheme()
        {
        }

        /// <summary>
        /// On failure only the status and errors are copied, so Value keeps its default. On success
        /// the read string is passed through unchanged.
        /// </summary>
        public Response<string> GetSoftwareVersion(CancellationToken token)
        {
            var r = Client.ReadData<string>(_softwareObis, token);

            if (!r.IsOk) return new Response<string> { IsOk = r.IsOk, Errors = r.Errors};

            return new Response<string> { IsOk = r.IsOk, Errors = r.Errors, Value = r.Value};
        }

		public String MeterVersion { get; protected set; }
		
        /// <summary>
        /// Stores the given string in MeterVersion without contacting the meter.
        /// </summary>
        public void SetSoftwareVersion(String version)
        {
            MeterVersion = version;
        }
		
		/// <summary>
		/// Picks a name by exact, case- and space-sensitive comparison with one CRC string. Any
		/// other value, including null, gives the default name, and IsOk is always true because no
		/// meter read takes place.
		/// </summary>
		public override Response<string> GetFirmwareName(string crc)
        {
            if (crc == "B8 FB B4 B2")
                return new Response<string> { Value = "FWM_GARLANIA-I300SPL", IsOk = true };

            return new Response<string> { Value = "FWM_GARLANIA-I300", IsOk = true };
        }
		
		/// <summary>
		/// Value, Errors and IsOk are copied from the read whether or not it succeeded.
		/// </summary>
		public override Response<uint> GetTransformationCoefficentAmperage(CancellationToken token)
        {
            var r = Client.ReadData<uint>(_transformationCoefficentAmperage, token);

            return new Response<uint> { Value = r.Value, Errors = r.Errors, IsOk = r.IsOk };
        }

        public override Response<uint> GetTransformationCoefficentVoltage(CancellationToken token)
        {
            var r = Client.ReadData<uint>(_transformationCoefficentVoltage, token);

            return new Response<uint> { Value = r.Value, Errors = r.Errors, IsOk = r.IsOk };
        }
		
        /// <summary>
        /// Reads only the first entry of _maxPowerObis as an extended register.
        /// </summary>
        public Response<uint> GetMaxPower(CancellationToken token)
        {
            var r = Client.ReadExtendedRegister<uint>(_maxPowerObis[0], token);

            return new Response<uint> { Value = r.Value, Errors = r.Errors, IsOk = r.IsOk};
        }

        /// <summary>
        /// Steps in order: read the association and the energy profile, then the transformation
        /// coefficients, then check the profile status, then read the tariff registers.
        /// </summary>
        public override Response<EnergyReport> GetEnergyReport(CancellationToken token)
        {
            var association = Client.ReadAssociation<GXDLMSObjectCollection>(_associationPublicClient, token);

            var energyReport = new EnergyReport();
            var profile = Client.ReadProfile("1.0.94.7.0.255", "1.0.94.7.3.255", token);
            var result = new Response<EnergyReport>();

            // Each coefficient is read only if the client reports an object with the matching OBIS
            // code. If a read fails, the partly built result is returned without a Value.
            if (Client.IsObjectWithObisExsists(_amperageTransformObis))
            {
                var ampTransformation = GetTransformationCoefficentAmperage(token);
                result.AddErrorOfComponent(ampTransformation);
                if (!result.IsOk) return result;
                energyReport.AmperageTransformationCoeff = ampTransformation.Value;
            }

            if (Client.IsObjectWithObisExsists(_voltageTransformObis))
            {
                var voltageTransformation = GetTransformationCoefficentVoltage(token);
                result.AddErrorOfComponent(voltageTransformation);
                if (!result.IsOk) return result;
                energyReport.VoltageTransformationCoeff = voltageTransformation.Value;
            }

            // A failed profile read is only checked after the coefficient reads. The returned
            // response is built from the profile response, so the errors gathered in result are
            // not included.
            if (!profile.IsOk)
                return new Response<EnergyReport>(profile);

            var data = profile.Value;

            // All four summary totals are read from the profile using the same -3 and 6 arguments.
            FractionalNumber importEnergy = data.GetFractionalValueForProfile("1.0.1.8.0.255", -3, 6);
            FractionalNumber exportEnergy = data.GetFractionalValueForProfile("1.0.2.8.0.255", -3, 6);

            energyReport.SummaryEnergy.ActiveImport = importEnergy;
            energyReport.SummaryEnergy.ActiveExport = exportEnergy;

            energyReport.SummaryEnergy.ReactiveExport = data.GetFractionalValueForProfile("1.0.4.8.0.255", -3, 6);
            energyReport.SummaryEnergy.ReactiveImport = data.GetFractionalValueForProfile("1.0.3.8.0.255", -3, 6);

            // ActiveEnergy is summed only when both directions came back non-null; otherwise it is
            // left unset.
            if (importEnergy != null && exportEnergy != null)
            {
                energyReport.SummaryEnergy.ActiveEnergy = importEnergy + exportEnergy;
            }

            energyReport.TimeStamp = data.GetTimestamp("0.0.1.0.0.255");

            // Builds tariffs 1 to 4 from separate register reads. For example, i = 0 reads
            // 1.0.1.8.1.255 through 1.0.4.8.1.255 into TariffEnergy(1). These reads do not add to
            // result's errors.
            for (int i = 0; i < 4; i++)
            {
                var tariff = new TariffEnergy(i + 1);
                tariff.ActiveImport = ReadRegisterAsFractionalNumber("1.0.1.8." + (i + 1) + ".255", token);
                tariff.ActiveExport = ReadRegisterAsFractionalNumber("1.0.2.8." + (i + 1) + ".255", token);
                tariff.ReactiveImport = ReadRegisterAsFractionalNumber("1.0.3.8." + (i + 1) + ".255", token);
                tariff.ReactiveExport = ReadRegisterAsFractionalNumber("1.0.4.8." + (i + 1) + ".255", token);
                energyReport.EnergyByTariffs.Add(tariff);
            }

            result.Value = energyReport;
            return result;
        }

        /// <summary>
        /// Runs every component read even if an earlier one failed, adding each component's errors
        /// to networkReport.
        /// </summary>
        public override NetworkStateModel GetNetworkState(CancellationToken token)
        {
            var networkReport = new NetworkStateModel();
            networkReport.PassportData = LastPasportDataModel;

            var currents = GetCurrentParametersProfile(token);
            networkReport.ParametersProfile = currents.Value;
            networkReport.AddErrorOfComponent(currents);

            var temperature = GetTemperature(token);
            networkReport.Temperature = temperature.Value;
            networkReport.AddErrorOfComponent(temperature);

            var inphaseAngels = ReadPhaseRegisters(_inphaseAngels, token, 1d); 
            networkReport.InphaseAngles = inphaseAngels.Value;
            networkReport.AddErrorOfComponent(inphaseAngels);

            var Tan = ReadPhaseRegisters(_tanObis, token, 1d);
            networkReport.Tan = Tan.Value;
            networkReport.AddErrorOfComponent(Tan);

            var maxPower = GetMaxPower(token);
            // Only index 3 receives the read maximum power; indexes 0–2 are set to 0.
            networkReport.MaxPower = new double?[4] { 0, 0, 0, Convert.ToDouble(maxPower.Value) };
            networkReport.AddErrorOfComponent(maxPower);

            // Reads attribute 2 of demand register 1.0.1.4.0.255 and passes it to ConvertTo with
            // -3 and 3. No error from this read is recorded.
            networkReport.MiddlePower = ConvertTo(Convert.ToInt64(Client.GetUpdatedValue(new MeterObject("1.0.1.4.0.255", Gurux.DLMS.Enums.ObjectType.DemandRegister, 2), token)), Convert.ToInt64(-3), 3L);

            var voltageTransformation = GetTransformationCoefficentVoltage(token);
            networkReport.TransformationCoefficentVoltage = voltageTransformation.Value;
            networkReport.AddErrorOfComponent(voltageTransformation);

            var ampTransformation = GetTransformationCoefficentAmperage(token);
            networkReport.TransformationCoefficentAmperage = ampTransformation.Value;
            networkReport.AddErrorOfComponent(ampTransformation);

            return networkReport;
        }

        /// <summary>
        /// Only the profile read's status can end this method early. The later direct register
        /// reads have no status check, and their Value is used as returned.
        /// </summary>
        public override Response<CurrentParametersProfile> GetCurrentParametersProfile(CancellationToken token)
        {
            var data = Client.ReadProfile(_currentValuesProfile, _currentValuesProfileScaler, token);

            if (!data.IsOk)
                return new Response<CurrentParametersProfile>(data);

            var profile = data.Value;
            var ret = new CurrentParametersProfile();
            ret.Amperage = profile.GetValues(_currentValuesProfileAmperage, 0);
            ret.Voltage = profile.GetValues(_currentValuesProfileVoltage, 0);

            // Indexes 0–2 are taken again from the meter's registers and scaled by 10^-3, so a raw
            // 1500 becomes 1.5. Index 3 keeps its value from the profile.
            ret.ActivePower = profile.GetValues(_currentValuesProfileActivePower, -3);
            ret.ActivePower[0] = Client.ReadRegister<int>(_currentValuesProfileActivePower[0], token).Value * Math.Pow(10, -3);
            ret.ActivePower[1] = Client.ReadRegister<int>(_currentValuesProfileActivePower[1], token).Value * Math.Pow(10, -3);
            ret.ActivePower[2] = Client.ReadRegister<int>(_currentValuesProfileActivePower[2], token).Value * Math.Pow(10, -3);

            ret.ReactivePower = profile.GetValues(_currentValuesProfileReactivePower, -3);
            ret.ReactivePower[0] = Client.ReadRegister<int>(_currentValuesProfileReactivePower[0], token).Value * Math.Pow(10, -3);
            ret.ReactivePower[1] = Client.ReadRegister<int>(_currentValuesProfileReactivePower[1], token).Value * Math.Pow(10, -3);
            ret.ReactivePower[2] = Client.ReadRegister<int>(_currentValuesProfileReactivePower[2], token).Value * Math.Pow(10, -3);

            ret.FullPower = profile.GetValues(_currentValuesProfileFullPower, -3);
            ret.FullPower[0] = Client.ReadRegister<int>(_currentValuesProfileFullPower[0], token).Value * Math.Pow(10, -3);
            ret.FullPower[1] = Client.ReadRegister<int>(_currentValuesProfileFullPower[1], token).Value * Math.Pow(10, -3);
            ret.FullPower[2] = Client.ReadRegister<int>(_currentValuesProfileFullPower[2], token).Value * Math.Pow(10, -3);

            // Per-phase power coefficients are read as doubles and not scaled.
            ret.PowerCoefficient = profile.GetValues(_currentValuesProfilePowerCoefficient, 0);
            ret.PowerCoefficient[0] = Client.ReadRegister<double>(_currentValuesProfilePowerCoefficient[0], token).Value;
            ret.PowerCoefficient[1] = Client.ReadRegister<double>(_currentValuesProfilePowerCoefficient[1], token).Value;
            ret.PowerCoefficient[2] = Client.ReadRegister<double>(_currentValuesProfilePowerCoefficient[2], token).Value;

            ret.InphaseVoltage = profile.GetValues(_currentValuesProfileInphaseVoltage, 0);
            ret.Frequency = profile.GetDoubleValue(_currentValuesProfileFrequency, 0);
            // Phase angles come from direct register reads, not from the profile.
            ret.UaUbAngle = Client.ReadRegister<double>("1.0.81.7.10.255", token).Value;
            ret.UaUcAngle = Client.ReadRegister<double>("1.0.81.7.2.255", token).Value;

            ret.ZeroWireAmperage = profile.GetDoubleValue("1.0.91.7.0.255", 0);
            ret.DifferentialCurrent = profile.GetDoubleValue("1.0.91.7.131.255", 0);
            return new Response<CurrentParametersProfile> { Value = ret };
        }

        /// <summary>
        /// Fills only CurrentReactive from a single register. If that read fails, its errors are
        /// added, but the value is still assigned.
        /// </summary>
        public override Response<CurrentQuality> GetNetworkQuality(CancellationToken token)
        {
            var networkReport = new Response<CurrentQuality> { Value = new CurrentQuality() };

            var reactiveAthe = Client.ReadRegister<double>("1.0.131.7.0.255", token);
            networkReport.AddErrorOfComponent(reactiveAthe);
            networkReport.Value.CurrentReactive = reactiveAthe.Value;
            return networkReport;
        }

        /// <summary>
        /// Casts the read uint to TamperMode through int even when the read failed. The status
        /// comes from the response built from r.
        /// </summary>
        public Response<TamperMode> GetTamperMode(CancellationToken token)
        {
            var r = Client.ReadData<uint>("0.0.97.98.14.255", token);
            TamperMode retVal = (TamperMode)(int)r.Value;
            return new Response<TamperMode>(r) { Value = retVal };
        }

        /// <summary>
        /// Casts the enum back to uint through int and writes it to the same OBIS code that
        /// GetTamperMode reads, so a value written here reads back as the same mode.
        /// </summary>
        public Response WriteTamperMode(TamperMode mode, CancellationToken token)
        {
            uint val = (uint)(int)mode;
            var r = Client.WriteData<uint>("0.0.97.98.14.255", val, token);
            return r;
        }

        /// <summary>
        /// Follows the same pattern as GetSoftwareVersion: Value is copied only when the read of
        /// _crc succeeded.
        /// </summary>
        public override Response<string> GetCRC(CancellationToken token)
        {
            var r = Client.ReadData<string>(_crc, token);

            if (!r.IsOk) return new Response<string> { IsOk = r.IsOk, Errors = r.Errors };

            return new Response<string> { IsOk = r.IsOk, Errors = r.Errors, Value = r.Value };
        }
    }
}
