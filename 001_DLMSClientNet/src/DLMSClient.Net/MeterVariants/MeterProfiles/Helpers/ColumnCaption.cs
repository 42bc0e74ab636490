namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Модель заголовка колонки таблицы архивов
    /// </summary>
    public class ColumnCaption
    {
        /// <summary>
        /// Верхняя строчка заголовка
        /// </summary>
        public string TopLine { get; }

        /// <summary>
        /// Нижняя строчка заголовка
        /// </summary>
        public string DownLine { get; }

        /// <summary>
        /// Ключ - обозначение веса ошибки
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="topLine"></param>
        /// <param name="downLine"></param>
        /// <param name="key"></param>
        public ColumnCaption(string topLine, string downLine, string key)
        {
            TopLine = topLine;
            Key = key;
            DownLine = downLine;
        }
    }
}
