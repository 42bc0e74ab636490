/*
 * Wraps one DLMS client connection to an electricity meter behind a process-wide singleton that
 * view models call to read and write settings, profiles, journals, clock, tariff and firmware
 * data. Public operations build a Task and hand it to AddActionToQueue, which admits one task at a
 * time. TryToStart then marks the manager busy, pauses the two-second keep-alive timer and frees
 * the slot when the task ends. Each task takes a token from the shared CancellationTokenSource,
 * reports progress through StatusPanelHelper, sends exceptions to HandleExeption and returns data
 * through a callback. Meter-specific work goes to CurrentMeter, which Connect chooses.
 */
using CommonDlmsModels;
using DLMSClient.Net;
using DLMSClient.Net.BaseTypes;
using DLMSClient.Net.DlmsEventsProfiles;
using DLMSClient.Net.MeterVariants;
using DLMSClient.Net.Notification;
using Gurux.DLMS;
using Gurux.DLMS.Enums;
using Gurux.DLMS.Objects;
using Gurux.DLMS.ManufacturerSettings;
using Gurux.DLMS.Objects.Enums;
using GalaSoft.MvvmLight.Messaging;
using Meter_Config.Models;
using Meter_Config.View;
using Meter_Config.ViewModel;
using Meter_Config.ViewModel.Configuration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Globalization;
using System.Timers;
using MainWindowLib;
using System.Security.Policy;

namespace Meter_Config.Managers
{
    /// <summary>
    /// Singleton reached through Instance, since the constructor is private. It derives from
    /// ObservableObject so that IsBusy and IsConnected changes raise property notifications for
    /// bound views.
    /// </summary>
    public class DlmsManager : ObservableObject
    {
        /// <summary>
        /// Volatile so that the unlocked null check in Instance sees a fully published object when
        /// another thread created it.
        /// </summary>
        private static volatile DlmsManager instance;
        /// <summary>
        /// Lock object guarding the second, locked null check in Instance.
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Folder named Meter_Config under the current user's roaming application-data directory.
        /// </summary>
        private static readonly string baseFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Meter_Config");

        /// <summary>
        /// Active DLMS client. It starts as a Reader-access client with no link interface, and
        /// ConfigureDLMS replaces it as a whole. Code that kept an older reference therefore keeps
        /// talking to the old client.
        /// </summary>
        public ClientDLMS client;

        /// <summary>
        /// Builds a meter object of the type given by MeterTypeInt, bound to the current client,
        /// and stamps it with the stored software version. CurrentMeter itself is left unchanged.
        /// </summary>
        internal BaseMeter GetMeterInstance(ProfileMeterInfo version)
        {
            BaseMeter meter = BaseMeter.GetInstance(this.client, version.MeterTypeInt);
            meter.SetSoftwareVersion(version.Version);
            return meter;
        }

        /// <summary>
        /// Same construction as the ProfileMeterInfo overload, but fed from archive metadata.
        /// </summary>
        internal BaseMeter GetMeterInstance(ArchiveMeterInfo version)
        {
            BaseMeter meter = BaseMeter.GetInstance(this.client, version.MeterTypeInt);
            meter.SetSoftwareVersion(version.Version);
            return meter;
        }

        /// <summary>
        /// Placeholder meter with a null client until Connect assigns the detected or user-chosen
        /// meter. Members can therefore be reached before any connection without a null check on
        /// CurrentMeter.
        /// </summary>
        public BaseMeter CurrentMeter { get; set; } = new BaseMeter(null, 0);

        /// <summary>
        /// Every notification received from the client since the last ClearNotifications.
        /// ClientNotificationChanged appends to it and publishes the new count.
        /// </summary>
        public List<MeterNotification> Notifications { get; set; } = new List<MeterNotification>();

        /// <summary>
        /// Queues GetActivePowerForPeriod through HandleGetMethod. The returned flag is
        /// AddActionToQueue's, so false means the request was not started at once.
        /// </summary>
        public bool ReadActivePowerForPeriod(Action<Response<ulong>> callback)
        {
            return HandleGetMethod(callback, GetActivePowerForPeriod, AppTranslator.GetTranslatedString("Получение периода записи ..."), AppTranslator.GetTranslatedString("Получение периода записи завершено"), AppTranslator.GetTranslatedString("Ошибка при получение периода записи"));
        }

        private Response<ulong> GetActivePowerForPeriod(CancellationToken token)
        {
            return CurrentMeter.GetActivePowerForPeriod(token);
        }

        /// <summary>
        /// Writes the period on a queued task. The callback sits outside the try, so it runs after
        /// success, failure or an exception.
        /// </summary>
        public bool SetActivePowerForPeriod(Action callback, ulong value)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Отправка периода записи ..."));
                // The token is taken inside the task body. A cancellation that happens before the
                // task runs is therefore not seen, because GetCancellationToken then returns a
                // fresh token. HandleGetMethod instead also hands its token to the Task itself.
                var cancelToken = GetCancellationToken();
                try
                {
                    if (CurrentMeter.WriteActivePowerForPeriod(value, cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Отправка периода записи завершена"));
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при отправке периода записи"));
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при отправке периода записи"));
                }

                callback();
            }));
        }

        private Response<uint> GetWritePeriod(CancellationToken token)
        {
            return CurrentMeter.GetWritePeriod(token);
        }

        public bool ReadWritePeriod(Action<Response<uint>> callback)
        {
            return HandleGetMethod(callback, GetWritePeriod, AppTranslator.GetTranslatedString("Получение периода записи ..."), AppTranslator.GetTranslatedString("Получение периода записи завершено"), AppTranslator.GetTranslatedString("Ошибка при получение периода записи"));
        }

        /// <summary>
        /// Chooses which type's SetWritePeriod is called from the runtime meter type, with
        /// BaseMeter's member as the last resort. Status texts are looked up directly in
        /// AllTranslatedContent by LanguageKey. The callback runs on every outcome, exceptions
        /// included.
        /// </summary>
        public bool SetWritePeriod(uint value, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отправка периода записи ..."][AppTranslator.LanguageKey]);
                var cancelToken = GetCancellationToken();
                try
                {
                    if (CurrentMeter is KFThreePhase)
                    {
                        if ((CurrentMeter as LJSinglePhase).SetWritePeriod(value, cancelToken).IsOk)
                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отправка периода записи завершена"][AppTranslator.LanguageKey]);
                        else
                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при отправке периода записи"][AppTranslator.LanguageKey]);
                    }
                    else
                    if (CurrentMeter is KFSinglePhase)
                    {
                        if ((CurrentMeter as KFSinglePhase).SetWritePeriod(value, cancelToken).IsOk)
                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отправка периода записи завершена"][AppTranslator.LanguageKey]);
                        else
                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при отправке периода записи"][AppTranslator.LanguageKey]);
                    }
                    else
                    {
                        if (CurrentMeter.SetWritePeriod(value, cancelToken).IsOk)
                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отправка периода записи завершена"][AppTranslator.LanguageKey]);
                        else
                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при отправке периода записи"][AppTranslator.LanguageKey]);
                    }
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при отправке периода записи"));
                }

                callback();
            }));
        }

        /// <summary>
        /// Writes the end-of-period date. There is no callback, so callers learn the outcome only
        /// from the status panel.
        /// </summary>
        public bool WritePeriodDate(GXDateTime date)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись даты окончания периода ..."][AppTranslator.LanguageKey]);
                var cancelToken = GetCancellationToken();
                try
                {
                    if (CurrentMeter.WriteMonthPeriod(date, cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись даты окончания периода завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при записи даты окончания периода"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи даты окончания периода"));
                }
            }));
        }

        /// <summary>
        /// Reads the end-of-period date. The callback gets the response whether or not IsOk is set,
        /// but it is skipped when the read throws.
        /// </summary>
        public bool ReadPeriodDate(Action<Response<GXDateTime>> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение даты окончания периода ..."][AppTranslator.LanguageKey]);
                var cancelToken = GetCancellationToken();
                try
                {
                    var result = CurrentMeter.ReadMonthPeriod(cancelToken);
                    if (result.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение даты окончания периода завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при чтении даты окончания периода"][AppTranslator.LanguageKey]);
                    callback(result);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при чтении даты окончания периода"));
                }
            }));
        }

        /// <summary>
        /// Reads the register's scaler and value, then wraps the raw value with an exponent three
        /// below the real scaler and a third argument of 6. For example, raw 12345 with real scaler
        /// -2 is passed as 12345 with exponent -5.
        /// </summary>
        private FractionalNumber ReadRegisterAsFractionalNumber(string obis, CancellationToken token)
        {
            GXDLMSRegister register = ReadRegister(obis, token);
            return new FractionalNumber(Convert.ToInt64(register.RawValue), register.GetRealScaler() - 3, 6);
        }

        /// <summary>
        /// Clears the chosen event profiles, dispatching on the runtime meter type. result starts
        /// true and is overwritten by whichever branch runs, so it always reflects the meter's
        /// response.
        /// </summary>
        public bool ResetJournals(EventProfileType[] profiles)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Сброс журналов ..."][AppTranslator.LanguageKey]);
                    bool result = true;
                    if (CurrentMeter is KFThreePhase)
                    {
                        var response = (CurrentMeter as KFThreePhase).ResetEventProfiles(profiles, cancelToken);
                        result = response.IsOk;
                    }
                    else
                        if (CurrentMeter is KFSinglePhase)
                    {
                        var response = (CurrentMeter as KFSinglePhase).ResetEventProfiles(profiles, cancelToken);
                        result = response.IsOk;
                    }
                    else
                    {
                        var response = CurrentMeter.ResetEventProfiles(profiles, cancelToken);
                        result = response.IsOk;
                    }

                    if (result)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Сброс журналов завершен"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при сбросе журналов"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при сбросе журналов"));
                }
            }));
        }



        /// <summary>
        /// Passes a null callback, which HandleGetMethod accepts; only the status panel reports the
        /// outcome of the reset.
        /// </summary>
        public bool ResetCurrentProfile()
        {
            return HandleGetMethod(null, ResetCurrentProfile, AppTranslator.GetTranslatedString("Сброс профиля нагрузки ..."), AppTranslator.GetTranslatedString("Сброс профиля нагрузки завершен"), AppTranslator.GetTranslatedString("Ошибка при сбросе профиля нагрузки"));
        }


        /// <summary>
        /// The lambda captures both time bounds so that the three-argument private overload fits
        /// HandleGetMethod's token-only delegate. Null bounds go to the meter unchanged.
        /// </summary>
        public bool ReadLoadProfile(DateTime? startTime, DateTime? endTime, Action<Response<BaseArchive>> callback)
        {
            return HandleGetMethod(callback, (CancellationToken token) =>
            {
                return ReadLoadProfile(startTime, endTime, token);
            }, AppTranslator.GetTranslatedString("Обновление профиля нагрузки ..."),
            AppTranslator.GetTranslatedString("Обновление профиля нагрузки завершено"),
            AppTranslator.GetTranslatedString("Ошибка при обновлении профиля нагрузки"));
        }

        /// <summary>
        /// Same adapter pattern as ReadLoadProfile, for the hourly profile.
        /// </summary>
        public bool ReadHourProfile(DateTime? startTime, DateTime? endTime, Action<Response<BaseArchive>> callback)
        {
            return HandleGetMethod(callback, (CancellationToken token) =>
            {
                return ReadHourProfile(startTime, endTime, token);
            }, AppTranslator.GetTranslatedString("Обновление часового профиля ..."),
            AppTranslator.GetTranslatedString("Обновление часового профиля завершено"),
            AppTranslator.GetTranslatedString("Ошибка при обновлении часового профиля"));
        }

        /// <summary>
        /// Same adapter pattern as ReadLoadProfile, for the daily profile.
        /// </summary>
        public bool ReadDayProfile(DateTime? startTime, DateTime? endTime, Action<Response<BaseArchive>> callback)
        {
            return HandleGetMethod(callback, (CancellationToken token) =>
            {
                return ReadDayProfile(startTime, endTime, token);
            }, AppTranslator.GetTranslatedString("Обновление ежесуточного профиля ..."),
            AppTranslator.GetTranslatedString("Обновление ежесуточного профиля завершено"),
            AppTranslator.GetTranslatedString("Ошибка при обновлении ежесуточного профиля"));
        }

        /// <summary>
        /// Same adapter pattern as ReadLoadProfile, for the monthly profile.
        /// </summary>
        public bool ReadMonthProfile(DateTime? startTime, DateTime? endTime, Action<Response<BaseArchive>> callback)
        {
            return HandleGetMethod(callback, (CancellationToken token) =>
            {
                return ReadMonthProfile(startTime, endTime, token);
            }, AppTranslator.GetTranslatedString("Обновление ежемесячного профиля ..."),
            AppTranslator.GetTranslatedString("Обновление ежемесячного профиля завершено"),
            AppTranslator.GetTranslatedString("Ошибка при обновлении ежемесячного профиля"));
        }

        /// <summary>
        /// Same adapter pattern as ReadLoadProfile, for the yearly profile.
        /// </summary>
        public bool ReadYearProfile(DateTime? startTime, DateTime? endTime, Action<Response<BaseArchive>> callback)
        {
            return HandleGetMethod(callback, (CancellationToken token) =>
            {
                return ReadYearProfile(startTime, endTime, token);
            }, AppTranslator.GetTranslatedString("Обновление годового профиля ..."),
            AppTranslator.GetTranslatedString("Обновление годового профиля завершено"),
            AppTranslator.GetTranslatedString("Ошибка при обновлении годового профиля"));
        }

        private Response<BaseArchive> ReadLoadProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return CurrentMeter.ReadLoadProfile(startTime, endTime, token);
        }

        private Response<BaseArchive> ReadHourProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return CurrentMeter.ReadHourProfile(startTime, endTime, token);
        }

        private Response<BaseArchive> ReadDayProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return CurrentMeter.ReadDayProfile(startTime, endTime, token);
        }

        private Response<BaseArchive> ReadMonthProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            return CurrentMeter.ReadMonthProfile(startTime, endTime, token);
        }

        private Response<BaseArchive> ReadYearProfile(DateTime? startTime, DateTime? endTime, CancellationToken token)
        {
            Response<BaseArchive> result = new Response<BaseArchive>();
            result = CurrentMeter.ReadYearProfile(startTime, endTime, token);
            return result;
        }

        private Response ResetCurrentProfile(CancellationToken token)
        {
            return CurrentMeter.ResetCurrentProfile(token);
        }

        /// <summary>
        /// Queued reset whose bool from AddActionToQueue is dropped, so the caller cannot tell
        /// whether the task was accepted. The outcome is shown only in the status panel.
        /// </summary>
        public void ResetCurrentReadings()
        {
            AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Сброс текущих показаний ..."][AppTranslator.LanguageKey]);
                    var response = CurrentMeter.ResetCurrentReadings(cancelToken);
                    if (response.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Сброс текущих показаний завершен"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при сбросе текущих показаний"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при сбросе текущих показаний"));
                }
            }));
        }

        /// <summary>
        /// Same flow as ResetCurrentReadings, but it calls RestMaxPower and shows its own start
        /// text. The success and failure texts are shared with ResetCurrentReadings.
        /// </summary>
        public void ResetMaxPower()
        {
            AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Сброс текущих показаний (макс мощность)..."][AppTranslator.LanguageKey]);
                    var response = CurrentMeter.RestMaxPower(cancelToken);
                    if (response.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Сброс текущих показаний завершен"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при сбросе текущих показаний"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при сбросе текущих показаний"));
                }
            }));
        }

        /// <summary>
        /// The profile resets share one shape: a public method queues the private token overload
        /// through HandleGetMethod with no callback.
        /// </summary>
        public bool ResetDayProfile()
        {
            return HandleGetMethod(null, ResetDayProfile, AppTranslator.GetTranslatedString("Сброс ежесуточного профиля ..."), AppTranslator.GetTranslatedString("Сброс ежесуточного профиля завершен"), AppTranslator.GetTranslatedString("Ошибка при сбросе ежесуточного профиля"));
        }

        private Response ResetDayProfile(CancellationToken token)
        {
            return CurrentMeter.ResetDayProfile(token);
        }

        public bool ResetMonthProfile()
        {
            return HandleGetMethod(null, ResetMonthProfile, AppTranslator.GetTranslatedString("Сброс ежемесячного профиля ..."), AppTranslator.GetTranslatedString("Сброс ежемесячного профиля завершен"), AppTranslator.GetTranslatedString("Ошибка при сбросе ежемесячного профиля"));
        }

        private Response ResetMonthProfile(CancellationToken token)
        {
            return CurrentMeter.ResetMonthProfile(token);
        }

        public bool ResetYearProfile()
        {
            return HandleGetMethod(null, ResetYearProfile, AppTranslator.GetTranslatedString("Сброс годового профиля ..."), AppTranslator.GetTranslatedString("Сброс годового профиля завершен"), AppTranslator.GetTranslatedString("Ошибка при сбросе годового профиля"));
        }

        private Response ResetYearProfile(CancellationToken token)
        {
            return CurrentMeter.ResetYearProfile(token);
        }

        public bool ResetHourProfile()
        {
            return HandleGetMethod(null, ResetHourProfile, AppTranslator.GetTranslatedString("Сброс часового профиля ..."), AppTranslator.GetTranslatedString("Сброс часового профиля завершен"), AppTranslator.GetTranslatedString("Ошибка при сбросе часового профиля"));
        }

        private Response ResetHourProfile(CancellationToken token)
        {
            return CurrentMeter.ResetHourProfile(token);
        }

        /// <summary>
        /// True when the client's object list holds a script table with this logical name. It is
        /// evaluated on every access, never cached.
        /// </summary>
        public bool IsGatewaySupported => client.Objects.FindByLN(ObjectType.ScriptTable, "0.0.10.0.130.255") != null;

        /// <summary>
        /// Runs inside the queued SetPassword task. An empty password is always rejected. Reader
        /// passwords may have 1 to 8 characters and Configurator passwords 1 to 16. Any other type
        /// only needs to be non-empty, and a null password throws on Length. The messages here are
        /// literal, not translated.
        /// </summary>
        private bool CheckValidPassword(PasswordType type, string password)
        {

            if (password.Length == 0)
            {
                StatusPanelHelper.UpdateStatus("Пароль не может быть пустым");
                return false;
            }


            if (type == PasswordType.Reader)
            {
                if (password.Length > 8)
                {
                    StatusPanelHelper.UpdateStatus("Максимум 8 символов. Отклонено");
                    return false;
                }

            }
            else
                if (type == PasswordType.Configurator)
            {
                if (password.Length > 16)
                {
                    StatusPanelHelper.UpdateStatus("Максимум 16 символов. Отклонено");
                    return false;
                }
            }

            return true;

        }
        /// <summary>
        /// Validates the password, then changes it for the given access level. On success it stores
        /// the new value as CurrentPassword, so a later Configurator change can send it as the old
        /// password.
        /// </summary>
        public bool SetPassword(PasswordType type, string password)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Изменение пароля ..."));


                // Rejected input ends the task after CheckValidPassword's message, and nothing is
                // sent to the meter.
                if (!CheckValidPassword(type, password))
                {
                    return;
                }


                try
                {
                    if (type == PasswordType.Reader)
                    {
                        if (CurrentMeter.ChangeReaderPassword(password, cancelToken).IsOk)
                        {
                            StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Изменение пароля завершено"));
                            CurrentPassword = password;
                        }
                        else
                            StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при изменении пароля"));
                    }
                    else
                    {
                        // Every type other than Reader takes this branch; the meter call needs the
                        // current password as well as the new one.
                        if (CurrentMeter.ChangeConfiguratorPassword(password, CurrentPassword, cancelToken).IsOk)
                        {
                            StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Изменение пароля завершено"));
                            CurrentPassword = password;
                        }
                        else
                            StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при изменении пароля")); ;
                    }

                    // After either branch the link is hard-disconnected through the singleton and
                    // IsConnected is set false. That setter closes the connection and clears any
                    // pending task. The last status message then overwrites the earlier ones.
                    StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Изменение пароля завершено"));
                    Instance.client.HardDisconnect();
                    Instance.IsConnected = false;
                    StatusPanelHelper.UpdateStatus("Изменение пароля завершено. Отключено");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при изменении пароля"));
                }
            }));
        }

        /// <summary>
        /// Sends a firmware image given as raw bytes. The callback receives true only when the
        /// meter reports success, and false on failure or exception.
        /// </summary>
        public bool WriteMiFirmWare(Action<bool> callback, byte[] fileBytes)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus("Запись ПО ...");
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    var result = CurrentMeter.WriteMiFirmware(fileBytes, cancelToken);
                    StatusPanelHelper.UpdateStatus(result.IsOk ? "Запись ПО завершена" : "Ошибка при записи ПО");
                    callback(result.IsOk);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при записи ПО");
                    callback(false);
                }
            }));
        }

        /// <summary>
        /// Same flow as WriteMiFirmWare, for the image written by WritePuFirmware.
        /// </summary>
        public bool WritePuFirmWare(Action<bool> callback, byte[] fileBytes)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus("Запись ПО ...");
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    var result = CurrentMeter.WritePuFirmware(fileBytes, cancelToken);
                    StatusPanelHelper.UpdateStatus(result.IsOk ? "Запись ПО завершена" : "Ошибка при записи ПО");
                    callback(result.IsOk);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при записи ПО");
                    callback(false);
                }
            }));
        }

        /// <summary>
        /// Passes the whole image again to ResumeWriteFirmware. The callback behaves as in
        /// WritePuFirmWare, but the exception message is specific to resuming.
        /// </summary>
        public bool ResumeWritePuFirmWare(Action<bool> callback, byte[] fileBytes)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus("Продолжение записи ПО ...");
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    var result = CurrentMeter.ResumeWriteFirmware(fileBytes, cancelToken);
                    StatusPanelHelper.UpdateStatus(result.IsOk ? "Запись ПО завершена" : "Ошибка при записи ПО");
                    callback(result.IsOk);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при продолжении записи ПО");
                    callback(false);
                }
            }));
        }

        /// <summary>
        /// Reports the image transfer status. A failed response and an exception both map to
        /// ActivationFailed, so the callback runs exactly once whenever the task runs.
        /// </summary>
        public bool CheckPuUpdateStatus(Action<ImageTransferStatus> callback)
        {
            return AddActionToQueue(new Task(() =>
            {

                var cancelToken = GetCancellationToken();
                try
                {
                    var result = CurrentMeter.CheckPuUpdateStatus(cancelToken);
                    if (!result.IsOk)
                    {
                        StatusPanelHelper.UpdateStatus("Ошибка при проверке статуса ПО");
                        callback(ImageTransferStatus.ActivationFailed);
                    }
                    else
                    {
                        callback(result.Value);
                    }
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при проверке статуса ПО");
                    callback(ImageTransferStatus.ActivationFailed);
                }
            }));
        }

        /// <summary>
        /// Same mapping as CheckPuUpdateStatus, applied to CheckMiUpdateStatus.
        /// </summary>
        public bool CheckMiUpdateStatus(Action<ImageTransferStatus> callback)
        {
            return AddActionToQueue(new Task(() =>
            {


                var cancelToken = GetCancellationToken();
                try
                {
                    var result = CurrentMeter.CheckMiUpdateStatus(cancelToken);
                    if (!result.IsOk)
                    {
                        StatusPanelHelper.UpdateStatus("Ошибка при проверке статуса ПО");
                        callback(ImageTransferStatus.ActivationFailed);
                    }
                    else
                    {
                        callback(result.Value);
                    }
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при проверке статуса ПО");
                    callback(ImageTransferStatus.ActivationFailed);
                }
            }));
        }

        /// <summary>
        /// Generic runner for workers that fill a result by reference. The token is taken on the
        /// calling thread and also given to the Task, so a cancellation before start keeps the task
        /// from running. The success message appears whenever method returns without throwing. The
        /// callback always runs, after an exception too, with whatever result holds then.
        /// </summary>
        public bool ExecuteGetMethod<T>(Action<T> callback, T result, ActionRef<T> method, string begin, string success, string fail)
        {

            var token = GetCancellationToken();
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(begin);
                try
                {
                    // result is the captured parameter, so a ref assignment replaces what the
                    // callback later receives. The caller's original object survives only if
                    // method mutates it in place.
                    method(ref result, token);

                    StatusPanelHelper.UpdateStatus(success);

                }
                catch (Exception ex)
                {
                    HandleExeption(ex, fail);
                }
                callback(result);
            }, token));
        }

        /// <summary>
        /// Shape of ExecuteGetMethod workers that write into a caller-supplied result.
        /// </summary>
        public delegate void ActionRef<T>(ref T item, CancellationToken token);
        /// <summary>
        /// Shape of HandleGetMethod workers. The IResponse constraint gives access to IsOk for
        /// choosing the status message.
        /// </summary>
        public delegate T DlmsLibraryGetAction<T>(CancellationToken token) where T : IResponse;


        /// <summary>
        /// Looks up the register in the client's object list and refreshes attribute 3 before
        /// attribute 2. The scaler is therefore in place when the value is read. The same register
        /// object is returned with both attributes updated.
        /// </summary>
        public GXDLMSRegister ReadRegister(string obis, CancellationToken token)
        {
            GXDLMSRegister register = (GXDLMSRegister)client.Objects.FindByLN(ObjectType.Register, obis);
            client.GetUpdatedValue(new MeterObject(register, 3), token);
            client.GetUpdatedValue(new MeterObject(register, 2), token);

            return register;
        }



        /// <summary>
        /// Fills PhaseA, PhaseB and PhaseC from the first three logical names, and Summ from the
        /// fourth when obis has more than three entries. obis needs at least three entries. Each
        /// value comes from GetValueForProfile, so a missing column leaves that phase null instead
        /// of failing the whole call.
        /// </summary>
        public PhaseValues ReadPhase(
            PhaseValues phase,
            string[] obis,
            List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> profileCaptureObjects,
            object[] profileValues,
            object[] scaleArray,
            List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> scaleCaptureObjects,
            long additionalMult = 0)

        {
            int index = 0;

            // index is post-incremented, so the three calls read obis[0], obis[1] and obis[2] and
            // leave index at 3 for the optional sum.
            phase.PhaseA = GetValueForProfile(profileCaptureObjects, profileValues, scaleArray, obis[index++], scaleCaptureObjects, additionalMult);
            phase.PhaseB = GetValueForProfile(profileCaptureObjects, profileValues, scaleArray, obis[index++], scaleCaptureObjects, additionalMult);
            phase.PhaseC = GetValueForProfile(profileCaptureObjects, profileValues, scaleArray, obis[index++], scaleCaptureObjects, additionalMult);

            if (obis.Length > 3)
                phase.Summ = GetValueForProfile(profileCaptureObjects, profileValues, scaleArray, obis[index], scaleCaptureObjects, additionalMult);
            return phase;

        }

        /// <summary>
        /// Finds ObisCode's column in the data row and in the scaler row, unboxes the value as T
        /// and builds a fractional number with exponent scaler plus additionalMult. T must equal
        /// the boxed type exactly, because unboxing does not convert. Any failure, including a
        /// missing column, is printed and yields null.
        /// </summary>
        private FractionalNumber GetFractionalValueForProfile<T>(
            List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> profileCaptureObjects,
            object[] profileValues,
            List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> scaleCollumns,
            object[] scaleArray,
            string ObisCode, int additionalMult = -3, int accurancy = 6
            )
        {
            FractionalNumber result = null;
            try
            {
                int indexInProfile = profileCaptureObjects.FindIndex(m => m.Key.LogicalName.Equals(ObisCode));
                T profileValue = (T)profileValues[indexInProfile];
                // Each scaler-row entry is an object array whose first element holds the signed
                // scaler.
                var sobe = (SByte)((object[])scaleArray[scaleCollumns.FindIndex(col => col.Key.LogicalName.Equals(ObisCode))])[0];
                result = new FractionalNumber(Convert.ToInt64(profileValue), sobe + additionalMult, accurancy);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }

        /// <summary>
        /// Finds ObisCode's column in the data row and in the scaler columns, then scales with
        /// ConvertTo. FindIndex returns -1 for a missing name, and the indexer then throws; this is
        /// caught and printed, so absent columns give null. For value 12345, scaler -2 and the
        /// default additionalMult 3, the result is 0.12345.
        /// </summary>
        private double? GetValueForProfile(List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> profileCaptureObjects,
            object[] profileValues,
            object[] scaleArray,
            string ObisCode, List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> scaleobj, long additionalMult = 3)
        {
            double? result = null;
            try
            {
                int indexInProfile = profileCaptureObjects.FindIndex(m => m.Key.LogicalName.Equals(ObisCode));
                var profileValue = profileValues[indexInProfile];
                int scaleIndex = scaleobj.FindIndex(m => m.Key.LogicalName.Equals(ObisCode));
                // The scaler entry's first element must be a boxed sbyte; any other boxed type
                // throws here and the result stays null.
                SByte powFactor = (SByte)((object[])scaleArray[scaleIndex])[0];
                result = ConvertTo(Convert.ToInt64(profileValue), Convert.ToInt64(powFactor), additionalMult);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }



        /// <summary>
        /// Plain column lookup without scaling. A missing column or a type mismatch returns
        /// default(T).
        /// </summary>
        private T GetValueForProfile<T>(List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> profileCaptureObjects,
            object[] profileValues,
            string ObisCode)
        {
            T result = default(T);
            try
            {
                int indexInProfile = profileCaptureObjects.FindIndex(m => m.Key.LogicalName.Equals(ObisCode));
                result = (T)profileValues[indexInProfile];
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }

        /// <summary>
        /// Multiplies num by ten to the power of startPow minus additional. For num 12345 and
        /// startPow -2, additional 0 gives 123.45 and additional 3 gives 0.12345.
        /// </summary>
        public double ConvertTo(long num, long startPow, long additional)
        {
            return num * Math.Pow(10, startPow - additional);
        }

        /// <summary>
        /// Writes a tariff schedule, passing the logical names of the activity calendar and the
        /// special days table that GetTariffSchecdule reads. There is no callback. On failure the
        /// task returns right after the error message.
        /// </summary>
        public void WriteTS(DLMSSchedule schedule)
        {
            AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись тарифного расписания ..."));
                    var result = true;
                    if (CurrentMeter is KFSinglePhase)
                    {
                        result = (CurrentMeter as LJSinglePhase).WriteTariffSchedule(schedule, cancelToken, "0.0.13.0.0.255", "0.0.11.0.0.255").IsOk;
                    }
                    else
                    {
                        result = CurrentMeter.WriteTariffSchedule(schedule, cancelToken, "0.0.13.0.0.255", "0.0.11.0.0.255").IsOk;
                    }

                    if (!result)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при записи тарифного расписания"));
                        return;
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись тарифного расписания завершена"));
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи тарифного расписания"));
                }
            }));
        }

        /// <summary>
        /// Starts from an empty DLMSSchedule that GetTariffSchecdule fills in place.
        /// </summary>
        public bool ReadTariffSchecdule(Action<DLMSSchedule> callback)
        {
            return ExecuteGetMethod(callback, new DLMSSchedule(), GetTariffSchecdule, AppTranslator.GetTranslatedString("Чтение тарифного расписания..."), AppTranslator.GetTranslatedString("Чтение тарифного расписания завершено"), AppTranslator.GetTranslatedString("Ошибка при чтении тарифного расписания"));
        }

        /// <summary>
        /// Reads the activation date, then the calendar's attributes 3, 4 and 5, then the special
        /// days table's attribute 2, each as a separate request. A null attribute leaves the
        /// matching list null through the ?. operator. A failing request throws, and
        /// ExecuteGetMethod reports it while still passing the partly filled schedule to its
        /// callback.
        /// </summary>
        private void GetTariffSchecdule(ref DLMSSchedule result, CancellationToken token)
        {
            GXDLMSActivityCalendar calendar = (GXDLMSActivityCalendar)client.ParsedObjects.FindByLN(ObjectType.ActivityCalendar, "0.0.13.0.0.255");
            GXDLMSSpecialDaysTable spesialTable = (GXDLMSSpecialDaysTable)client.ParsedObjects.FindByLN(ObjectType.SpecialDaysTable, "0.0.11.0.0.255");
            result.ActivationDate = (DateTime)(GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.2.7.255", ObjectType.Data), token);
            result.SeasonProfiles = ((GXDLMSSeasonProfile[])client.GetUpdatedValue(new MeterObject(calendar, 3), token))?.ToList();
            result.WeekProfiles = ((GXDLMSWeekProfile[])client.GetUpdatedValue(new MeterObject(calendar, 4), token))?.ToList();
            result.DayProfiles = ((GXDLMSDayProfile[])client.GetUpdatedValue(new MeterObject(calendar, 5), token))?.ToList();
            result.SpecialDays = ((GXDLMSSpecialDay[])client.GetUpdatedValue(new MeterObject(spesialTable, 2), token))?.ToList();
        }

        /// <summary>
        /// A failed response is reported as settings not supported, but the callback still receives
        /// it; only an exception skips the callback.
        /// </summary>
        public bool ReadLcdSettings(Action<Response<LcdSettings>> callback)
        {
            var token = GetCancellationToken();
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение настроек ЖКИ ..."));
                try
                {
                    var result = CurrentMeter.ReadLCDSettings(token);
                    if (result.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение настроек ЖКИ завершено"));
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Настройки ЖКИ не поддерживаются"));
                    callback(result);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при чтении настроек ЖКИ"));
                }
            }, token));
        }

        /// <summary>
        /// When the write fails, the task returns before the callback. Callers are therefore
        /// notified only after success or an exception.
        /// </summary>
        public bool SetLcdSettings(LcdSettings model, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись настроек ЖКИ ..."));
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    var result = CurrentMeter.WriteLCDSettings(model, cancelToken);
                    if (!result.IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Настройки ЖКИ не поддерживаются"));
                        return;
                    }
                    StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись настроек ЖКИ завершена"));

                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Настройки ЖКИ не поддерживаются"));
                }
                callback();
            }));
        }

        /// <summary>
        /// The callback receives the response on success and on failure; it is skipped only when
        /// the read throws.
        /// </summary>
        public bool ReadIndication(Action<Response<IndicationDataModel>> callback)
        {
            var token = GetCancellationToken();
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение индикации ..."));
                try
                {
                    var result = CurrentMeter.ReadIndication(token);
                    if (result.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение индикации завершено"));
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при чтении индикации"));
                    callback(result);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при чтении индикации"));
                }
            }, token));
        }
        /// <summary>
        /// Same flow as ReadIndication, for the Spodes3 indication model.
        /// </summary>
        public bool ReadSpodes3Indication(Action<Response<Spodes3IndicationDataModel>> callback)
        {
            var token = GetCancellationToken();
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение индикации ..."));
                try
                {
                    var result = CurrentMeter.ReadSpodes3Indication(token);
                    if (result.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение индикации завершено"));
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при чтении индикации"));
                    callback(result);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при чтении индикации"));
                }
            }, token));
        }

        /// <summary>
        /// Reads tamper modes through the member chosen by runtime meter type. Unlike most readers
        /// here, the callback runs only when the response is OK.
        /// </summary>
        public bool ReadTamper(Action<Response<TamperMode>> callback)
        {
            var token = GetCancellationToken();
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение режимов тамперных событий ..."));
                try
                {
                    bool result = true;

                    Response<TamperMode> res = new Response<TamperMode>();

                    if (CurrentMeter is KFThreePhase)
                    {
                        res = (CurrentMeter as KFThreePhase).GetTamperMode(token);
                        result = res.IsOk;
                    }
                    else
                    if (CurrentMeter is KFSinglePhase)
                    {
                        res = (CurrentMeter as KFSinglePhase).GetTamperMode(token);
                        result = res.IsOk;
                    }
                    else
                    {
                        res = CurrentMeter.GetTamperMode(token);
                        result = res.IsOk;
                    }

                    if (result)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение режимов тамперных событий завершено"));
                        callback(res);
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при чтении режимов тамперных событий"));
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при чтении режимов тамперных событий"));
                }
            }, token));
        }

        /// <summary>
        /// The callback is skipped when the write reports failure, because the early return leaves
        /// before it.
        /// </summary>
        public bool SetIndication(IndicationDataModel model, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись индикации ..."));
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    if (!CurrentMeter.SetIndication(model, cancelToken).IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при записи индикации"));
                        return;
                    }
                    StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись индикации завершена"));

                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи индикации"));
                }

                callback();
            }));
        }

        /// <summary>
        /// Same early return as SetIndication: a failed write never reaches the callback.
        /// </summary>
        public bool SetSpodes3Indication(Spodes3IndicationDataModel model, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись индикации ..."));
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    if (!CurrentMeter.SetSpodes3Indication(model, cancelToken).IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при записи индикации"));
                        return;
                    }
                    StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись индикации завершена"));

                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи индикации"));
                }

                callback();
            }));
        }

        /// <summary>
        /// KFSinglePhase meters go through their own WriteTamperMode. On failure the task returns
        /// without calling the callback.
        /// </summary>
        public bool SetTamper(TamperMode mode, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись режимов тамперных событий ..."));
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    bool result = true;
                    if (CurrentMeter is KFSinglePhase)
                    {
                        result = (CurrentMeter as KFSinglePhase).WriteTamperMode(mode, cancelToken).IsOk;
                    }
                    else
                    {
                        result = CurrentMeter.WriteTamperMode(mode, cancelToken).IsOk;
                    }

                    if (!result)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при записи режимов тамперных событий"));
                        return;
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись режимов тамперных событий завершена"));

                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи режимов тамперных событий"));
                }

                callback();
            }));
        }

        /// <summary>
        /// Fills a LossesModel and passes it to the callback once either branch finishes.
        /// KFSinglePhase meters read two registers directly. Other meters read one row of the
        /// 1.0.94.7.0.255 profile and scale it with the row of the 1.0.94.7.3.255 profile.
        /// </summary>
        public bool GetLosses(Action<LossesModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение потерь ..."][AppTranslator.LanguageKey]);
                LossesModel resultModel = new LossesModel();
                CancellationToken token = GetCancellationToken();

                string lineObis = "1.0.88.8.0.255";
                string transObis = "1.0.89.8.0.255";

                if (CurrentMeter is KFSinglePhase)
                {
                    // For this meter type transformer losses are fixed at 0; only line losses are
                    // read.
                    resultModel.LossesTransform = 0;
                    var getLossesLineResponse = CurrentMeter.Client.ReadRegister<double>(lineObis, token);
                    var getLossesDegreeResponse = CurrentMeter.Client.ReadRegister<double>("1.0.0.10.2.255", token);

                    // Line losses are the line register times the second register times 10^-3. For
                    // 2500 and 2 this gives 5.
                    resultModel.LossesLine = getLossesLineResponse.Value * Convert.ToDouble(getLossesDegreeResponse.Value) * Math.Pow(10, -3);

                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение потерь завершено"][AppTranslator.LanguageKey]);
                }
                else
                {
                    try
                    {

                        GXDLMSProfileGeneric current = (GXDLMSProfileGeneric)client.ParsedObjects.FindByLN(ObjectType.ProfileGeneric, "1.0.94.7.0.255");
                        // Reads the profile's capture columns so that both logical names can be
                        // checked before any row is requested.
                        var current1 = client.ReadCollumns(current, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;

                        // When either column is missing, no row is read. The model keeps its
                        // defaults and the unavailable message is shown.
                        if (IsObisExsists(current1, lineObis) && IsObisExsists(current1, transObis))
                        {
                            // Single requires exactly one row; zero rows or several rows throw and
                            // end in the catch below.
                            object[] current2 = (client.ReadProfile(current, token) as object[][]).Single();

                            // This second profile supplies the scaler row for the same logical
                            // names.
                            GXDLMSProfileGeneric lossesModel = (GXDLMSProfileGeneric)client.ParsedObjects.FindByLN(ObjectType.ProfileGeneric, "1.0.94.7.3.255");
                            var lossesModel1 = client.ReadCollumns(lossesModel, token);
                            var lossesModels2 = (client.ReadProfile(lossesModel, token) as object[][]).Single();

                            var lossesModels3 = client.ReadCollumns(lossesModel, token) as List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>>;


                            // additionalMult 0 applies only the meter's scaler, so value 1234 with
                            // scaler -2 gives 12.34. A null from a missing column makes the .Value
                            // reads below throw, and the catch reports that.
                            double? lossesLine2 = GetValueForProfile(current1, current2, lossesModels2, lineObis, lossesModels3, 0);
                            double? lossesTransform2 = GetValueForProfile(current1, current2, lossesModels2, transObis, lossesModels3, 0);

                            resultModel.LossesTransform = lossesTransform2.Value;
                            resultModel.LossesLine = lossesLine2.Value;


                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение потерь завершено"][AppTranslator.LanguageKey]);
                        }
                        else
                        {
                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Потери недоступны"][AppTranslator.LanguageKey]);
                        }
                    }
                    catch (Exception ex)
                    {
                        HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при чтении потерь"));
                    }
                }
                callback(resultModel);
            }));
        }

        /// <summary>
        /// Linear search comparing each column's logical name by exact string equality.
        /// </summary>
        bool IsObisExsists(List<GXKeyValuePair<GXDLMSObject, GXDLMSCaptureObject>> objects, string obis)
        {
            foreach (var item in objects)
            {
                if (item.Key.LogicalName.Equals(obis))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads transformer and line resistance. Only when both are OK is the model filled. The
        /// callback gets the model in every outcome, holding defaults when not filled.
        /// </summary>
        public bool GetLossesConfiguration(Action<LossesConfigurationModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Получение конфигурации потерь ..."][AppTranslator.LanguageKey]);
                LossesConfigurationModel resultModel = new LossesConfigurationModel();
                CancellationToken token = GetCancellationToken();
                try
                {
                    Response<double> resistanceResponse = new Response<double>();
                    Response<double> resistanceLineResponse = new Response<double>();

                    if (CurrentMeter is KFSinglePhase)
                    {
                        resistanceResponse = (CurrentMeter as KFSinglePhase).GetTranformationResistance(token);
                        var tempResponse = (CurrentMeter as KFSinglePhase).GetLineResistance(token);
                        resistanceLineResponse.IsOk = tempResponse.IsOk;
                        resistanceLineResponse.Errors = tempResponse.Errors;
                        resistanceLineResponse.Value = Convert.ToDouble(tempResponse.Value);
                    }
                    else
                    {
                        resistanceResponse = CurrentMeter.GetTranformationResistance(token);
                        resistanceLineResponse = CurrentMeter.GetLineResistance(token);
                    }
                    if (resistanceResponse.IsOk && resistanceLineResponse.IsOk)
                    {
                        resultModel.ResistanceTransform = resistanceResponse.Value;
                        resultModel.ResistanceLine = resistanceLineResponse.Value;
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Получение конфигурации потерь завершено"][AppTranslator.LanguageKey]);
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при получение конфигурации потерь"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при получение конфигурации потерь"));
                }
                callback(resultModel);
            }));
        }

        /// <summary>
        /// Writes line resistance first, then transformer resistance. The two OK placeholders are
        /// replaced in either branch. Both writes are attempted even if the first fails, and the
        /// callback runs in every outcome.
        /// </summary>
        public bool SetLossesConfiguration(Action callback, LossesConfigurationModel model)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации потерь ..."][AppTranslator.LanguageKey]);
                CancellationToken token = GetCancellationToken();
                try
                {
                    Response resistanceResponse = new Response() { Errors = null, IsOk = true };
                    Response resistanceLineResponse = new Response() { Errors = null, IsOk = true };
                    if (CurrentMeter is KFSinglePhase)
                    {
                        resistanceLineResponse = (CurrentMeter as KFSinglePhase).WriteLineResistance(model.ResistanceLine, token);
                        resistanceResponse = (CurrentMeter as KFSinglePhase).WriteTrasformationResistance(model.ResistanceTransform, token);
                    }
                    else
                    {
                        resistanceLineResponse = CurrentMeter.WriteLineResistance(model.ResistanceLine, token);
                        resistanceResponse = CurrentMeter.WriteTrasformationResistance(model.ResistanceTransform, token);
                    }
                    if (resistanceLineResponse.IsOk && resistanceResponse.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации потерь завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при записи конфигурации потерь"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи конфигурации потерь"));
                }
                callback();
            }));
        }

        /// <summary>
        /// The status strings here are passed untranslated.
        /// </summary>
        public bool ReadPushSetup(Action<Response<PushSetupModel>> callback)
        {
            return HandleGetMethod(callback, GetPushSetup, "Обновление настроек инициативного выхода ...", "Обновление настроек инициативного выхода завершено", "Ошибка при обновлении настроек инициативного выхода");
        }
        public bool ReadSpodes3PushSetup(Action<Response<PushSetupSpodes3Model>> callback)
        {
            return HandleGetMethod(callback, GetSpodes3PushSetup, "Обновление настроек инициативного выхода ...", "Обновление настроек инициативного выхода завершено", "Ошибка при обновлении настроек инициативного выхода");
        }



        /// <summary>
        /// Goes through HandleGetMethod with the non-generic Response, which satisfies its
        /// IResponse constraint.
        /// </summary>
        public bool ForcePush(Action<Response> callback)
        {
            return HandleGetMethod(callback, ForcePush, "Выполнение метода...", "Выполнение метода завершено", "Ошибка при выполнение метода");
        }

        /// <summary>
        /// The method group binds to the CurrentMeter present at this call, not to whichever meter
        /// is current when the task runs.
        /// </summary>
        public bool PushCurrentStateReset(Action<Response> callback)
        {
            return HandleGetMethod(callback, CurrentMeter.ResetPushState, "Сброс текущего состояния ...", "Сброс текущего состояния завершен", "Ошибка при сбросе текущего состояния");
        }

        /// <summary>
        /// Reads state, filter and settings and merges their errors into one response. Value is
        /// built only when all three succeeded. For KFSinglePhase the settings are read a second
        /// time through that class, and the model gets an extra true argument.
        /// </summary>
        private Response<PushSetupSpodes3Model> GetSpodes3PushSetup(CancellationToken token)
        {
            var result = new Response<PushSetupSpodes3Model>();
            var stateResponse = CurrentMeter.GetPushState(token);
            var filterResponse = CurrentMeter.GetPushFilter(token);
            var settingsResponse = CurrentMeter.GetSpodes3PushSetupSettings(token);

            if (CurrentMeter is KFSinglePhase)
                settingsResponse = (CurrentMeter as KFSinglePhase).GetSpodes3PushSetupSettings(token);

            result.AddErrorOfComponent(stateResponse);
            result.AddErrorOfComponent(filterResponse);
            result.AddErrorOfComponent(settingsResponse);

            if (result.IsOk)
            {
                if (CurrentMeter is KFSinglePhase)
                    result.Value = new PushSetupSpodes3Model(stateResponse.Value, filterResponse.Value, settingsResponse.Value, true);
                else
                    result.Value = new PushSetupSpodes3Model(stateResponse.Value, filterResponse.Value, settingsResponse.Value);
            }

            return result;
        }

        private Response ForcePush(CancellationToken token)
        {
            return CurrentMeter.ForcePush(token);
        }

        /// <summary>
        /// Reads settings, then state, merging errors into one response. Value is set only when
        /// both succeeded; otherwise it keeps its default.
        /// </summary>
        private Response<PushSetupModel> GetPushSetup(CancellationToken token)
        {
            Response<PushSetupModel> result = new Response<PushSetupModel>();
            var pushSetupSettings = CurrentMeter.GetPushSetupSettings(token);
            var pushSetupState = CurrentMeter.GetPushSetupState(token);
            result.AddErrorOfComponent(pushSetupSettings);
            result.AddErrorOfComponent(pushSetupState);
            if (result.IsOk)
                result.Value = new PushSetupModel(pushSetupSettings.Value, pushSetupState.Value);

            return result;
        }

        /// <summary>
        /// Writes only the settings part returned by GetPushSettings; the callback runs in every
        /// outcome.
        /// </summary>
        public bool SetPushSetup(PushSetupModel model, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus("Запись настроек инициативного выхода ...");
                CancellationToken token = GetCancellationToken();
                try
                {
                    if (CurrentMeter.WritePushSetupSettings(model.GetPushSettings(), token).IsOk)
                        StatusPanelHelper.UpdateStatus("Запись настроек инициативного выхода завершена");
                    else
                        StatusPanelHelper.UpdateStatus("Ошибка при записи настроек инициативного выхода");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при записи настроек инициативного выхода");
                }
                callback();
            }));
        }

        /// <summary>
        /// Writes the filter mode before the settings. A failed filter write stops the task before
        /// the settings are sent and before the callback. A failed settings write shows the same
        /// filter error text.
        /// </summary>
        public bool SetPushSetupSpodes3(PushSetupSpodes3Model model, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus("Запись настроек инициативного выхода ...");
                CancellationToken token = GetCancellationToken();
                try
                {
                    if (!CurrentMeter.WritePushFilter(model.Filter.GetMode(), token).IsOk)
                    {
                        StatusPanelHelper.UpdateStatus("Ошибка при записи настроек фильтра");
                        return;
                    }

                    if (CurrentMeter is KFSinglePhase)
                    {
                        if (!(CurrentMeter as KFSinglePhase).WriteSpodes3PushSetupSettings(model.GetSettings(), token).IsOk)
                        {
                            StatusPanelHelper.UpdateStatus("Ошибка при записи настроек фильтра");
                            return;
                        }
                    }
                    else
                    {
                        if (!CurrentMeter.WriteSpodes3PushSetupSettings(model.GetSettings(), token).IsOk)
                        {
                            StatusPanelHelper.UpdateStatus("Ошибка при записи настроек фильтра");
                            return;
                        }
                    }


                    StatusPanelHelper.UpdateStatus("Запись настроек инициативного выхода завершена");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при записи настроек инициативного выхода");
                }
                callback();
            }));
        }

        /// <summary>
        /// GetTelemetry fills a fresh TelemertryModels in place, and ExecuteGetMethod calls the
        /// callback even after a failure.
        /// </summary>
        public bool ReadTelemetry(Action<TelemertryModels> callback)
        {
            return ExecuteGetMethod(callback, new TelemertryModels(), GetTelemetry, "Обновление телеизмерений ...", "Обновление телеизмерений завершено", "Ошибка при обновлении телеизмерений");
        }

        /// <summary>
        /// Reads the transformation coefficients first, then the telemetry profile. Either failure
        /// throws a bare Exception so that ExecuteGetMethod shows its failure message. Update runs
        /// only after both parts are stored. If the second read fails, the model still holds the
        /// coefficients.
        /// </summary>
        public void GetTelemetry(ref TelemertryModels result, CancellationToken token)
        {
            var transformResponse = GetTranformationData(token);
            if (!transformResponse.IsOk) throw new Exception();
            result.TransformCoefficent = transformResponse.Value;
            var telemetryResponse = CurrentMeter.ReadTelemetryProfile(token);
            if (!telemetryResponse.IsOk) throw new Exception();
            result.Units = telemetryResponse.Value.ToList();
            result.Update();
        }



        public bool ReadGsmSetup(Action<Response<GsmInfo>> callback)
        {
            return HandleGetMethod(callback, GetGsmSetup, AppTranslator.GetTranslatedString("Чтение конфигурации GSM ..."), AppTranslator.GetTranslatedString("Чтение конфигурации GSM завершено"), AppTranslator.GetTranslatedString("Ошибка чтения конфигурации GSM"));
        }

        /// <summary>
        /// ModuleGSMException is not treated as a failure. It becomes an OK response whose GsmInfo
        /// carries the exception description in otherInfo, and the description is also shown on the
        /// status panel. Other exceptions propagate to HandleGetMethod.
        /// </summary>
        private Response<GsmInfo> GetGsmSetup(CancellationToken token)
        {
            var response = new Response<GsmInfo>();
            try
            {
                response = CurrentMeter.GetGsmInfo(token);
            }
            catch (ModuleGSMException ex)
            {
                response = new Response<GsmInfo>() { IsOk = true };
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString(ex.ErrorDescription));
                response.Value = new GsmInfo();
                response.Value.otherInfo = ex.ErrorDescription;

            }
            return response;
        }

        /// <summary>
        /// Converts the model with ToConfiguration before writing. There is no callback.
        /// </summary>
        public bool SetGsmSetup(GsmModel model)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации GSM ..."][AppTranslator.LanguageKey]);
                try
                {
                    if (CurrentMeter.WriteGSMConfiguration(model.ToConfiguration(), cancelToken).IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации GSM завершена"][AppTranslator.LanguageKey]);
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка записи конфигурации GSM"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка записи конфигурации GSM"));
                }
            }));
        }

        /// <summary>
        /// Queues a modem reset with no callback.
        /// </summary>
        public bool ResetModem()
        {
            return HandleGetMethod(null, ResetModem, AppTranslator.GetTranslatedString("Перезагрузка GSM ..."), AppTranslator.GetTranslatedString("Перезагрузка GSM завершена"), AppTranslator.GetTranslatedString("Ошибка при перезагрузке GSM"));
        }

        private Response ResetModem(CancellationToken token)
        {
            return CurrentMeter.ResetGSM(token);
        }

        public bool ReadEthernetSetup(Action<Response<EthernetConfigurationNew>> callback)
        {
            return HandleGetMethod(callback, GetEthernetSetup, AppTranslator.GetTranslatedString("Чтение конфигурации Ethernet ..."), AppTranslator.GetTranslatedString("Чтение конфигурации Ethernet завершено"), AppTranslator.GetTranslatedString("Ошибка чтения конфигурации Ethernet"));
        }

        private Response<EthernetConfigurationNew> GetEthernetSetup(CancellationToken token)
        {
            return CurrentMeter.ReadEthernetConfiguration(token);
        }

        /// <summary>
        /// Converts the model with ToEthernetConfiguration. The outcome appears only on the status
        /// panel.
        /// </summary>
        public bool SetEthernetSetup(EthernetModel model)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации Ethernet ..."][AppTranslator.LanguageKey]);
                try
                {
                    var result = CurrentMeter.WriteEthernetConfiguration(model.ToEthernetConfiguration(), cancelToken);
                    if (result.IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации Ethernet завершена"][AppTranslator.LanguageKey]);
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка записи конфигурации Ethernet"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка записи конфигурации Ethernet"));
                }
            }));
        }

        /// <summary>
        /// Fills a new list through GetInterface. The callback gets it even after a failure,
        /// holding whichever ports were read before that.
        /// </summary>
        public bool ReadInterface(Action<List<HdlsModel>> callback)
        {
            return ExecuteGetMethod(callback, new List<HdlsModel>(), GetInterface, AppTranslator.GetTranslatedString("Чтение конфигурации RS-485 ..."), AppTranslator.GetTranslatedString("Чтение конфигурации RS-485 завершено"), AppTranslator.GetTranslatedString("Ошибка чтения конфигурации RS-485"));
        }

        /// <summary>
        /// Maps the meter's opto settings onto OptoPortModel, taking InactivityTimeout as
        /// InterFrameTimeout. The callback runs only when the read succeeds.
        /// </summary>
        public bool ReadOpto(Action<OptoPortModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение конфигурации оптопорта ..."][AppTranslator.LanguageKey]);
                try
                {
                    var result = CurrentMeter.GetOptoSettings(cancelToken);
                    if (result.IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение конфигурации оптопорта завершено"][AppTranslator.LanguageKey]);
                        callback(new OptoPortModel()
                        {
                            InterCharachterTimeout = result.Value.InterCharachterTimeout,
                            InterFrameTimeout = result.Value.InactivityTimeout
                        });
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка чтения конфигурации оптопорта"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка чтения конфигурации оптопорта"));
                }
            }));
        }
        /// <summary>
        /// Gets the port model list, built with a second argument of true for the WS single-phase
        /// types. For each port it reads attributes 2, 9, 7 and 8 of the HDLC setup object named by
        /// item.Obis. An item joins result only after all four reads and the baud lookup succeed,
        /// so a failure leaves the earlier ports in result.
        /// </summary>
        private void GetInterface(ref List<HdlsModel> result, CancellationToken token)
        {
            List<HdlsModel> models = HdlsModel.GetHdlsModels(CurrentMeter.IsSecondRsSupported);
            if (Instance.CurrentMeter is WSSinglePhase || Instance.CurrentMeter is WSSinglePhaseCompact)
            {
                models = HdlsModel.GetHdlsModels(CurrentMeter.IsSecondRsSupported, true);
            }
            foreach (var item in models)
            {
                GXDLMSHdlcSetup hdlsSetup = (GXDLMSHdlcSetup)client.ParsedObjects.FindByLN(ObjectType.IecHdlcSetup, item.Obis);
                item.Speed = (BaudRate)client.GetUpdatedValue(new MeterObject(hdlsSetup, 2), token);
                item.Address = (int)client.GetUpdatedValue(new MeterObject(hdlsSetup, 9), token);
                item.InterCharachterTimeout = (int)client.GetUpdatedValue(new MeterObject(hdlsSetup, 7), token);
                item.InterFrameTimeout = (int)client.GetUpdatedValue(new MeterObject(hdlsSetup, 8), token);
                // BaudDescription must contain the speed; an unmapped speed throws and stops the
                // loop.
                item.SelectedSpeed = HdlsModel.BaudDescription[item.Speed];
                result.Add(item);
            }
        }

        /// <summary>
        /// Converts every model with ToConfig and writes them all in one call.
        /// </summary>
        public bool SetInterface(List<HdlsModel> hdlsModels)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации RS-485 ..."][AppTranslator.LanguageKey]);
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    HdlcConfiguration[] configurations = hdlsModels.Select(model => model.ToConfig()).ToArray();
                    var result = CurrentMeter.WriteHdlcSetup(configurations, cancelToken);
                    if (result.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации RS-485 завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка записи конфигурации RS-485"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка записи конфигурации RS-485"));
                }
            }));
        }

        /// <summary>
        /// The argument order is inter-frame timeout first, then inter-character timeout.
        /// </summary>
        public bool SetOpto(OptoPortModel opto)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации оптопорта ..."][AppTranslator.LanguageKey]);
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    var result = CurrentMeter.WriteHdlcSetupForOpto(opto.InterFrameTimeout, opto.InterCharachterTimeout, cancelToken);
                    if (result.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации оптопорта завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка записи конфигурации оптопорта"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка записи конфигурации оптопорта"));
                }
            }));
        }

        /// <summary>
        /// The starting value is taken from CurrentMeter on the calling thread and is null when
        /// CurrentMeter is null. GetTelemetryMode replaces it with the meter's state inside the
        /// task.
        /// </summary>
        public bool ReadTelemetryMode(Action<IImpulseOutputs> callback)
        {
            return ExecuteGetMethod(callback, CurrentMeter?.GetAllImpulseOutputs(), GetTelemetryMode, AppTranslator.GetTranslatedString("Чтение режима импульсного выхода ..."), AppTranslator.GetTranslatedString("Чтение режима импульсного выхода завершено"), AppTranslator.GetTranslatedString("Ошибка чтения режима импульсного выхода"));
        }

        private void GetTelemetryMode(ref IImpulseOutputs result, CancellationToken token)
        {
            result = CurrentMeter.ReadImpulseOutputState(token);
        }

        /// <summary>
        /// Writes the impulse output mode given as a byte; the callback runs in every outcome.
        /// </summary>
        public bool WritteTelemetryMode(byte number, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись режима импульсного выхода ..."][AppTranslator.LanguageKey]);
                try
                {
                    if (CurrentMeter.WriteImpulseMode(number, cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись режима импульсного выхода завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка записи режима импульсного выхода"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка записи режима импульсного выхода"));
                }
                callback();
            }));
        }

        /// <summary>
        /// An empty string maps to RsOne. Otherwise the text is parsed as a byte and cast to the
        /// enum, so "2" gives the member with value 2. Non-numeric text throws FormatException, and
        /// values above 255 throw OverflowException.
        /// </summary>
        private Interfacetype ParseInterfaceType(string value)
        {
            if (value == "")
                return Interfacetype.RsOne;
            return (Interfacetype)Byte.Parse(value);
        }

        /// <summary>
        /// Reads event counters. The first four objects are read unconditionally; the rest only
        /// when the client holds their logical name. Fields not read keep their defaults. The
        /// callback gets the model even when a read throws, with every later field left unread.
        /// </summary>
        public bool GetCountOfEvents(Action<CountersModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CountersModel model = new CountersModel();
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus("Обновление счетчиков событий ...");
                try
                {
                    model.MagneticField = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.15.255", ObjectType.Data), cancelToken);
                    model.MeterOpenings = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.0.255", ObjectType.Data), cancelToken);
                    model.CoverOpenings = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.5.255", ObjectType.Data), cancelToken);
                    model.Configuration = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.2.0.255", ObjectType.Data), cancelToken);
                    // The voltage control count prefers the first logical name and falls back to
                    // the second. If neither exists, the field stays at its default.
                    if (client.IsObjectWithObisExsists("0.0.96.20.19.255"))
                    {
                        model.VoltageControl = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.19.255", ObjectType.Data), cancelToken);
                    }
                    else if (client.IsObjectWithObisExsists("0.0.96.15.0.255"))
                    {
                        model.VoltageControl = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.15.0.255", ObjectType.Data), cancelToken);
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.20.23.255"))
                    {
                        model.VoltageOut = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.23.255", ObjectType.Data), cancelToken);
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.20.27.255"))
                    {
                        model.VoltageOut20Percent = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.27.255", ObjectType.Data), cancelToken);
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.50.15.255"))
                    {
                        model.EnergyReset = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.50.15.255", ObjectType.Data), cancelToken);
                    }

                    if (client.IsObjectWithObisExsists("0.0.96.50.0.255"))
                    {
                        // The unboxing cast must match the reply's boxed type, which differs by
                        // meter: uint for KFSinglePhase, byte for the others.
                        if (CurrentMeter is KFSinglePhase)
                        {
                            model.CpuReset = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.50.0.255", ObjectType.Data), cancelToken);
                        }
                        else
                        {
                            model.CpuReset = (byte)client.GetUpdatedValue(new MeterObject("0.0.96.50.0.255", ObjectType.Data), cancelToken);
                        }
                    }

                    StatusPanelHelper.UpdateStatus("Обновление счетчиков событий завершено");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при обновлении счетчиков событий");
                }
                callback(model);
            }));
        }

        /// <summary>
        /// Reads sensor states only with non-Reader access. Reader access throws at once, so the
        /// failure message is shown and the callback gets an empty model. Each state is read only
        /// if its object exists.
        /// </summary>
        public bool GetCurrentMeterState(Action<CurrentMeterState> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CurrentMeterState model = new CurrentMeterState();
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus("Обновление текущих состояний ...");
                try
                {
                    if (client.CurrentAccessType == AccessType.Reader)
                        throw new Exception();
                    if (client.IsObjectWithObisExsists("0.0.96.51.0.255"))
                        model.TamperSensorStateValue = (TamperSensorState)(byte)client.GetUpdatedValue(new MeterObject("0.0.96.51.0.255", ObjectType.Data), cancelToken);
                    if (client.IsObjectWithObisExsists("0.0.96.51.1.255"))
                        model.CoverSensorStateValue = (TamperSensorState)(byte)client.GetUpdatedValue(new MeterObject("0.0.96.51.1.255", ObjectType.Data), cancelToken);
                    if (client.IsObjectWithObisExsists("0.0.96.51.3.255"))
                        model.MagneticStateValue = (MagneticState)(byte)client.GetUpdatedValue(new MeterObject("0.0.96.51.3.255", ObjectType.Data), cancelToken);
                    if (client.IsObjectWithObisExsists("0.0.96.51.5.255"))
                        model.SealsState = (byte)client.GetUpdatedValue(new MeterObject("0.0.96.51.5.255", ObjectType.Data), cancelToken);

                    StatusPanelHelper.UpdateStatus("Обновление текущих состояний завершено");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при обновлении текущих состояний");
                }
                callback(model);
            }));
        }

        /// <summary>
        /// The callback gets null when reading throws, because result is assigned only by a
        /// successful call.
        /// </summary>
        public bool GetAllJournals(EventProfileType[] profiles, Action<ProfileReadResponse> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                ProfileReadResponse result = null;
                try
                {

                    StatusPanelHelper.UpdateStatus("Обновление журналов ...");

                    result = CurrentMeter.ReadEventsProfiles(profiles, cancelToken);

                    StatusPanelHelper.UpdateStatus("Обновление журналов завершено");

                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при обновлении журналов");
                }

                callback(result);
            }));
        }

        /// <summary>
        /// Reads the dates of the latest events. The first eight objects are mandatory, and the
        /// rest depend on their presence. For KFSinglePhase several dates arrive as raw bytes and
        /// are rebuilt here instead of being unboxed as GXDateTime.
        /// </summary>
        public bool GetDatesOfEvents(Action<LastDatesModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                LastDatesModel model = new LastDatesModel();
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus("Обновление дат последних событий ...");
                try
                {
                    // A throw in any of these unconditional reads leaves all later dates at their
                    // defaults, while the callback still runs.
                    model.Configuration = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.2.1.255", ObjectType.Data), cancelToken);
                    model.Calibration = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.2.5.255", ObjectType.Data), cancelToken);
                    model.Calendar = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.2.7.255", ObjectType.Data), cancelToken);
                    model.Time = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.2.12.255", ObjectType.Data), cancelToken);
                    model.Body = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.20.1.255", ObjectType.Data), cancelToken);
                    model.Magnectic = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.20.16.255", ObjectType.Data), cancelToken);
                    model.Cover = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.20.6.255", ObjectType.Data), cancelToken);
                    model.Software = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.2.13.255", ObjectType.Data), cancelToken);
                    if (client.IsObjectWithObisExsists("0.0.96.20.20.255"))
                    {
                        // For KFSinglePhase this value is not read, so LastVoltageControl keeps
                        // its default.
                        if (CurrentMeter is KFSinglePhase)
                        {
                        }
                        else
                        {
                            model.LastVoltageControl = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.20.20.255", ObjectType.Data), cancelToken);
                        }
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.20.24.255"))
                    {
                        model.LastVoltageOut = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.20.24.255", ObjectType.Data), cancelToken);
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.20.24.255"))
                    {
                        model.LastVoltageOut = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.20.24.255", ObjectType.Data), cancelToken);
                    }

                    if (client.IsObjectWithObisExsists("0.0.96.20.28.255"))
                    {
                        model.LastVoltageOut20Percent = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.20.28.255", ObjectType.Data), cancelToken);
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.50.1.255"))
                    {
                        if (CurrentMeter is KFSinglePhase)
                        {
                            byte[] cpuTemp = (byte[])client.GetUpdatedValue(new MeterObject("0.0.96.50.1.255", ObjectType.Data), cancelToken);
                            // Year is the big-endian 16-bit value in bytes 0 and 1, month is byte
                            // 2 and day is byte 3. Bytes 07 E8 03 0F give 15 March 2024. No time
                            // of day is taken.
                            model.LastCpuReset = new GXDateTime(new DateTime((cpuTemp[0] << 8) + cpuTemp[1], cpuTemp[2], cpuTemp[3]));
                        }
                        else
                        {
                            model.LastCpuReset = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.50.1.255", ObjectType.Data), cancelToken);

                        }
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.50.6.255"))
                    {
                        if (CurrentMeter is KFSinglePhase)
                        {
                            byte[] offTemp = (byte[])client.GetUpdatedValue(new MeterObject("0.0.96.50.6.255", ObjectType.Data), cancelToken);
                            model.LastPowerOff = new GXDateTime(new DateTime((offTemp[0] << 8) + offTemp[1], offTemp[2], offTemp[3]));
                        }
                        else
                        {
                            model.LastPowerOff = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.50.6.255", ObjectType.Data), cancelToken);

                        }
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.50.11.255"))
                    {
                        if (CurrentMeter is KFSinglePhase)
                        {
                            byte[] ponTemp = (byte[])client.GetUpdatedValue(new MeterObject("0.0.96.50.11.255", ObjectType.Data), cancelToken);
                            model.LastPowerOn = new GXDateTime(new DateTime((ponTemp[0] << 8) + ponTemp[1], ponTemp[2], ponTemp[3]));
                        }
                        else
                        {
                            model.LastPowerOn = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.50.11.255", ObjectType.Data), cancelToken);

                        }
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.50.16.255"))
                    {
                        if (CurrentMeter is KFSinglePhase)
                        {
                            byte[] eravTemp = (byte[])client.GetUpdatedValue(new MeterObject("0.0.96.50.16.255", ObjectType.Data), cancelToken);
                            // Any 0xFF byte yields DateTime(1,1,1) instead of a real date. In DLMS
                            // date-time encoding, 0xFF marks a field as not specified.
                            if (eravTemp.Contains<byte>(255))
                            {
                                model.LastEnergyReset = new GXDateTime(new DateTime(1, 1, 1));
                            }
                            else
                            {
                                // Bytes 5, 6 and 7 give hour, minute and second, and byte 4 is
                                // skipped. Bytes 07 E8 03 0F 05 0A 1E 00 give 15 March 2024
                                // 10:30:00.
                                model.LastEnergyReset = new GXDateTime(new DateTime(eravTemp[0] << 8 | eravTemp[1], eravTemp[2], eravTemp[3], eravTemp[5], eravTemp[6], eravTemp[7]));
                            }
                        }
                        else
                        {
                            model.LastEnergyReset = (GXDateTime)client.GetUpdatedValue(new MeterObject("0.0.96.50.16.255", ObjectType.Data), cancelToken);

                        }
                    }
                    StatusPanelHelper.UpdateStatus("Обновление дат последних событий завершено");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при обновлении дат последних событий");
                }
                callback(model);
            }));
        }

        /// <summary>
        /// Reads event durations. Six objects are read unconditionally and the rest depend on their
        /// presence. WorkTime is requested as a Register object, all others as Data.
        /// </summary>
        public bool GetEventsDurations(Action<EventsDuration> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                EventsDuration model = new EventsDuration();
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus("Обновление продолжительности событий...");
                try
                {
                    model.MeterOpenDuration = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.2.255", ObjectType.Data), cancelToken);
                    model.CoverOpenings = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.7.255", ObjectType.Data), cancelToken);
                    model.MeterFullOpenDuration = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.3.255", ObjectType.Data), cancelToken);
                    model.FullCoverOpenings = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.8.255", ObjectType.Data), cancelToken);
                    if (client.IsObjectWithObisExsists("0.0.96.8.0.255"))
                    {
                        model.WorkTime = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.8.0.255", ObjectType.Register), cancelToken);
                    }

                    model.LastMagnetic = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.17.255", ObjectType.Data), cancelToken);
                    model.FullMagnetic = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.18.255", ObjectType.Data), cancelToken);
                    if (client.IsObjectWithObisExsists("0.0.96.20.21.255"))
                    {
                        model.LastVoltageControl = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.21.255", ObjectType.Data), cancelToken);
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.20.22.255"))
                    {
                        model.VoltageControlTotal = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.22.255", ObjectType.Data), cancelToken);
                    }
                    if (client.IsObjectWithObisExsists("0.0.96.20.25.255"))
                    {
                        model.LastVoltageOut = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.25.255", ObjectType.Data), cancelToken);
                    }

                    if (client.IsObjectWithObisExsists("0.0.96.20.26.255"))
                    {
                        model.VoltageOutTotal = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.26.255", ObjectType.Data), cancelToken);
                    }

                    if (client.IsObjectWithObisExsists("0.0.96.20.30.255"))
                    {
                        model.VoltageOut20TotalDuration = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.30.255", ObjectType.Data), cancelToken);
                    }

                    if (client.IsObjectWithObisExsists("0.0.96.20.29.255"))
                    {
                        model.VoltageOut20LastDuration = (uint)client.GetUpdatedValue(new MeterObject("0.0.96.20.29.255", ObjectType.Data), cancelToken);
                    }

                    StatusPanelHelper.UpdateStatus("Обновление продолжительности событий завершено");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при обновлении продолжительности событий");
                }
                callback(model);
            }));
        }

        /// <summary>
        /// Executes method 1 of the profile generic object found by logical name, with no parameter
        /// data. The caller supplies all three status messages.
        /// </summary>
        private void ResetProfile(string obis, string startMessage, string successMessage, string failMessage)
        {
            AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    StatusPanelHelper.UpdateStatus(startMessage);
                    GXDLMSProfileGeneric profile = (GXDLMSProfileGeneric)client.Objects.FindByLN(ObjectType.ProfileGeneric, obis);
                    client.ExecuteMethod(profile, 1, cancelToken, null, DataType.None);
                    StatusPanelHelper.UpdateStatus(successMessage);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, failMessage);
                }
            }));
        }

        /// <summary>
        /// KFSinglePhase meters go through their own ReadTheresholds. The success message is shown
        /// whenever no exception occurs, whatever IsOk says. The callback always runs, with an
        /// empty response after an exception.
        /// </summary>
        public bool GetThereshold(Action<Response<Theresholds>> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                Response<Theresholds> thereshold = new Response<Theresholds>();
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus("Обновление порогов ...");
                try
                {
                    var result = true;
                    if (CurrentMeter is KFSinglePhase)
                    {
                        thereshold = (CurrentMeter as KFSinglePhase).ReadTheresholds(cancelToken);

                    }
                    else
                    {
                        thereshold = CurrentMeter.ReadTheresholds(cancelToken);
                    }

                    StatusPanelHelper.UpdateStatus("Обновление поргов завершено");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при обновлении поргов");
                }
                callback(thereshold);
            }));
        }

        /// <summary>
        /// Writes thresholds through the member chosen by meter type. There is no callback.
        /// </summary>
        public bool WriteThereshold(Theresholds value)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                StatusPanelHelper.UpdateStatus("Запись порогов ...");
                try
                {
                    var result = true;
                    if (CurrentMeter is KFSinglePhase)
                    {
                        var response = (CurrentMeter as KFSinglePhase).WriteTheresholds(value, cancelToken);
                        result = response.IsOk;
                    }
                    else
                    {
                        var response = CurrentMeter.WriteTheresholds(value, cancelToken);
                        result = response.IsOk;
                    }

                    if (result)
                        StatusPanelHelper.UpdateStatus("Запись порогов завершена");
                    else
                        StatusPanelHelper.UpdateStatus("Ошибка при записи порогов");
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, "Ошибка при записи порогов");
                }
            }));
        }

        /// <summary>
        /// After the disconnect attempt, whatever its outcome, GetControlModel reads the control
        /// state again on the same queued task. The callback receives that model.
        /// </summary>
        public bool DisconnectLoad(Action<LoadControlModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отключение нагрузки ..."][AppTranslator.LanguageKey]);
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    if (CurrentMeter.DisconnectLoad(cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отключение нагрузки завершено"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при отключении нагрузки"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при отключении нагрузки"));
                }
                callback(GetControlModel());
            }));
        }

        /// <summary>
        /// Mirror of DisconnectLoad: after connecting the load, the control model is re-read and
        /// passed to the callback.
        /// </summary>
        public bool ReconnectLoad(Action<LoadControlModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Подключение нагрузки ..."][AppTranslator.LanguageKey]);
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    if (CurrentMeter.ConnectLoad(cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Подключение нагрузки завершено"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при подключении нагрузки"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при подключении нагрузки"));
                }
                callback(GetControlModel());
            }));
        }

        /// <summary>
        /// Reads limiters, then the control model, then the automatic switch-on count when
        /// supported, all on one queued task. The switch-on model stays collapsed with count 0
        /// unless supported. An exception from the count read ends the task before the callback.
        /// </summary>
        public bool UpdateLimitersAndDisconnectControl(Action<List<Limiter>, LoadControlModel, AutomaticSwitchOnModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken cancelToken = GetCancellationToken();
                // Both helpers post their own status messages and catch their own errors, so a
                // failed read still lets the task continue.
                List<Limiter> recivedLimiters = GetLimiters();
                LoadControlModel recivedControlModel = GetControlModel();
                AutomaticSwitchOnModel automaticSwithOnModel = new AutomaticSwitchOnModel()
                {
                    Visibility = Visibility.Collapsed,
                    Count = 0
                };


                if (CurrentMeter.IsCountOfAutomaticSwitchOnSupported)
                {
                    automaticSwithOnModel.Visibility = Visibility.Visible;
                    automaticSwithOnModel.Count = CurrentMeter.GetAutomaticSwitchOnCount(cancelToken).Value;
                }

                callback(recivedLimiters, recivedControlModel, automaticSwithOnModel);
            }));
        }

        /// <summary>
        /// Runs on the caller's thread, not through the queue. The success message is posted before
        /// the meter is read. If reading throws, the failure message replaces it and 100 is
        /// returned.
        /// </summary>
        public byte GetPlombCurrentState()
        {
            StatusPanelHelper.UpdateStatus("Чтение состояний пломб");

            CancellationToken cancelToken = GetCancellationToken();
            try
            {

                StatusPanelHelper.UpdateStatus("Чтение состояний пломб выполнено успешно");

                return CurrentMeter.GetElectronicPlombCurrentState(cancelToken);
            }
            catch (Exception)
            {
                StatusPanelHelper.UpdateStatus("Ошибка при чтении состояний пломб");
            }

            return 100;
        }

        /// <summary>
        /// Also runs synchronously on the caller's thread; an exception from the meter call
        /// propagates to the caller.
        /// </summary>
        public bool ChangePlombCurrentState(bool newState)
        {
            StatusPanelHelper.UpdateStatus("Изменение состояний пломб");

            CancellationToken cancelToken = GetCancellationToken();
            var result = CurrentMeter.ChangeElectronicPlombCurrentState(newState, cancelToken);
            if (result)
                StatusPanelHelper.UpdateStatus("Изменение состояний пломб выполнено");
            else
                StatusPanelHelper.UpdateStatus("Ошибка при изменении состояний пломб");

            return result;
        }
        /// <summary>
        /// Shared by the load control tasks. It takes response.Value before checking IsOk, so a
        /// failed response still returns its Value. An exception returns the empty model created
        /// first.
        /// </summary>
        private LoadControlModel GetControlModel()
        {
            LoadControlModel controlModel = new LoadControlModel();
            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Обновление объекта управления нагрузкой ..."][AppTranslator.LanguageKey]);
            CancellationToken cancelToken = GetCancellationToken();
            try
            {
                var response = CurrentMeter.GetControlModel(cancelToken);
                controlModel = response.Value;
                if (response.IsOk)
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Обновление объекта управления нагрузкой завершено"][AppTranslator.LanguageKey]);
                else
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при обновлении объекта управления нагрузкой"][AppTranslator.LanguageKey]);
            }
            catch (Exception ex)
            {
                HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при обновлении ограничителей"));
            }

            return controlModel;
        }

        private List<Limiter> GetLimiters()
        {
            List<Limiter> limitersModel = new List<Limiter>();
            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Обновление ограничителей ..."][AppTranslator.LanguageKey]);
            CancellationToken cancelToken = GetCancellationToken();
            Response<List<DlmsLimiter>> response;
            try
            {
                response = CurrentMeter.GetAllLimiters(cancelToken);
                // A null response skips the conversion but then throws at IsOk, which the catch
                // reports. The returned list stays empty whenever the conversion did not complete.
                if (response != null)
                    limitersModel = response.Value.Select(dlmsLimiter => new Limiter(dlmsLimiter)).ToList();
                if (response.IsOk)
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Обновление ограничителей завершено"][AppTranslator.LanguageKey]);
                else
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при обновлении ограничителей"][AppTranslator.LanguageKey]);
            }
            catch (Exception ex)
            {
                HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при обновлении ограничителей"));
            }
            return limitersModel;
        }

        /// <summary>
        /// Writes limiters, then control mode, then the switch-on count when supported. Each helper
        /// has its own try, so a failure in one does not stop the next.
        /// </summary>
        public bool WriteLimitersAndControlMode(List<Limiter> limiters, ControlMode controlMode, AutomaticSwitchOnModel swOnCount)
        {

            return AddActionToQueue(new Task(() =>
            {
                WtriteLimiters(limiters);
                WriteControlMode(controlMode);
                if(CurrentMeter.IsCountOfAutomaticSwitchOnSupported)
                    WtriteCountOfAutomaticSwitchOn(swOnCount);
            }));
        }

        /// <summary>
        /// Uses the limiter status texts. The write result is not inspected, so only an exception
        /// yields the error message.
        /// </summary>
        private void WtriteCountOfAutomaticSwitchOn(AutomaticSwitchOnModel swOnCount)
        {
            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись ограничителей ..."][AppTranslator.LanguageKey]);
            CancellationToken cancelToken = GetCancellationToken();
            try
            {
                CurrentMeter.WriteAutomaticSwitchOnCount(swOnCount.Count, cancelToken);
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись ограничителей завершена"][AppTranslator.LanguageKey]);
            }
            catch (Exception ex)
            {
                HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи ограничителей"));
            }
        }

        /// <summary>
        /// Unlike the limiter writers, this one checks IsOk and shows the failure text when the
        /// meter rejects the mode.
        /// </summary>
        private void WriteControlMode(ControlMode controlMode)
        {
            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись режима управления нагрузкой..."][AppTranslator.LanguageKey]);
            CancellationToken cancelToken = GetCancellationToken();
            try
            {


                var response = CurrentMeter.WriteControlMode(controlMode, cancelToken);
                if (response.IsOk)
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись режима управления нагрузкой завершена"][AppTranslator.LanguageKey]);
                else
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при записи режима управления нагрузкой"][AppTranslator.LanguageKey]);
            }
            catch (Exception ex)
            {
                HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи режима управления нагрузкой"));
            }
        }
        /// <summary>
        /// Converts each Limiter back with ToDlmsLimiter. As with the switch-on count, only an
        /// exception changes the status to an error.
        /// </summary>
        private void WtriteLimiters(List<Limiter> limiters)
        {
            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись ограничителей ..."][AppTranslator.LanguageKey]);
            CancellationToken cancelToken = GetCancellationToken();
            try
            {
                CurrentMeter.WriteLimiters(limiters.Select(limiter => limiter.ToDlmsLimiter()).ToList(), cancelToken);
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись ограничителей завершена"][AppTranslator.LanguageKey]);
            }
            catch (Exception ex)
            {
                HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи ограничителей"));
            }
        }
        /// <summary>
        /// Shared source for every task's token. CancelTask cancels it, and GetCancellationToken
        /// replaces it once it is cancelled.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Starts with a Reader-access client that has no link, so Instance is usable before
        /// ConfigureDLMS.
        /// </summary>
        private DlmsManager()
        {
            client = new ClientDLMS(null, AccessType.Reader, "111");
            IsBusy = false;
            // Closes the link of whichever client is current when the message arrives. Both the
            // client and its interface may be null.
            Messenger.Default.Register<ServerEvent>(this, (ev) =>
            {
                if (ev == ServerEvent.ServerWaitStopServer)
                {
                    client?.linkInterface?.Close();
                }
            });
            // Only creates the keep-alive timer. It is first started when a task completes or a
            // keep-alive succeeds.
            InitQueue();
        }

        public string ConnectionDescription { get; set; }

        private bool isBusy;

        /// <summary>
        /// Set raises property change only for a new value, but ManagerStateChanged is broadcast on
        /// every assignment.
        /// </summary>
        public bool IsBusy {
            get { return isBusy; }
            set
            {
                Set(nameof(IsBusy), ref isBusy, value);
                Messenger.Default.Send(new ManagerStateChanged(value));
            }
        }

        /// <summary>
        /// Triggers keep-alive checks and is stopped whenever a task or keep-alive runs.
        /// </summary>
        private System.Timers.Timer Timer { get; set; }

        /// <summary>
        /// The one task allowed at a time; null means the slot is free.
        /// </summary>
        private Task CurrentTask { get; set; }

        /// <summary>
        /// The keep-alive task in flight, or null when none is running.
        /// </summary>
        private Task KeepAlive { get; set; }

        private void InitQueue()
        {
            // The interval is 2000 ms. AutoReset keeps its default, so once started the timer
            // fires repeatedly until stopped.
            Timer = new System.Timers.Timer(2000);

            Timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// Sends a keep-alive only when connected and when neither a user task nor a keep-alive is
        /// pending. It runs on a thread-pool thread.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (KeepAlive == null && IsConnected && CurrentTask == null)
            {
                SendKeepAliveToQueue();
            }
        }

        /// <summary>
        /// Takes the slot only if it is empty. With no keep-alive running, the task starts at once
        /// and true is returned. While a keep-alive runs, the task is stored but false is returned;
        /// the keep-alive continuation starts it if the link is still up. When the slot is taken,
        /// the task is dropped and false is returned.
        /// </summary>
        public bool AddActionToQueue(Task task)
        {
            if (CurrentTask == null)
            {
                CurrentTask = task;
                if (KeepAlive == null)
                {
                    TryToStart();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops the timer, then runs SendKeepAlive on its own task and stores the result in
        /// IsConnected. The continuation clears KeepAlive and, only while still connected, restarts
        /// the timer and starts any task queued meanwhile.
        /// </summary>
        private void SendKeepAliveToQueue()
        {
            Timer.Stop();
            KeepAlive = new Task(() =>
            {
                Debug.WriteLine("Send Keep Alive");
                IsConnected = SendKeepAlive();
            });
            KeepAlive.ContinueWith((task) =>
            {
                KeepAlive = null;
                // When the link is lost, the timer stays stopped and no pending task starts; the
                // IsConnected setter has already dropped it.
                if (IsConnected)
                {
                    Timer.Start();
                    TryToStart();
                }
            });
            KeepAlive.Start();
        }

        /// <summary>
        /// Marks the manager busy, stops the timer and attaches a continuation before starting. The
        /// slot is therefore freed and the timer restarted however the task ends, faulted or
        /// cancelled included.
        /// </summary>
        private void TryToStart()
        {
            if (CurrentTask != null)
            {
                // Goes through Instance rather than this; for the singleton both are the same
                // object.
                Instance.IsBusy = true;
                Timer.Stop();

                CurrentTask.ContinueWith((task) =>
                 {
                     CurrentTask = null;
                     IsBusy = false;
                     Timer.Start();
                 });
                CurrentTask.Start();
            }
        }

        /// <summary>
        /// Cancels the shared source, so running meter calls that watch the token can stop. The
        /// next GetCancellationToken call creates a fresh source.
        /// </summary>
        public void CancelTask()
        {
            tokenSource.Cancel();
        }

        /// <summary>
        /// Reuses the current source until it is cancelled, so all tokens handed out between
        /// cancellations share one source. After CancelTask the next call creates a fresh source,
        /// and earlier tokens stay cancelled.
        /// </summary>
        public CancellationToken GetCancellationToken()
        {
            if (tokenSource == null || tokenSource.IsCancellationRequested)
            {
                tokenSource = new CancellationTokenSource();
            }
            return tokenSource.Token;
        }

        private bool isConnected;

        /// <summary>
        /// Serial as text; null when no meter or no serial is known.
        /// </summary>
        public string CurrentSerial => CurrentMeter?.CurrentSerial?.ToString();
        public uint? CurrentSerialUInt => CurrentMeter?.CurrentSerial;

        /// <summary>
        /// Acts only on a real change: it raises the notification and calls UpdateConnectionInfo,
        /// which closes the client when the new value is false.
        /// </summary>
        public bool IsConnected {
            get { return isConnected; }
            set {
                if (value != isConnected)
                {
                    Set(nameof(IsConnected), ref isConnected, value);
                    UpdateConnectionInfo();
                }
            }
        }

        /// <summary>
        /// Double-checked locking. The first check skips the lock once the instance exists; the
        /// second, inside the lock, stops two threads from both constructing it.
        /// </summary>
        public static DlmsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new DlmsManager();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Standard runner for workers that return a response. The token is obtained on the calling
        /// thread and given to the Task, so an early cancellation keeps the task from running. The
        /// status follows IsOk. The callback is optional and gets the response on either outcome,
        /// but not when method throws.
        /// </summary>
        public bool HandleGetMethod<T>(Action<T> callback, DlmsLibraryGetAction<T> method, string begin, string success, string fail) where T : IResponse
        {
            var token = GetCancellationToken();

            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(begin);
                try
                {
                    T result = method(token);
                    if (result.IsOk)
                        StatusPanelHelper.UpdateStatus(success);
                    else
                        StatusPanelHelper.UpdateStatus(fail);
                    if (callback != null)
                        callback(result);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, fail);
                }
            }, token));
        }

        /// <summary>
        /// Formats bytes as 0x followed by two lowercase hex digits per byte. {0x1A, 0x02} gives
        /// 0x1a02, and an empty array gives 0x.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder();
            hex.Append("0x");
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }



        /// <summary>
        /// Reads the time zone first when supported. A failed zone read ends the task without
        /// reading the clock or calling back. zone stays null on meters without time zone support.
        /// An exception of any type shows the clock error.
        /// </summary>
        public bool GetClockData(Action<GXDateTime, int?> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Получение времени счетчика..."][AppTranslator.LanguageKey]);
                try
                {
                    int? zone = null;
                    if (CurrentMeter.IsTimeZoneSupported)
                    {
                        // Each meter call fetches a token separately. Both calls get the same
                        // token unless a cancellation happens in between.
                        var timeZoneResponse = CurrentMeter.ReadTimeZone(GetCancellationToken());
                        if (timeZoneResponse.IsOk)
                            zone = timeZoneResponse.Value;
                        else
                        {
                            StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при чтении часового пояса"][AppTranslator.LanguageKey]);
                            return;
                        }
                    }
                    var response = CurrentMeter.GetClock(GetCancellationToken());
                    if (!response.IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при чтении времени"][AppTranslator.LanguageKey]);
                    else
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Получение времени счетчика завершено"][AppTranslator.LanguageKey]);
                        callback(response.Value, zone);
                    }
                }
                catch
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при чтении времени"][AppTranslator.LanguageKey]);
                }
            }));
        }

        /// <summary>
        /// On success the callback is started on a separate task, so it does not run inside the
        /// queue slot. On failure it is not called.
        /// </summary>
        public bool SetTimeZone(int timeZone, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Установка часового пояса ..."][AppTranslator.LanguageKey]);
                try
                {
                    var cancelToken = GetCancellationToken();

                    if (CurrentMeter.WriteTimeZone(timeZone, cancelToken).IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Установка часового пояса завершена"][AppTranslator.LanguageKey]);
                        new Task(callback).Start();
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при установке часового пояса"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при установке часового пояса"));
                }
            }));
        }

        /// <summary>
        /// Hard clock set; the callback runs in every outcome.
        /// </summary>
        public bool SetClockData(DateTime time, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Жесткая коррекция времени ..."][AppTranslator.LanguageKey]);
                try
                {
                    var cancelToken = GetCancellationToken();
                    if (CurrentMeter.SetClockHard(time, cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Жесткая коррекция времени завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при жесткой коррекции времени"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при жесткой коррекции времени"));
                }

                callback();
            }));
        }

        /// <summary>
        /// Soft correction by the given integer; the callback runs in every outcome.
        /// </summary>
        public bool SetClockDataSoft(int time, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                try
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Мягкая коррекция времени ..."][AppTranslator.LanguageKey]);
                    var cancelToken = GetCancellationToken();
                    if (!CurrentMeter.SetClockSoft(time, cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка мягкой коррекции"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Мягкая коррекция времени завершена"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка мягкой коррекции"));
                }
                callback();
            }));
        }

        /// <summary>
        /// Writes the seasonal clock flag. There is no callback.
        /// </summary>
        public bool SetSummerTime(bool isSummerTimeEnabled)
        {
            return AddActionToQueue(new Task(() =>
            {
                try
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись настроек ..."][AppTranslator.LanguageKey]);
                    var cancelToken = GetCancellationToken();
                    if (!CurrentMeter.SetClockSeason(isSummerTimeEnabled, cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка записи"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись завершена"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка записи"));
                }
            }));
        }

        /// <summary>
        /// The callback gets the response on success or failure, but not after an exception.
        /// </summary>
        public bool GetSummerTime(Action<Response<bool>> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                try
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение настроек ..."][AppTranslator.LanguageKey]);

                    var cancelToken = GetCancellationToken();

                    var response = CurrentMeter.ReadClockSeason(cancelToken);
                    StatusPanelHelper.UpdateStatus(!response.IsOk ? AppTranslator.AllTranslatedContent["Ошибка чтения"][AppTranslator.LanguageKey] : AppTranslator.AllTranslatedContent["Чтение завершено"][AppTranslator.LanguageKey]);
                    callback(response);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка чтения"));
                }
            }));
        }

        public bool ReadTranformationData(Action<Response<TransformCoefficentModel>> callback)
        {
            return HandleGetMethod(callback, GetTranformationData, AppTranslator.GetTranslatedString("Обновление коэффициентов трансформации ..."), AppTranslator.GetTranslatedString("Обновление коэффициентов трансформации завершено"), AppTranslator.GetTranslatedString("Ошибка при обновлении коэффициентов трансформации"));
        }

        /// <summary>
        /// Value is created up front, so it is never null. Both coefficients are read even if the
        /// first read fails. Each response's errors are merged, so IsOk reflects both reads.
        /// </summary>
        private Response<TransformCoefficentModel> GetTranformationData(CancellationToken token)
        {
            Response<TransformCoefficentModel> result = new Response<TransformCoefficentModel>();
            result.Value = new TransformCoefficentModel();
            Response<uint> responseAmpValue = CurrentMeter.GetTransformationCoefficentAmperage(token);
            result.AddErrorOfComponent(responseAmpValue);
            result.Value.Amperage = responseAmpValue.Value;
            Response<uint> responseVoltValue = CurrentMeter.GetTransformationCoefficentVoltage(token);
            result.AddErrorOfComponent(responseVoltValue);
            result.Value.Voltage = responseVoltValue.Value;
            return result;
        }

        /// <summary>
        /// Reads the accounting point text, decoded with the windows-1251 code page. The callback
        /// runs only on success.
        /// </summary>
        public bool ReadAccountingPoints(Action<string> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken token = GetCancellationToken();
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение данных точки учета ..."));
                try
                {
                    var info = CurrentMeter.GetAccountingPointInfo(GetCancellationToken(), "windows-1251");
                    if (info.IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Чтение данных точки учета завершено"));
                        callback(info.Value);
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при чтении данных точки учета"));
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при чтении данных точки учета"));
                }
            }));
        }
        /// <summary>
        /// Encodes the text with windows-1251 when writing; the callback runs in every outcome.
        /// </summary>
        public bool WriteAccountingPoints(string str, Action callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken token = GetCancellationToken();
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись данных точек учета ..."));
                try
                {
                    if (CurrentMeter.WriteAccountingPointInfo(str, GetCancellationToken(), "windows-1251").IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись данных точек учета завершена"));
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при записи данных точек учета"));

                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи данных точек учета"));
                }
                callback();
            }));
        }

        /// <summary>
        /// Writes the current and voltage coefficients in one call. There is no callback.
        /// </summary>
        public bool WriteTranformationData(TransformCoefficentModel model)
        {
            return AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись коэффициентов трансформации ..."));
                CancellationToken token = GetCancellationToken();
                try
                {
                    if (CurrentMeter.WriteTransformCoeff(model.Amperage, model.Voltage, token).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Запись коэффициентов трансформации завершена"));
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Ошибка при записи коэффициентов трансформации"));
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи коэффициентов трансформации"));
                }
            }));
        }

        /// <summary>
        /// Reads the energy report through the member chosen by meter type. It is converted with or
        /// without transformation coefficients, as applyTransformation says. The callback runs only
        /// on success.
        /// </summary>
        public bool ReadCurrentReadings(bool applyTransformation, Action<EnergyModel> callback)
        {
            return AddActionToQueue(new Task(() =>
            {
                CancellationToken token = GetCancellationToken();
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Обновление энергии ..."][AppTranslator.LanguageKey]);
                try
                {
                    Response<EnergyReport> report = new Response<EnergyReport>();
                    if (CurrentMeter is KFThreePhase)
                    {
                        report = (CurrentMeter as KFThreePhase).GetEnergyReport(token);
                    }
                    else
                        if (CurrentMeter is KFSinglePhase)
                    {
                        report = (CurrentMeter as KFSinglePhase).GetEnergyReport(token);
                    }
                    else
                    {
                        report = CurrentMeter.GetEnergyReport(token);
                    }

                    if (report.IsOk)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.GetTranslatedString("Обновление энергии завершено"));
                        EnergyModel model = new EnergyModel();
                        model.FromEnergyResponse(report, applyTransformation);

                        callback(model);
                    }
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при обновлении энергии"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при обновлении энергии"));
                }
            }));
        }

        /// <summary>
        /// Editable limiter row for the view. IsActive, ReturnTime, Time and DoubleValue raise
        /// change notifications through Set; the other properties do not.
        /// </summary>
        public class Limiter : ObservableObject
        {
            /// <summary>
            /// Copies every field from the device limiter. MinimumDurationOfExcess becomes Time,
            /// and MinimumDurationOfReturn becomes ReturnTime.
            /// </summary>
            public Limiter(DlmsLimiter dlmsLimiter)
            {
                this.Title = dlmsLimiter.Title;
                this.Obis = dlmsLimiter.Obis;
                this.IsActive = dlmsLimiter.IsActive;
                this.Time = dlmsLimiter.MinimumDurationOfExcess;
                this.DoubleValue = dlmsLimiter.Value;
                this.CanUserChangeValue = dlmsLimiter.CanUserChangeValue;
                this.Scaler = dlmsLimiter.Scaler;
                this.CustomScaler = dlmsLimiter.CustomScaler;
                this.MinimumDurationOfReturnAvailable = dlmsLimiter.MinimumDurationOfReturnAvailable;
                this.ReturnTime = dlmsLimiter.MinimumDurationOfReturn;

            }

            public Limiter()
            {
            }

            public string Title { get; set; }
            public string Obis { get; set; }
            public bool CanUserChangeValue { get; set; } = true;
            public bool MinimumDurationOfReturnAvailable { get; set; } = true;
            private double _doubleValue;
            private bool _isActive;
            private uint _time;
            private uint _returnTime;
            /// <summary>
            /// Not read by ToDlmsLimiter, which derives the threshold from DoubleValue.
            /// </summary>
            public long Value { get; set; } = 0;
            /// <summary>
            /// Scaler defaults to 0 and CustomScaler to 1. ToDlmsLimiter divides by their product,
            /// so Scaler must be non-zero before conversion.
            /// </summary>
            public double Scaler { get; set; } = 0;
            public double CustomScaler { get; set; } = 1;
            public bool IsActive {
                get { return _isActive; }
                set { Set(nameof(IsActive), ref _isActive, value); }
            }
            public uint ReturnTime {
                get { return _returnTime; }
                set { Set(nameof(ReturnTime), ref _returnTime, value); }
            }
            public uint Time {
                get { return _time; }
                set { Set(nameof(Time), ref _time, value); }
            }
            public double DoubleValue {
                get { return _doubleValue; }
                set { Set(nameof(DoubleValue), ref _doubleValue, value); }
            }

            /// <summary>
            /// Template list of six limiters keyed by logical name. Entries created with
            /// CanUserChangeValue false keep that flag through conversion.
            /// </summary>
            public static List<Limiter> GetLimiters()
            {
                return new List<Limiter>() {
                          new Limiter(){ Obis = "0.0.17.0.0.255" ,Title = "Ограничитель макс. мощности, кВт", CustomScaler = 0.001},
                          new Limiter(){ Obis = "0.0.17.0.1.255" ,Title = "Ограничитель макс. тока, А" },
                          new Limiter(){ Obis = "0.0.17.0.2.255" ,Title = "Ограничитель макс. напряжения, В"},
                          new Limiter(){ Obis = "0.0.17.0.3.255" ,Title = "Ограничитель магнитного воздействия, мТл", CanUserChangeValue = false},
                          new Limiter(){ Obis = "0.0.17.0.4.255" ,Title = "Ограничитель по разбалансу токов", CanUserChangeValue = false},
                          new Limiter(){ Obis = "0.0.17.0.6.255" ,Title = "Ограничитель по возникновению события наличия тока в"
                          +"  отсутствии напряжения", CanUserChangeValue = false}
                };
            }

            /// <summary>
            /// TheresholdValue is DoubleValue divided by Scaler times CustomScaler, truncated
            /// toward zero by the cast. For DoubleValue 7, Scaler 0.5 and CustomScaler 1 it is 14.
            /// For DoubleValue 7.9 with both factors 1 it is 7.
            /// </summary>
            internal DlmsLimiter ToDlmsLimiter()
            {
                return new DlmsLimiter
                {
                    Title = this.Title,
                    Obis = this.Obis,
                    IsActive = this.IsActive,
                    MinimumDurationOfExcess = this.Time,
                    TheresholdValue = (long)(this.DoubleValue / (this.Scaler * this.CustomScaler)),
                    CanUserChangeValue = this.CanUserChangeValue,
                    Scaler = this.Scaler,
                    CustomScaler = this.CustomScaler,
                    MinimumDurationOfReturnAvailable = this.MinimumDurationOfReturnAvailable,
                    MinimumDurationOfReturn = this.ReturnTime
                };
            }
        }

        /// <summary>
        /// Raised with the connection info text when a TCP peer connects while the current client
        /// uses a TCP interface.
        /// </summary>
        public event Action<string> ClientConnected;

        /// <summary>
        /// Password of the current session. ConfigureDLMS sets it, and a successful password change
        /// updates it. The Configurator change sends it as the old password.
        /// </summary>
        public string CurrentPassword { get; set; }

        /// <summary>
        /// Closes the previous client and records the password. For a TCP interface it opens the
        /// interface and subscribes to incoming connections. Then it builds the new ClientDLMS with
        /// a logger that forwards log lines through the messenger. The old client's
        /// NotificationChanged subscription is left in place.
        /// </summary>
        public void ConfigureDLMS(ILinkInterface linkInterface, AccessType type, string password, int serverAddr, int timeout)
        {
            client.CloseConnection();
            CurrentPassword = password;
            if (linkInterface is TCPInterface tcp)
            {
                linkInterface.Open();
                Debug.WriteLine(tcp.Net.Server);
                // Subscribes on every call, so a repeated ConfigureDLMS with the same interface
                // adds the handler again.
                tcp.Net.OnClientConnected += OnNetOnOnClientConnected;
            }
            client = new ClientDLMS(linkInterface, type, password, serverAddr, timeout, GetLogger());
            client.NotificationChanged += ClientNotificationChanged;
        }

        /// <summary>
        /// Same as the other overload, but also passes an inter-command timeout to the client
        /// constructor.
        /// </summary>
        public void ConfigureDLMS(ILinkInterface linkInterface, AccessType type, string password, int serverAddr, int timeout, int interCommadTimeout)
        {
            client.CloseConnection();
            CurrentPassword = password;
            if (linkInterface is TCPInterface tcp)
            {
                linkInterface.Open();
                Debug.WriteLine(tcp.Net.Server);
                tcp.Net.OnClientConnected += OnNetOnOnClientConnected;
            }
            client = new ClientDLMS(linkInterface, interCommadTimeout, type, password, serverAddr, timeout, GetLogger());
            client.NotificationChanged += ClientNotificationChanged;
        }


        /// <summary>
        /// Stores the notification, publishes it and publishes the new count. The stored and the
        /// published MeterNotification are separate instances built from the same notification.
        /// </summary>
        private void ClientNotificationChanged(DlmsNotification notification)
        {
            Notifications.Add(new MeterNotification(notification));
            Messenger.Default.Send(new MeterNotification(notification));
            Messenger.Default.Send(new MeterNotificationCountChanged() { Count = Notifications.Count });
        }

        /// <summary>
        /// Empties the list and publishes the count, which is then 0.
        /// </summary>
        public void ClearNotifications()
        {
            Notifications.Clear();
            Messenger.Default.Send(new MeterNotificationCountChanged() { Count = Notifications.Count });
        }
        /// <summary>
        /// Each log line from the client is sent as a LoggAddedEvent.
        /// </summary>
        private DLMSClient.Net.Logger GetLogger()
        {
            return new Logger()
            {
                WriteToLogEvent = ((value) =>
                {
                    Messenger.Default.Send(new LoggAddedEvent(value));
                })
            };
        }

        /// <summary>
        /// Returns a logger whose clear event sends LogClearEvent; the event argument is ignored.
        /// </summary>
        public static Logger LogClear()
        {
            return new Logger()
            {
                ClearLogEvent = ((value) =>
                {
                    Messenger.Default.Send(new LogClearEvent());
                })
            };
        }

        /// <summary>
        /// Broadcasts ServerWaitStopUser on every accepted connection. ClientConnected is raised
        /// only when the current client's link is a TCP interface.
        /// </summary>
        private void OnNetOnOnClientConnected(object sender, Gurux.Common.ConnectionEventArgs args)
        {
            Messenger.Default.Send(ServerEvent.ServerWaitStopUser);
            if (client.linkInterface is TCPInterface tcp)
            {
                ClientConnected?.Invoke(args.Info);
            }
        }

        /// <summary>
        /// Any non-null reply counts as alive; a null reply or any exception gives false.
        /// </summary>
        public bool SendKeepAlive()
        {
            bool result = false;
            try
            {
                var token = GetCancellationToken();
                var reply = client.KeepAlive(token);
                if (reply != null)
                    result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Broadcasts the connection state. When disconnected, it closes the client while ignoring
        /// errors, shows the broken-connection status and drops any pending task. The left status
        /// item shows the link description only while connected.
        /// </summary>
        public void UpdateConnectionInfo()
        {
            Messenger.Default.Send(new IsConnectedChanged() { IsConnected = isConnected });
            if (!IsConnected)
            {
                try
                {
                    client.CloseConnection();
                }
                catch
                {

                }

                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Соединение разорвано"][AppTranslator.LanguageKey]);
            }
            // Freeing the slot here lets the next request start after a lost link. A task that is
            // already running keeps running.
            if (!IsConnected && CurrentTask != null)
                CurrentTask = null;
            StatusPanelHelper.UpdateLeftItem(IsConnected ? client.linkInterface.LinkDescription : null);
        }

        /// <summary>
        /// Opens a session and takes the first element of InitConnection's result as success. It
        /// then disconnects and closes the link, so the test leaves no session open. On an
        /// exception the link is closed and the callback gets false.
        /// </summary>
        public void TestConnection(Action<bool> callback)
        {
            AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Тестирование подключения ..."][AppTranslator.LanguageKey]);
                bool result = false;

                try
                {
                    result = client.InitConnection()[0];
                    client.HardDisconnect();
                    client?.linkInterface?.Close();
                }
                catch (Exception ex)
                {

                    client?.linkInterface?.Close();
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка подключения"));
                    callback(false);
                    return;
                }
                var message = result ? AppTranslator.AllTranslatedContent["Подключение доступно"][AppTranslator.LanguageKey]
                : AppTranslator.AllTranslatedContent["Подключение недоступно"][AppTranslator.LanguageKey];
                StatusPanelHelper.UpdateStatus(message);
                callback(result);
            }));
        }

        /// <summary>
        /// A missing logical name yields the string N/A, and any other failure yields null. Callers
        /// must therefore handle an object that may be a string.
        /// </summary>
        private object GetValue(MeterObject obj, CancellationToken token)
        {
            object result = null;
            try
            {
                result = client.GetUpdatedValue(obj, token);
            }
            catch (CanNotFindObjectWithOBIS e)
            {
                return "N/A";
            }
            catch (Exception e)
            {

            }
            return result;
        }

        /// <summary>
        /// Closes the client from the queue while ignoring errors, then sets IsConnected false and
        /// invokes the optional callback. silnet suppresses the status messages.
        /// </summary>
        public void CloseConnection(bool silnet = false, Action callback = null)
        {
            AddActionToQueue(new Task(() =>
            {
                if (!silnet)
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отключение ..."][AppTranslator.LanguageKey]);

                try
                {
                    client.CloseConnection();
                }
                catch (Exception)
                {
                }
                if (!silnet)
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отключено"][AppTranslator.LanguageKey]);
                IsConnected = false;
                callback?.Invoke();
            }));
        }
        /// <summary>
        /// Dongle links are closed directly and call the callback at once. Other links disconnect
        /// softly and fall back to a hard disconnect on error. The client is then closed again; a
        /// failure there is printed and rethrown, which ends the task before the final callback.
        /// For dongle links the callback runs here and again at the end.
        /// </summary>
        public void Disconnect(bool silnet = false, Action callback = null)
        {
            AddActionToQueue(new Task(() =>
            {
                if (!silnet)
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отключение ..."][AppTranslator.LanguageKey]);

                try
                {
                    if (client.linkInterface is DongleInterface)
                    {
                        client.CloseConnection();
                        callback?.Invoke();
                    }
                    else
                    {
                        client.SoftDisconnect();
                    }
                }
                catch (Exception)
                {

                    // If the hard disconnect also throws, the exception leaves the task and
                    // nothing after it runs.
                    client.HardDisconnect();
                }
                if (!silnet)
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Отключено"][AppTranslator.LanguageKey]);
                IsConnected = false;

                try
                {
                    client.CloseConnection();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    throw;
                }
                
                callback?.Invoke();
            }));
        }

        /// <summary>
        /// Sets 512-byte info field limits, subscribes to link activity and identifies the meter.
        /// When the type is unknown, a modal type picker is shown on the UI thread and this task
        /// waits for it; a selection replaces CurrentMeter. On success the callback starts on a
        /// separate task. On failure it is called directly after the connection closes.
        /// </summary>
        public void Connect(Action<bool> callback, bool isSilnet = false)
        {
            AddActionToQueue(new Task(() =>
            {
                client.Settings.Limits.MaxInfoRX = 512;
                client.Settings.Limits.MaxInfoTX = 512;
                client.ProposedConformance |= Conformance.ReservedSeven;  // Need for connection
                // The handler is added on every Connect call, so repeated connects on the same
                // interface add it again.
                client.linkInterface.Link += LinkInterface_Link;
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Подключение ..."][AppTranslator.LanguageKey]);
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    CurrentMeter = BaseMeter.TryToConnectAndGetMeter(client, cancelToken);


                    if (CurrentMeter is UnknownMeter)
                    {
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Подбор типа ПУ ..."][AppTranslator.LanguageKey]);

                        // Wait blocks this queued task until the dialog closes, while the opacity
                        // reset that follows is not awaited.
                        DispatcherHelper.RunAsync(() =>
                        {
                            UserMeterTypeChoice meterTypeChoice = new UserMeterTypeChoice(client);
                            Messenger.Default.Send(new UpdateMainViewOpacityEvent(0.3));
                            meterTypeChoice.ShowDialog();
                        }).Wait();

                        DispatcherHelper.RunAsync(() =>
                        {
                            Messenger.Default.Send(new UpdateMainViewOpacityEvent(1));
                        });

                        // selectedMeterType is static on the dialog. When it is null, the
                        // UnknownMeter is kept.
                        if (UserMeterTypeChoice.selectedMeterType != null)
                        {
                            CurrentMeter = UserMeterTypeChoice.selectedMeterType;
                        }
                    }

                    // Set after the meter is chosen, so the setter's UpdateConnectionInfo shows
                    // the link, and MeterTypeChangedEvent subscribers see the new CurrentMeter.
                    IsConnected = true;
                    Messenger.Default.Send(new MeterTypeChangedEvent());
                    // Running the callback on its own task lets this queued task finish and free
                    // the slot without waiting for the callback.
                    new Task(() =>
                    {
                        callback(true);
                    }).Start();
                }
                catch (PasswordError)
                {
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Неверный пароль"][AppTranslator.LanguageKey]);
                    // After a password rejection the connection is closed, and the callback is
                    // invoked directly on the queued task with false.
                    client.CloseConnection();
                    callback(false);
                }
                catch (Exception ex)
                {
                    client.CloseConnection();
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при подключении"));
                    callback(false);
                }
            }));
        }

        /// <summary>
        /// Shows the receive indicator only for ReceiveOnly and the send indicator only for
        /// SendOnly; any other state hides both.
        /// </summary>
        private void LinkInterface_Link(LinkState link)
        {
            Messenger.Default.Send(new TransferVisibility()
            {
                RecieveVisibility = link == LinkState.ReceiveOnly ? Visibility.Visible : Visibility.Hidden,
                SendVisibility = link == LinkState.SendOnly ? Visibility.Visible : Visibility.Hidden
            });
        }

        /// <summary>
        /// A ReplyException's description is shown as is, after the current thread's UI culture is
        /// set to the installed UI culture. Other exceptions show the caller's default message.
        /// </summary>
        private void HandleExeption(Exception ex, string defaultMessage)
        {
            if (ex is ReplyException replyException)
            {
                Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InstalledUICulture;
                StatusPanelHelper.UpdateStatus(((ReplyException)ex).ErrorDescription);
            }
            else
            {
                StatusPanelHelper.UpdateStatus(defaultMessage);
            }
        }

        /// <summary>
        /// Changes the IP only for a TCP interface; other link types ignore the call.
        /// </summary>
        public void SetIp(string ip)
        {
            if (client.linkInterface is TCPInterface)
            {
                ((TCPInterface)client.linkInterface).Ip = ip;
            }
        }

        /// <summary>
        /// Runs on the caller's thread, outside the queue; WriteGatewayConfiguration calls it from
        /// its queued task.
        /// </summary>
        public Response ConfigureGateway(GatewayType gateway, uint timeout, CancellationToken token)
        {
            return CurrentMeter.WriteGatewayConfiguration(gateway, timeout, token);
        }

        public void WriteGatewayConfiguration(GatewayDeviceModel model)
        {
            AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации шлюза ..."][AppTranslator.LanguageKey]);
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    if (ConfigureGateway(model.GatewayType, model.Timeout, cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации шлюза завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при записи конфигурации шлюза"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи конфигурации шлюза"));
                }
            }));
        }
        /// <summary>
        /// These expression-bodied readers bind the CurrentMeter method group when called, so the
        /// meter in place at that moment serves the queued request.
        /// </summary>
        public bool GetDayZones(Action<Response<DayZonesConfiguration>> callback) => HandleGetMethod(callback, CurrentMeter.GetDayZonesConfiguration,
            AppTranslator.GetTranslatedString("Обновление зон суток ..."),
            AppTranslator.GetTranslatedString("Обновление зон суток завершено"),
            AppTranslator.GetTranslatedString("Не удалось обновить зоны суток"));

        /// <summary>
        /// HandleGetMethod's constraint requires PassportDataModel and NetworkStateModel to
        /// implement IResponse, since they are passed as its result type.
        /// </summary>
        public bool GetPassportData(Action<PassportDataModel> callback) => HandleGetMethod(callback, CurrentMeter.GetPassportData,
            AppTranslator.GetTranslatedString("Чтение паспортных данных ..."),
            AppTranslator.GetTranslatedString("Чтение паспортных данных завершено"),
            AppTranslator.GetTranslatedString("Ошибка при чтении паспортных данных"));

        public bool ReadNetworkSettings(Action<NetworkStateModel> callback) => HandleGetMethod(callback, CurrentMeter.GetNetworkState,
            AppTranslator.GetTranslatedString("Обновление параметров сети ..."),
            AppTranslator.GetTranslatedString("Обновление параметров сети завершено"),
            AppTranslator.GetTranslatedString("Ошибка при обновлении параметров сети"));

        public bool GetQuality(Action<Response<CurrentQuality>> callback) => HandleGetMethod(callback, CurrentMeter.GetNetworkQuality,
            AppTranslator.GetTranslatedString("Обновление показателей качества ..."),
            AppTranslator.GetTranslatedString("Обновление показателей качества завершено"),
            AppTranslator.GetTranslatedString("Ошибка при обновлении показателей качества"));

        /// <summary>
        /// Writes the day zones configuration. There is no callback.
        /// </summary>
        public void WriteDayZonesConfiguration(DayZonesConfiguration model)
        {
            AddActionToQueue(new Task(() =>
            {
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации зон суток ..."][AppTranslator.LanguageKey]);
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    if (CurrentMeter.WriteDayZonesConfiguration(model, cancelToken).IsOk)
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Запись конфигурации зон суток завершена"][AppTranslator.LanguageKey]);
                    else
                        StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Ошибка при записи конфигурации зон суток"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при записи конфигурации зон суток"));
                }
            }));
        }

        /// <summary>
        /// Reads timeout, connection status and gateway type from attribute 2 of three data
        /// objects, using the shared source's token. The callback always receives the model,
        /// holding whatever was read before a failure.
        /// </summary>
        public void ReadGatewayConfiguration(Action<GatewayDeviceModel> callback)
        {
            AddActionToQueue(new Task(() =>
            {
                GatewayDeviceModel model = new GatewayDeviceModel();
                StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение конфигурации шлюза ..."][AppTranslator.LanguageKey]);
                CancellationToken cancelToken = GetCancellationToken();
                try
                {
                    GXDLMSObject clockObject = client.Objects.FindByLN(ObjectType.Data, "0.0.166.0.3.255");
                    model.Timeout = (uint)client.GetUpdatedValue(new MeterObject(clockObject, 2), tokenSource.Token);

                    GXDLMSObject connetionObject = client.Objects.FindByLN(ObjectType.Data, "0.0.166.0.1.255");
                    model.ConnectionStatus = (GatewayConnectionStatus)client.GetUpdatedValue(new MeterObject(connetionObject, 2), tokenSource.Token);

                    GXDLMSObject supportObject = client.Objects.FindByLN(ObjectType.Data, "0.0.166.0.2.255");
                    var gtv = client.GetUpdatedValue(new MeterObject(supportObject, 2), tokenSource.Token);
                    // The type reply is unboxed as byte and then converted to the enum.
                    model.GatewayType = (GatewayType)(byte)gtv;
                    StatusPanelHelper.UpdateStatus(AppTranslator.AllTranslatedContent["Чтение конфигурации шлюза завершено"][AppTranslator.LanguageKey]);
                }
                catch (Exception ex)
                {
                    HandleExeption(ex, AppTranslator.GetTranslatedString("Ошибка при чтении конфигурации шлюза"));
                }
                callback(model);
            }));
        }
    }
}
