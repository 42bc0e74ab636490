/*
 * Adapts a DLMS client to one family of electricity meters. It reads and writes thresholds,
 * limiters, network settings, GSM data, energy reports, load and hour archives, event journals and
 * telemetry through DLMS objects addressed by OBIS codes. The constructor sets default capability
 * flags, and SetSoftwareVersion turns more on from the firmware version. Many methods also compare
 * `_miVersion` with the version fields below to choose between an older and a newer object layout.
 * Most read methods keep going after a failed step, add its errors to one `Response`, and return
 * whatever values they got.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;
using DLMSClient.Net.DlmsEventsProfiles;
using Gurux.DLMS.Internal;
using Newtonsoft.Json;
using DLMSClient.Net.Properties;
using DLMSClient.Net;

namespace DLMSClient.Net.MeterVariants
{
	/// <summary>
	/// Meter variant that overrides BaseMeter reads and writes where this family uses its own OBIS
	/// codes, data types or firmware-dependent layouts.
	/// </summary>
	public class StemMeter : BaseMeter
	{
		readonly Version _miTimeZone = new Version("5.7.15.0");
		readonly Version _newDlmsServerMi = new Version("4.3.245.0");
		readonly Version _newEnergyVersionMi = new Version("3.3.140.0");
		readonly Version _tamperVersionMi = new Version("4.3.234.0");
		readonly Version _dayZonesVersionMi = new Version("4.3.238.0");
		readonly Version _twoSocketMi = new Version("5.7.9.0");

		/// <summary>
		/// Sets the capability flags to their values before any version is known. Tamper, day
		/// zones, max power and thresholds start off, and only SetSoftwareVersion can turn them on.
		/// </summary>
		public StemMeter(ClientDLMS dlmsClient, uint meterType)
			: base(dlmsClient, meterType)
		{
            IsGatewaySupported = true;
            IsTelemetrySupported = true;
			IsCurrentReadingsResetSupported = true;
			IsMaxPowerSupported = false;
			IsTamperSupported = false;
			IsDayZonesSupported = false;
            // Starting OBIS for the CRC object. SetSoftwareVersion replaces it on firmware at or
            // above `_newDlmsServerMi`.
            _crc = "0.0.96.1.5.255";
            IsCountOfAutomaticSwitchOnSupported = false;
			IsThersholdsSupported = false;
            IsSecondRsSupported = true;
		}

		public override void SetSoftwareVersion(SoftwareVersion version)
		{
			MeterVersion = version;
			if (version != null)
			{
				if (version.MiVersion >= _tamperVersionMi)
					IsTamperSupported = true;

				if (version.MiVersion >= _dayZonesVersionMi)
					IsDayZonesSupported = true;

				if (version.MiVersion >= _twoSocketMi)
					IsSecondSocketSupported = true;

				if (version.MiVersion >= _newDlmsServerMi)
				{
					IsMaxPowerSupported = true;
					IsThersholdsSupported = true;
					_crc = "0.0.128.3.1.255";
				}

				if (version.MiVersion >= _miTimeZone)
				{
                    IsTimeZoneSupported = true;
                    IsProtocolManagerSupported = true;
				}
			}
		}

		/// <summary>
		/// Returns a fixed name without talking to the meter. The `crc` argument is ignored.
		/// </summary>
		public override Response<string> GetFirmwareName(string crc = null)
		{
			return new Response<string> { Value = "FWM_СТЭМ-300", IsOk = true };
		}

        /// <summary>
        /// Writes every threshold field to its own object, one after another. A failed write does
        /// not stop the rest: each result is added to `result`, which then carries every error.
        /// Signed fields go through WriteRegisterInt and unsigned ones through WriteRegisterUInt.
        /// </summary>
        public override Response WriteTheresholds(Theresholds theresholds, CancellationToken token)
		{
            var result = new Response();

            var rawResult = Client.WriteData<bool>("0.128.5.0.1.255", theresholds.CommitPermissionActiveExport, token);
            result.AddErrorOfComponent(rawResult);

			rawResult = Client.WriteRegisterInt("1.0.131.35.0.255", theresholds.TgThreshold, token);
			result.AddErrorOfComponent(rawResult);

			rawResult = Client.WriteRegisterInt("1.0.11.35.0.255", theresholds.MaxAmperageThreshold, token);
            result.AddErrorOfComponent(rawResult);

			rawResult = Client.WriteRegisterUInt("1.0.0.6.4.255", theresholds.MatchedVoltage, token);
            result.AddErrorOfComponent(rawResult);

			rawResult = Client.WriteRegisterUInt("1.0.134.35.0.255", theresholds.ZeroUnsimmetryThreshold, token);
			result.AddErrorOfComponent(rawResult);

            rawResult = Client.WriteRegisterUInt("1.0.133.35.0.255", theresholds.ReverseUnsimmetryThreshold, token);
            result.AddErrorOfComponent(rawResult);

            rawResult = Client.WriteRegisterUInt("1.0.12.31.0.255", theresholds.LowVoltageThreshold, token);
            result.AddErrorOfComponent(rawResult);

			rawResult = Client.WriteRegisterUInt("1.0.12.35.0.255", theresholds.HighVoltageThreshold, token);
            result.AddErrorOfComponent(rawResult);

            rawResult = Client.WriteRegisterUInt("1.0.12.39.0.255", theresholds.AbortVoltageThreshold, token);
            result.AddErrorOfComponent(rawResult);

			return result;
		}

        /// <summary>
        /// Reads the same objects that WriteTheresholds writes and fills a new `Theresholds`. Every
        /// read is tried even if an earlier one fails, so a field whose read failed keeps whatever
        /// `.Value` the failed response held.
        /// </summary>
        public override Response<Theresholds> ReadTheresholds(CancellationToken token)
		{
            var result = new Response<Theresholds> { Value = new Theresholds() };

            var rawResult = Client.ReadData<bool>("0.128.5.0.1.255", token);
            result.AddErrorOfComponent(rawResult);
            result.Value.CommitPermissionActiveExport = rawResult.Value;

            var tgResult = Client.ReadRegister<double>("1.0.131.35.0.255", token);
            result.AddErrorOfComponent(tgResult);
			result.Value.TgThreshold = tgResult.Value;

			var matchedResult = Client.ReadRegister<double>("1.0.0.6.4.255", token);
			result.AddErrorOfComponent(matchedResult);
			result.Value.MatchedVoltage = matchedResult.Value;

            var lowResult = Client.ReadRegister<double>("1.0.12.31.0.255", token);
            result.AddErrorOfComponent(lowResult);
			result.Value.LowVoltageThreshold = lowResult.Value;

			var highResult = Client.ReadRegister<double>("1.0.12.35.0.255", token);
            result.AddErrorOfComponent(highResult);
			result.Value.HighVoltageThreshold = highResult.Value;

			var abortResult = Client.ReadRegister<double>("1.0.12.39.0.255", token);
            result.AddErrorOfComponent(abortResult);
			result.Value.AbortVoltageThreshold = abortResult.Value;

			var zeroResult = Client.ReadRegister<double>("1.0.134.35.0.255", token);
            result.AddErrorOfComponent(zeroResult);
			result.Value.ZeroUnsimmetryThreshold = zeroResult.Value;

			var reverseResult = Client.ReadRegister<double>("1.0.133.35.0.255", token);
            result.AddErrorOfComponent(reverseResult);
			result.Value.ReverseUnsimmetryThreshold = reverseResult.Value;

			var amperageResult = Client.ReadRegister<double>("1.0.11.35.0.255", token);
			result.AddErrorOfComponent(amperageResult);
			result.Value.MaxAmperageThreshold = amperageResult.Value;

            return result;
		}

        /// <summary>
        /// Looks up the read requirement for the single profile and reads it with retries.
        /// `First()` throws InvalidOperationException if GetRequirementsForStem yields nothing for
        /// the profile.
        /// </summary>
        public override Response<RawEventProfile> ReadRawEventsProfileWithReconnect(int tryCount, EventProfileType profile, CancellationToken token, int batchSize)
		{
			var requirement = EventProfileRequirements.GetRequirementsForStem(new[] { profile }).First();
			return ReadEventProfileWithReconnect(tryCount, requirement, token, batchSize);
		}

        /// <summary>
        /// Reads each required event profile in turn and converts them all at once. The meter info
        /// is filled before the early returns, so a null or empty request still returns it with no
        /// profiles. If any profile fails, `Profiles` is left unset, even though the successful raw
        /// profiles were read.
        /// </summary>
        public override ProfileReadResponse ReadEventsProfiles(EventProfileType[] profiles, CancellationToken token)
		{
            var commonResult = new ProfileReadResponse(false);
			commonResult.MeterInfo = new ProfileMeterInfo { MeterTypeInt = MeterType, Version = MeterVersion, MeterType = ConvertMeterType(MeterType) };
			var eventProfiles = new List<RawEventProfile>();

			if (profiles == null || profiles.Count() == 0)
                return commonResult;

			var requirements = EventProfileRequirements.GetRequirementsForStem(profiles);
			if (requirements == null || requirements.Count() == 0)
                return commonResult;

			foreach (var requirement in requirements)
			{
				var rowResult = ReadEventProfile(requirement, token);
                commonResult.AddErrorOfComponent(rowResult);
                if (rowResult.IsOk)
                    eventProfiles.Add(rowResult.Value);
			}

            // Conversion runs only when every requirement was read without error.
            if (commonResult.IsOk)
                commonResult.Profiles = BaseJournalProfile.ConvertProfilesForStem(eventProfiles.ToArray());

            return commonResult;
		}

		bool IsGsmSignalAvailable()
		{
			return _miVersion >= new Version("4.3.184.0");
		}


		/// <summary>
		/// Writes the whole Ethernet configuration as a series of independent writes and collects
		/// every error. The second socket is written only when SetSoftwareVersion enabled it. Both
		/// HDLC setup objects get the same inter-character and inter-frame timeouts.
		/// </summary>
		public override Response WriteEthernetConfiguration(EthernetConfigurationNew configuration, CancellationToken token)
		{
			var result = new Response();
			result.AddErrorOfComponent(WriteMac("0.1.25.2.0.255", configuration.Mac, token));
			result.AddErrorOfComponent(WriteTcpUdpSetup("0.1.25.0.0.255", configuration.CommonEthernetTcpUdpSetup, token));
			result.AddErrorOfComponent(WriteIpSetup("0.1.25.1.0.255", configuration.CommonEthernetIp4Setup, token));

			result.AddErrorOfComponent(WriteEthernetSocketSetup("0.2.25.0.0.255", "0.4.25.1.0.255", configuration.FirstSocket, token));

			if(IsSecondSocketSupported)
				result.AddErrorOfComponent(WriteEthernetSocketSetup("0.5.25.0.0.255", "0.5.25.1.0.255", configuration.SecondSocket, token));

			// The IP setup is written a second time here, after the socket setups and before the
			// mode byte.
			result.AddErrorOfComponent(WriteIpSetup("0.1.25.1.0.255", configuration.CommonEthernetIp4Setup, token));
			result.AddErrorOfComponent(WriteEthernetMode((byte)configuration.Mode, token));
			result.AddErrorOfComponent(WriteHdlcSetup("0.4.22.0.0.255", configuration.HdlcSetup.InterCharachterTimeout, configuration.HdlcSetup.InterFrameTimeout, token));
            result.AddErrorOfComponent(WriteHdlcSetup("0.5.22.0.0.255", configuration.HdlcSetup.InterCharachterTimeout, configuration.HdlcSetup.InterFrameTimeout, token));
            return result;
		}

		/// <summary>
		/// Builds GsmInfo from several DLMS objects. Each object is located in the client's object
		/// list, the listed attribute indexes are read into it, and the parsed fields are copied
		/// out. Every read adds its errors but does not stop the method, so fields from a failed
		/// read keep what the object held before.
		/// </summary>
		public override Response<GsmInfo> GetGsmInfo(CancellationToken token)
		{
			var result = new Response<GsmInfo> { Value = new GsmInfo() };

			var gprs = (GXDLMSGprsSetup)Client.Objects.FindByLN(ObjectType.GprsSetup, "0.0.25.4.0.255");
			result.AddErrorOfComponent(Client.ReadDlmsObject(gprs, 2, token));
			result.Value.ParseApn(gprs.APN);

			var data = Client.ReadRegister<string>("0.0.96.12.5.255", token);
			result.AddErrorOfComponent(data);
			result.Value.ParseCommunicationParameters(data.Value);

			var gsmDg = (GXDLMSGSMDiagnostic)Client.Objects.FindByLN(ObjectType.GsmDiagnostic, "0.0.25.6.0.255");
			// Older firmware has no cell info, so attribute 6 is skipped and the signal level is
			// shown as "-".
			if (IsGsmSignalAvailable())
			{
				result.AddErrorOfComponent(Client.ReadDlmsObject(gsmDg, new int[] { 2, 3, 4, 6 }, token));
                result.Value.SignalLevel = CellUtils.SignalDescription(gsmDg.CellInfo);
			}
			else
			{
				result.AddErrorOfComponent(Client.ReadDlmsObject(gsmDg, new int[] { 2, 3, 4 }, token));
				result.Value.SignalLevel = "-";
			}

			result.Value.Operator = gsmDg.Operator;
			result.Value.CircuitSwitchStatus = gsmDg.CircuitSwitchStatus;
			result.Value.Status = gsmDg.Status;

            var ipData = (GXDLMSIp4Setup)Client.Objects.FindByLN(ObjectType.Ip4Setup, "0.2.25.1.0.255");
			result.AddErrorOfComponent(Client.ReadDlmsObject(ipData, new int[] { 3 }, token));
			result.Value.ClientIP = ipData.IPAddress;

			ipData = (GXDLMSIp4Setup)Client.Objects.FindByLN(ObjectType.Ip4Setup, "0.3.25.1.0.255");
			result.AddErrorOfComponent(Client.ReadDlmsObject(ipData, new int[] { 3 }, token));
			result.Value.ServerIP = ipData.IPAddress;

			// The Mode value on the GsmInfo picks which TCP/UDP setup object supplies the port and
			// inactivity timeout. Both branches read attributes 2 and 6.
			if (result.Value.Mode == ModemMode.TcpIp)
			{
				var tcpData = (GXDLMSTcpUdpSetup)Client.Objects.FindByLN(ObjectType.TcpUdpSetup, "0.4.25.0.0.255");
				result.AddErrorOfComponent(Client.ReadDlmsObject(tcpData, new int[] { 2, 6 }, token));
				result.Value.Port = tcpData.Port;
				result.Value.InactivityTimeout = tcpData.InactivityTimeout;
			}
			else
			{
				var tcpData = (GXDLMSTcpUdpSetup)Client.Objects.FindByLN(ObjectType.TcpUdpSetup, "0.3.25.0.0.255");
				result.AddErrorOfComponent(Client.ReadDlmsObject(tcpData, new int[] { 2, 6 }, token));
				result.Value.Port = tcpData.Port;
				result.Value.InactivityTimeout = tcpData.InactivityTimeout;
			}

			// Attributes 7 and 8 of this HDLC setup object are read. InterFrameTimeout is filled
			// from the object's InactivityTimeout.
			var hdlcSetup = (GXDLMSHdlcSetup)Client.Objects.FindByLN(ObjectType.IecHdlcSetup, "0.6.22.0.0.255");
			result.AddErrorOfComponent(Client.ReadDlmsObject(hdlcSetup, new int[] { 7, 8 }, token));
			result.Value.InterCharachterTimeout = hdlcSetup.InterCharachterTimeout;
			result.Value.InterFrameTimeout = hdlcSetup.InactivityTimeout;

			// IMEI is read only if the meter's object list contains this OBIS; otherwise it stays
			// unset and no error is added.
			if (Client.IsObjectWithObisExsists("0.128.6.0.0.255"))
			{
				var imeiRes = Client.ReadDataOctetString("0.128.6.0.0.255", token);
				result.AddErrorOfComponent(imeiRes);
				result.Value.IMEI = imeiRes.Value;
			}

            return result;
		}

		/// <summary>
		/// Maps the numeric type to a name from the embedded JSON table, keyed by the decimal
		/// string of the number. An unknown type falls back to DataHelper.IntToHex of the number.
		/// Any exception, for example from a malformed resource, is printed to the console, and
		/// null is returned.
		/// </summary>
		public override string ConvertMeterType(uint valueFromDevice)
		{
			string result = null;
			
			try
			{
				var meterTypes = GetMeterTypes();

				if (meterTypes.ContainsKey(valueFromDevice.ToString()))
					result = meterTypes[valueFromDevice.ToString()];
				else
					result = DataHelper.IntToHex((int)valueFromDevice);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}

			return result;
		}

		/// <summary>
		/// Reads the version as a uint and returns it formatted by DataHelper.IntToHex. On a failed
		/// read, the errors are returned with no value.
		/// </summary>
		public override Response<string> GetMetrologicalSoftwareVersion(CancellationToken token)
		{
			var valueResult = Client.ReadData<uint>(_metrologicalSoftwareObis, token);
			if (!valueResult.IsOk)
				return new Response<string> { IsOk = valueResult.IsOk, Errors = valueResult.Errors };

			return new Response<string> 
			{ 
				IsOk = valueResult.IsOk, 
				Errors = valueResult.Errors, 
				Value = DataHelper.IntToHex((int)valueResult.Value)
			};
		}

        /// <summary>
        /// Newer firmware uses the base implementation. Older firmware returns the checksum as a
        /// dot-separated octet string of decimal bytes. For example, "12.0.255" becomes the bytes
        /// {12, 0, 255}, which are then formatted by DataHelper.ByteArrayToString. Byte.Parse
        /// throws on a part that is not a number from 0 to 255, and nothing here catches that.
        /// </summary>
        public override Response<string> GetCRC(CancellationToken token)
        {
            if (_miVersion >= _newDlmsServerMi)
                return base.GetCRC(token);

            var result = Client.ReadDataOctetString(_crc, token);

            if (!result.IsOk)
                return result;

            result.Value = DataHelper.ByteArrayToString(result.Value.Split('.').Select(val => Byte.Parse(val)).ToArray());
            return result;
        }

        /// <summary>
        /// Resets the profiles one by one in requirement order and stops at the first failure, so
        /// the profiles after it are left untouched.
        /// </summary>
        public override Response ResetEventProfiles(EventProfileType[] profiles, CancellationToken token)
        {
            var result = new Response();
            var requirements = EventProfileRequirements.GetRequirementsForStem(profiles);

            foreach (EventProfileRequirements req in requirements)
            {
                result.AddErrorOfComponent(ResetProfile(req.Obis, token));
                if (!result.IsOk)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the version string and hands it to the SoftwareVersion constructor for parsing. A
        /// failed read returns only the errors.
        /// </summary>
        public override Response<SoftwareVersion> GetSoftwareVersion(CancellationToken token)
        {
            var valueResult = Client.ReadData<string>(_softwareObis, token);
            if (!valueResult.IsOk)
                return new Response<SoftwareVersion> { IsOk = valueResult.IsOk, Errors = valueResult.Errors };

            return new Response<SoftwareVersion>
            {
                IsOk = valueResult.IsOk,
                Errors = valueResult.Errors,
                Value = new SoftwareVersion(valueResult.Value)
            };
        }

        public static bool CheckType(uint meterType)
		{
			// Проверка типа прибора
			var types = GetMeterTypes();
			return types.ContainsKey(meterType.ToString());
		}

		/// <summary>
		/// Deserializes the embedded JSON resource on every call. Nothing is cached, so CheckType
		/// and ConvertMeterType each parse it again.
		/// </summary>
		static Dictionary<string, string> GetMeterTypes()
		{
			var jsonString = System.Text.Encoding.UTF8.GetString(Resources.StemMeterType);
			return JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonString);
		}

        /// <summary>
        /// Firmware at or above `_newDlmsServerMi` uses the base implementation. Older firmware
        /// writes each limiter directly. Active limiters get a threshold, or a method call, plus
        /// the minimum over-threshold duration (attribute 6). Inactive limiters get a sentinel
        /// threshold or a different method call. The sentinels match the values GetLimitter treats
        /// as inactive. Write results are not returned.
        /// </summary>
        public override void WriteLimiters(List<DlmsLimiter> limiters, CancellationToken token)
        {
            if (_miVersion >= _newDlmsServerMi)
            {
                base.WriteLimiters(limiters, token);
                return;
            }

            foreach (var limit in limiters)
            {
                var limiter = (GXDLMSLimiter)Client.ParsedObjects.FindByLN(ObjectType.Limiter, limit.Obis);
                if (limit.IsActive)
                {
                    if (limit.CanUserChangeValue)
                    {
                        // The new threshold is converted to the runtime type of the value already
                        // held for attribute 3. The data type read before the change is then
                        // forced back onto attribute 3, so the write keeps the meter's encoding.
                        Type destinationType = limiter.ThresholdActive.GetType();
                        DataType oldType = GXCommon.GetValueType(limiter.ThresholdActive);
                        limiter.ThresholdActive = Convert.ChangeType(limit.TheresholdValue, destinationType);
                        ((GXDLMSObject)limiter).SetDataType(3, oldType);
                        Client.WriteObject(limiter, 3, token);

                        limiter.MinOverThresholdDuration = limit.MinimumDurationOfExcess;
                        Client.WriteObject(limiter, 6, token);
                    }
                    else
                    {
                        // Limiters the user cannot edit are switched on by executing method index
                        // -1 with no parameter.
                        Client.ExecuteMethod(limiter, -1, token, null, DataType.None);

                        limiter.MinOverThresholdDuration = limit.MinimumDurationOfExcess;
                        Client.WriteObject(limiter, 6, token);
                    }
                }
                else
                {
                    if (limit.CanUserChangeValue)
                    {
                        DataType type = GXCommon.GetValueType(limiter.ThresholdActive);
                        // Writes UInt32.MaxValue when the threshold is encoded as UInt32 and -1
                        // otherwise. GetLimitter treats both values as "inactive".
                        limiter.ThresholdActive = type == DataType.UInt32 ? uint.MaxValue : (object)(-1);
                        Client.WriteObject(limiter, 3, token);
                    }
                    else
                    {
                        // Non-editable limiters are switched off with method index -2 instead of a
                        // write.
                        Client.ExecuteMethod(limiter, -2, token, null, DataType.None);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the limiter list that matches the firmware's DLMS server and reads each one.
        /// GetLimitter returns null for limiters whose object the meter does not have, and those
        /// are left out of the list rather than counted as errors.
        /// </summary>
        public override Response<List<DlmsLimiter>> GetAllLimiters(CancellationToken token)
        {
            var result = new Response<List<DlmsLimiter>> { Value = new List<DlmsLimiter>() };

            var limiters = _miVersion >= _newDlmsServerMi
                ? DlmsLimiter.GetAllNewStemLimiters()
                : DlmsLimiter.GetAllStemLimiters();

            foreach (var limiter in limiters)
            {
                var dlmsLimiter = GetLimitter(limiter, token);
                if(dlmsLimiter == null)
                    continue;
                result.AddErrorOfComponent(dlmsLimiter);
                result.Value.Add(dlmsLimiter.Value);
            }
            return result;
        }

        /// <summary>
        /// A missing start or end time switches ReadArchive to reading the latest records, so both
        /// bounds must be set for a ranged read. The second OBIS is handed to ReadArchive together
        /// with the profile OBIS.
        /// </summary>
        public override Response<BaseArchive> ReadLoadProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
		{
			bool readLast = !startTime.HasValue || !endTime.HasValue;
			var archResult = Client.ReadArchive("1.0.99.1.0.255", "1.0.94.7.4.255", token, readLast, startTime, endTime);
			if (!archResult.IsOk)
				return new Response<BaseArchive>(archResult);

			return new Response<BaseArchive> { Value = new LoadProfile(CreateUnits(archResult.Value), new ArchiveMeterInfo { MeterTypeInt = MeterType, Version = MeterVersion, MeterType = ConvertMeterType(MeterType) }) };
		}

		public override Response<BaseArchive> ReadHourProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
		{
			bool readLast = !startTime.HasValue || !endTime.HasValue;
			// The second object passed to ReadArchive moved to a different OBIS on firmware at or
			// above `_newDlmsServerMi`.
			string workTimeObis = _miVersion >= _newDlmsServerMi ? "1.0.94.7.6.255" : "1.0.94.7.1.255";
			var archResult = Client.ReadArchive("1.0.99.2.0.255", workTimeObis, token, readLast, startTime, endTime);
			if (!archResult.IsOk)
				return new Response<BaseArchive>(archResult);

			return new Response<BaseArchive> { Value = new HourProfile(CreateUnits(archResult.Value), new ArchiveMeterInfo { MeterTypeInt = MeterType, Version = MeterVersion, MeterType = ConvertMeterType(MeterType) }) };
		}

		/// <summary>
		/// Collects a snapshot of network state by running several reads in turn and adding each
		/// one's errors without stopping. Max power is read only when SetSoftwareVersion enabled
		/// it, and there it passes 0.001 where the other phase reads pass 1. MiddlePower is read
		/// directly through GetUpdatedValue, so any failure there is not collected as an error.
		/// </summary>
		public override NetworkStateModel GetNetworkState(CancellationToken token)
		{
			var result = new NetworkStateModel();

			result.PassportData = LastPasportDataModel;
			result.MeterVersion = MeterVersion;

			var parameters = GetCurrentParametersProfile(token);
			result.ParametersProfile = parameters.Value;
			result.AddErrorOfComponent(parameters);

			var temperature = GetTemperature(token);
			result.Temperature = temperature.Value;
			result.AddErrorOfComponent(temperature);

			var angles = ReadPhaseRegisters(_inphaseAngels, token, 1);
			result.InphaseAngles = angles.Value;
			result.AddErrorOfComponent(angles);

			var tan = ReadPhaseRegisters(_tanObis, token, 1);
			result.Tan = tan.Value;
			result.AddErrorOfComponent(tan);

			if (IsMaxPowerSupported)
			{
				var power = ReadPhaseRegisters(_maxPowerObis, token, 0.001);
				result.MaxPower = power.Value;
				result.AddErrorOfComponent(power);
			}

			result.MiddlePower = ConvertTo(Convert.ToInt64(Client.GetUpdatedValue(new MeterObject("1.0.1.4.0.255", ObjectType.DemandRegister, 2), token)), (-3), 3);

			var tcvResult = GetTransformationCoefficentVoltage(token);
			result.TransformationCoefficentVoltage = tcvResult.Value;
			result.AddErrorOfComponent(tcvResult);

			var tcaResult = GetTransformationCoefficentAmperage(token);
			result.TransformationCoefficentAmperage = tcaResult.Value;
			result.AddErrorOfComponent(tcaResult);

			return result;
		}

		/// <summary>
		/// CSV journal parsing for this family is handled by
		/// BaseJournalProfile.ConvertProfilesFromStem.
		/// </summary>
		public override BaseJournalProfile[] ParseProfileCsv(List<CsvProfile> data)
		{
			return BaseJournalProfile.ConvertProfilesFromStem(data);
		}

		/// <summary>
		/// The Ethernet mode is one byte written to a data object.
		/// </summary>
		public override Response WriteEthernetMode(byte mode, CancellationToken token)
		{
			return Client.WriteData("0.128.6.0.1.255", mode, token);
		}

		/// <summary>
		/// Older firmware reads a limiter directly and reports null when the meter has no such
		/// object. The scaler comes from attribute 3 of the register returned as attribute 2, and
		/// defaults to 1 when that is not a register. A threshold of UInt32.MaxValue, or a duration
		/// of UInt32.MaxValue, marks the limiter inactive. For user-editable limiters, -1 also
		/// marks it inactive. Any exception, such as a duration that is not boxed as uint, becomes
		/// an error with no value.
		/// </summary>
		public override Response<DlmsLimiter> GetLimitter(DlmsLimiter dlmslimiter, CancellationToken token)
		{
			if(_miVersion >= _newDlmsServerMi)
				return base.GetLimitter(dlmslimiter, token);

            // Only the newer base path reports a minimum duration of return.
            dlmslimiter.MinimumDurationOfReturnAvailable = false;

			if (!Client.IsObjectWithObisExsists(dlmslimiter.Obis))
				return null;

            var result = new Response<DlmsLimiter>();
            try
            {
                var limiter = (GXDLMSLimiter)Client.Objects.FindByLN(ObjectType.Limiter, dlmslimiter.Obis);
                var thresholdObj = Client.GetUpdatedValue(new MeterObject(limiter, 2), token) as GXDLMSRegister;
                Double scaler = 1;
                if (thresholdObj != null)
                {
                    Client.GetUpdatedValue(new MeterObject(thresholdObj, 3), token);
                    scaler = thresholdObj.Scaler;
                }

                long threshold = Convert.ToInt64(Client.GetUpdatedValue(new MeterObject(limiter, 3), token));
                uint minOverThresholdDuration = (uint)Client.GetUpdatedValue(new MeterObject(limiter, 6), token);


                if (dlmslimiter.CanUserChangeValue)
                {
                    if (minOverThresholdDuration == UInt32.MaxValue || threshold == UInt32.MaxValue || threshold == -1)
                    {
                        dlmslimiter.IsActive = false;
						dlmslimiter.Scaler = scaler;
                    }
                    else
                    {
                        dlmslimiter.IsActive = true;
                        dlmslimiter.MinimumDurationOfExcess = minOverThresholdDuration;
						dlmslimiter.TheresholdValue = threshold;
						dlmslimiter.Scaler = scaler;
                    }
                }
                else
                {
                    if (minOverThresholdDuration == UInt32.MaxValue || threshold == UInt32.MaxValue)
                    {
                        dlmslimiter.IsActive = false;
						dlmslimiter.Scaler = scaler;
                    }
                    else
                    {
                        dlmslimiter.IsActive = true;
                        dlmslimiter.MinimumDurationOfExcess = minOverThresholdDuration;
                        dlmslimiter.TheresholdValue = threshold;
						dlmslimiter.Scaler = scaler;
                    }
                }
				result.Value = dlmslimiter;
            }
            catch (Exception ex)
            {
                result.AddError(ex.Message);
            }
            return result;
        }

		/// <summary>
		/// Reads attribute 3 (scaler and unit) before attribute 2, so the register already holds
		/// its scaler when the value arrives. Returns the object itself, with both attributes
		/// updated.
		/// </summary>
		public GXDLMSRegister ReadRegister(string obis, CancellationToken token)
		{
			var reg = (GXDLMSRegister)Client.Objects.FindByLN(ObjectType.Register, obis);
			Client.GetUpdatedValue(new MeterObject(reg, 3), token);
			Client.GetUpdatedValue(new MeterObject(reg, 2), token);
			return reg;
		}

        /// <summary>
        /// Newer firmware encodes temperature as a short register and older firmware as an int
        /// register.
        /// </summary>
        public override Response<double?> GetTemperature(CancellationToken token)
		{
			if (_miVersion >= _newDlmsServerMi)
                return ReadShortRegisterAndConvertToDouble(_temperatureObis, token);

			return ReadIntRegisterAndConvertToDouble(_temperatureObis, token);
		}

		/// <summary>
		/// Encrypts the ASCII bytes of the new password with GXSecure.Secure, using the old
		/// password's bytes as the key and 0 as the third argument. The result is passed as an
		/// octet string to method 2 of this association object. ASCIIEncoding turns non-ASCII
		/// characters into '?', so such passwords do not survive the conversion.
		/// </summary>
		public override Response ChangeConfiguratorPassword(string newPassword, string oldPassword, CancellationToken token)
		{
			var ascEnc = new System.Text.ASCIIEncoding();
			var association = (GXDLMSAssociationLogicalName)Client.Objects.FindByLN(ObjectType.AssociationLogicalName, "0.0.40.0.3.255");
			var data = Gurux.DLMS.Secure.GXSecure.Secure(Client.Settings, Client.Settings.Cipher, 0u, ascEnc.GetBytes(newPassword), ascEnc.GetBytes(oldPassword));
			return Client.Execute(association, 2, token, data, DataType.OctetString);
		}

        /// <summary>
        /// Finds the column for `ObisCode` in the captured columns and takes that element of the
        /// row. It then finds the same OBIS in the scaler profile's columns and reads the first
        /// element of that structure as a signed scaler. For example, if the OBIS is the third
        /// column in both lists, it uses profileValues[2] and ((object[])scaleArray[2])[0]. The
        /// pair goes to ConvertTo with `additionalMult`. A missing OBIS gives index -1, and that
        /// exception, like any other, is printed and yields null.
        /// </summary>
        double? GetValueForProfile(List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> profileCaptureObjects, object[] profileValues, object[] scaleArray, string ObisCode, List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> scaleobj, long additionalMult = 3)
        {
            double? result = null;

            try
            {
                int source_index = profileCaptureObjects.FindIndex(m => m.Key.LogicalName.Equals(ObisCode));
                object rawValue = profileValues[source_index];
                int scale_index = scaleobj.FindIndex(m => m.Key.LogicalName.Equals(ObisCode));
                sbyte scale = (sbyte)((object[])scaleArray[scale_index])[0];

                result = ConvertTo(Convert.ToInt64(rawValue), Convert.ToInt64(scale), additionalMult);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return result;
        }

		/// <summary>
		/// Reads the energy profile and both transformation coefficients, and returns early with
		/// errors if any of those three fails. It then fills totals, per-tariff values and losses
		/// from the profile. Combined active energy is set only when both import and export are
		/// present, so a missing side leaves it null.
		/// </summary>
		public override Response<EnergyReport> GetEnergyReport(CancellationToken token)
		{
			var energyReport = new EnergyReport();

			var readResult = Client.ReadProfile("1.0.94.7.0.255", "1.0.94.7.3.255", token);

			var commonResult = new Response<EnergyReport>();
			commonResult.AddErrorOfComponent(readResult);
			if (!commonResult.IsOk)
				return commonResult;

			var currentValuesResult = GetTransformationCoefficentAmperage(token);
			commonResult.AddErrorOfComponent(currentValuesResult);
			if (!commonResult.IsOk)
				return commonResult;

			energyReport.AmperageTransformationCoeff = currentValuesResult.Value;

			var tcvResult = GetTransformationCoefficentVoltage(token);
			commonResult.AddErrorOfComponent(tcvResult);
			if (!commonResult.IsOk)
				return commonResult;

			energyReport.VoltageTransformationCoeff = tcvResult.Value;

			var profile = readResult.Value;

			var ai = profile.GetFractionalValueForProfile ("1.0.1.8.0.255", -3, 6);
			var ae = profile.GetFractionalValueForProfile ("1.0.2.8.0.255", -3, 6);

			energyReport.SummaryEnergy.ActiveImport = ai;
            energyReport.SummaryEnergy.ActiveExport = ae;

            energyReport.SummaryEnergy.ReactiveExport = profile.GetFractionalValueForProfile("1.0.4.8.0.255", -3, 6);
            energyReport.SummaryEnergy.ReactiveImport = profile.GetFractionalValueForProfile("1.0.3.8.0.255", -3, 6);

            if (ai != null && ae != null)
            {
				energyReport.SummaryEnergy.ActiveEnergy = ai + ae;
            }

            energyReport.TimeStamp = profile.GetTimestamp("0.0.1.0.0.255");

			// Newer firmware stores tariffs 1 to 8 in the profile. For i = 0, the OBIS codes built
			// here are "1.0.1.8.1.255" through "1.0.4.8.1.255". Older firmware only gives active
			// import per tariff, read as separate registers.
			if (_miVersion >= _newEnergyVersionMi)
			{
				for (int i = 0; i < 8; i++)
				{
					TariffEnergy tariffEnergy = new TariffEnergy(i + 1);

					var ti = profile.GetFractionalValueForProfile("1.0.1.8." + (i + 1) + ".255", -3, 6);
					var te = profile.GetFractionalValueForProfile("1.0.2.8." + (i + 1) + ".255", -3, 6);

					tariffEnergy.ActiveImport = ti;
					tariffEnergy.ActiveExport = te;

					tariffEnergy.ReactiveImport = profile.GetFractionalValueForProfile("1.0.3.8." + (i + 1) + ".255", -3, 6);
					tariffEnergy.ReactiveExport = profile.GetFractionalValueForProfile("1.0.4.8." + (i + 1) + ".255", -3, 6);

					if (ti != null && te != null)
                    {
						tariffEnergy.ActiveEnergy = te + ti;
					}
					energyReport.EnergyByTariffs.Add(tariffEnergy);
				}
			}
			else
			{
				for (int i = 0; i < 8; i++)
				{
					TariffEnergy tariffEnergy = new TariffEnergy(i + 1);
					tariffEnergy.ActiveImport = ReadRegisterAsFractionalNumber("1.0.1.8." + (i + 1) + ".255", token);
					energyReport.EnergyByTariffs.Add(tariffEnergy);
				}
			}

			// Losses are computed only when the profile holds both loss columns. Transform losses
			// are divided by the value at 1.0.0.10.1.255 and line losses multiplied by the value
			// at 1.0.0.10.2.255, each times 10^-3. For example, 5000 / 10 * 0.001 = 0.5. A failed
			// coefficient read leaves that loss unset, and its error is not added to the response.
			if (profile.IsObisExsits(_lineLossesObis) && profile.IsObisExsits(_transformLossesObis))
			{
				var lineL = profile.GetDoubleValue(_lineLossesObis, 0);
				var transformL = profile.GetDoubleValue(_transformLossesObis, 0);

				var vfR = Client.ReadRegister<double>("1.0.0.10.1.255", token);
				var afR = Client.ReadRegister<double>("1.0.0.10.2.255", token);

				if (vfR.IsOk)
				{
					energyReport.TransformLosses = transformL.Value / Convert.ToDouble(vfR.Value) * Math.Pow(10, -3);
				}
				if (afR.IsOk)
				{
					energyReport.LineLosses = lineL.Value * Convert.ToDouble(afR.Value) * Math.Pow(10, -3);
				}
			}
			commonResult.Value = energyReport;
			return commonResult;
		}

		/// <summary>
		/// The asymmetry and flicker registers are always read. Every later value is read only if
		/// its OBIS appears in the meter's object list, so on meters without it the field keeps its
		/// default and no error is recorded.
		/// </summary>
		public override Response<CurrentQuality> GetNetworkQuality(CancellationToken token)
		{
			var result = new Response<CurrentQuality> { Value = new CurrentQuality() };

			var kur0 = Client.ReadRegister<double>("1.0.136.7.0.255", token);
            result.AddErrorOfComponent(kur0);
            result.Value.ZeroUnsimmetryCoef = kur0.Value;

            var kuob = Client.ReadRegister<double>("1.0.135.7.0.255", token);
            result.AddErrorOfComponent(kuob);
            result.Value.ReverseUnsimmetryCoef = kuob.Value;

            var kp1 = Client.ReadRegister<double>("1.0.11.7.127.255", token);
            result.AddErrorOfComponent(kp1);
            result.Value.FlickerA = kp1.Value;

			var kp2 = Client.ReadRegister<double>("1.0.12.7.127.255", token);
            result.AddErrorOfComponent(kp2);
            result.Value.FlickerB = kp2.Value;
				
			var kp3 = Client.ReadRegister<double>("1.0.15.7.127.255", token);
            result.AddErrorOfComponent(kp3);
            result.Value.FlickerC = kp3.Value;

			if (Client.IsObjectWithObisExsists("1.128.1.24.0.255"))
			{
				var pd1 = Client.ReadRegister<double>("1.128.1.24.0.255", token);
				result.AddErrorOfComponent(pd1);

				result.Value.PositiveDeviationPhaseA = pd1.Value;
			}

			if (Client.IsObjectWithObisExsists("1.129.1.24.0.255"))
			{
				var pd2 = Client.ReadRegister<double>("1.129.1.24.0.255", token);
				result.AddErrorOfComponent(pd2);

				result.Value.PositiveDeviationPhaseB = pd2.Value;
			}

			if (Client.IsObjectWithObisExsists("1.130.1.24.0.255"))
			{
				var pd3 = Client.ReadRegister<double>("1.130.1.24.0.255", token);
				result.AddErrorOfComponent(pd3);

				result.Value.PositiveDeviationPhaseC = pd3.Value;
			}

			if (Client.IsObjectWithObisExsists("1.128.2.24.0.255"))
			{
				var nd1 = Client.ReadRegister<double>("1.128.2.24.0.255", token);
				result.AddErrorOfComponent(nd1);

				result.Value.NegativeDeviationPhaseA = nd1.Value;
			}

			if (Client.IsObjectWithObisExsists("1.129.2.24.0.255"))
			{
				var nd2 = Client.ReadRegister<double>("1.129.2.24.0.255", token);
				result.AddErrorOfComponent(nd2);

				result.Value.NegativeDeviationPhaseB = nd2.Value;
			}

			if (Client.IsObjectWithObisExsists("1.130.2.24.0.255"))
			{
				var nd3 = Client.ReadRegister<double>("1.130.2.24.0.255", token);
				result.AddErrorOfComponent(nd3);

				result.Value.NegativeDeviationPhaseC = nd3.Value;
			}

			if (Client.IsObjectWithObisExsists("1.0.131.27.0.255"))
			{
				var curRef = Client.ReadRegister<double>("1.0.131.27.0.255", token);
				result.AddErrorOfComponent(curRef);

				result.Value.CurrentReactive = curRef.Value;
			}

            if (Client.IsObjectWithObisExsists("1.0.131.43.0.255"))
            {
                var curDur = Client.ReadRegister<uint>("1.0.131.43.0.255", token);
                result.AddErrorOfComponent(curDur);

                result.Value.CurrentDuration = curDur.Value;
            }

			if (Client.IsObjectWithObisExsists("0.0.96.14.1.255"))
			{
				var curZone = Client.ReadData<byte>("0.0.96.14.1.255", token);
				result.AddErrorOfComponent(curZone);

				result.Value.CurrentDayZone = curZone.Value;
			}

			if (Client.IsObjectWithObisExsists("1.0.131.43.1.255"))
			{
				var highZoneDuration = Client.ReadRegister<uint>("1.0.131.43.1.255", token);
				result.AddErrorOfComponent(highZoneDuration);

				result.Value.HighZoneDuration = highZoneDuration.Value;
			}

			if (Client.IsObjectWithObisExsists("1.0.131.43.2.255"))
			{
				var lowZoneDuration = Client.ReadRegister<uint>("1.0.131.43.2.255", token);
				result.AddErrorOfComponent(lowZoneDuration);

				result.Value.LowZoneDuration = lowZoneDuration.Value;
			}

			if (Client.IsObjectWithObisExsists("1.0.131.38.1.255"))
			{
				var lowZoneCoef = Client.ReadRegister<double>("1.0.131.38.1.255", token);
				result.AddErrorOfComponent(lowZoneCoef);

				result.Value.LowZoneMaxValue = lowZoneCoef.Value;
			}

			if (Client.IsObjectWithObisExsists("1.0.131.38.2.255"))
			{
				var highZoneCoef = Client.ReadRegister<double>("1.0.131.38.2.255", token);
				result.AddErrorOfComponent(highZoneCoef);

				result.Value.HighZoneMaxValue = highZoneCoef.Value;
			}

			return result;
		}

        /// <summary>
        /// Reads every row of the profile at "1.0.94.7.5.255" with its column list. It then reads
        /// the column list and the first row of a second profile, whose OBIS depends on the
        /// firmware; each entry in that row is a scaler structure for a column. Each data row
        /// becomes a TelemetryItem whose values are scaled with the matching entry. Any exception,
        /// including a null row array, is caught, the message is added as an error, and the value
        /// is left null.
        /// </summary>
        public override Response<TelemetryItem[]> ReadTelemetryProfile(CancellationToken token)
        {
            var result = new Response<TelemetryItem[]>();
            try
			{
				var telemetryItems = new List<TelemetryItem>();

				var silentProfile = Client.Objects.FindByLN(ObjectType.ProfileGeneric, "1.0.94.7.5.255") as GXDLMSProfileGeneric;
				var capturedObjecets = Client.ReadCollumns(silentProfile, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;
				var profileDataList = Client.ReadProfile(silentProfile, token) as object[][];
				var profileDataArray = profileDataList?.ToArray();

				var profile = (GXDLMSProfileGeneric)Client.ParsedObjects.FindByLN(ObjectType.ProfileGeneric, _miVersion >= _newDlmsServerMi
													? "1.0.94.7.12.255"
													: "1.0.94.7.3.255");
				var scaleobj = Client.ReadCollumns(profile, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;
				// Only one row is needed from the second profile, because it serves purely as the
				// source of scalers.
				var scaleValuesArray = (Client.ReadProfileByCountWithReconnect(1, profile, 1, token) as object[][])
								.First();

				foreach (var item in profileDataArray)
				{
					TelemetryItem telew = new TelemetryItem();

					telew.TimeStamp = GetValueForProfile<GXDateTime>(capturedObjecets, item, "0.0.1.0.0.255");

                    // Voltages and currents pass 0 as the extra multiplier to GetValueForProfile,
                    // where the default is 3.
                    telew.VoltageA = GetValueForProfile(capturedObjecets, item, scaleValuesArray, "1.0.32.7.0.255",  scaleobj, 0);
					telew.VoltageB = GetValueForProfile(capturedObjecets, item, scaleValuesArray, "1.0.52.7.0.255",  scaleobj, 0);
					telew.VoltageC = GetValueForProfile(capturedObjecets, item, scaleValuesArray, "1.0.72.7.0.255",  scaleobj, 0);

                    telew.AmperageA = GetValueForProfile(capturedObjecets, item, scaleValuesArray, "1.0.31.7.0.255", scaleobj, 0);
                    telew.AmperageB = GetValueForProfile(capturedObjecets, item, scaleValuesArray, "1.0.51.7.0.255", scaleobj, 0);
                    telew.AmperageC = GetValueForProfile(capturedObjecets, item, scaleValuesArray, "1.0.71.7.0.255", scaleobj, 0);

                    // Powers go through the base GetFractionalValueForProfile with the raw column
                    // type given explicitly. The power factor passes 0 instead of -3 as its first
                    // numeric argument.
                    telew.ReactivePower = GetFractionalValueForProfile<int>(capturedObjecets, item, scaleobj, scaleValuesArray, "1.0.3.7.0.255", -3, 6);
                    telew.ActivePower = GetFractionalValueForProfile<int>(capturedObjecets, item, scaleobj, scaleValuesArray, "1.0.1.7.0.255", -3, 6);
                    telew.Power = GetFractionalValueForProfile<uint>(capturedObjecets, item, scaleobj, scaleValuesArray, "1.0.9.7.0.255", -3, 6);
					telew.PowerCoefficent = GetFractionalValueForProfile<int>(capturedObjecets, item, scaleobj, scaleValuesArray, "1.0.13.7.0.255", 0, 6);

					telemetryItems.Add(telew);
				}

                result.Value = telemetryItems.ToArray();
			}
			catch(Exception ex)
			{
                result.AddError(ex.Message);
			}

            return result;
        }
	}
}
