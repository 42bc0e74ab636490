using Gurux.DLMS.Objects.Enums;
using System;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Класс, содержащий данные о состоянии каналов связи 
    /// </summary>
    public class GsmInfo
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public GsmInfo() { }

        /// <summary>
        /// Разобрать текстовое представление на инфо о параметрах коммуникаций
        /// </summary>
        /// <param name="str"></param>
        public void ParseCommunicationParameters(string str)
        {
            try
            {
                var arr = str.Split('/');
                this.Mode = (ModemMode)int.Parse(arr[0]);
                this.SmsCenter = arr[1];
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Разобрать текстовое представление на остальные инфо формы
        /// </summary>
        /// <param name="str"></param>
        public void ParseApn(string str)
        {
            try
            {
                var arr = str.Split('/');
                this.Apn = arr[0];
                this.ApnUser = arr[1];
                this.ApnPassword = arr[2];
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Информация об операторе
        /// </summary>
        public string Operator { get; internal set; }

        /// <summary>
        /// Статус коммутации
        /// </summary>
        public GsmCircuitSwitchStatus CircuitSwitchStatus { get; internal set; }

        /// <summary>
        /// Информация о статусе GSM
        /// </summary>
        public GsmStatus Status { get; internal set; }

        /// <summary>
        /// IP адрес в сети GPRS
        /// </summary>
        public string ClientIP { get; internal set; }

        /// <summary>
        /// Cерверного IP
        /// </summary>
        public string ServerIP { get; internal set; }

        /// <summary>
        /// 	Серверный порт
        /// </summary>
        public ushort Port { get; internal set; }

        /// <summary>
        /// Межбайтный интервал(сек)
        /// </summary>
        public int InterCharachterTimeout { get; internal set; }

        /// <summary>
        /// Межкадровый интервал(сек)
        /// </summary>
        public int InterFrameTimeout { get; internal set; }

        /// <summary>
        /// Режим коммуникаций
        /// </summary>
        public ModemMode Mode { get; set; }

        /// <summary>
        /// SMS центр
        /// </summary>
        public string SmsCenter { get; internal set; }

        /// <summary>
        /// Уровень сигнала
        /// </summary>
        public string SignalLevel { get; internal set; }

        /// <summary>
        /// Пользователь APN
        /// </summary>
        public string ApnUser { get; private set; }

        /// <summary>
        /// Пароль APN
        /// </summary>
        public string ApnPassword { get; private set; }

        /// <summary>
        /// Точка входа APN
        /// </summary>
        public string Apn { get; private set; }

        /// <summary>
        /// Этот номер отображается в формах на экранах диалогов и в отчетах
        /// </summary>
        public string IMEI { get; set; }

        /// <summary>
        /// Дополнительная информация
        /// </summary>
        public string otherInfo { get; set; } = string.Empty;

        /// <summary>
        /// Тайм-аут бездействия
        /// </summary>
        public int InactivityTimeout { get; set; }
    }
}
