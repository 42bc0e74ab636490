using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Класс, описывающий архив, записанный в csv файл
    /// </summary>
    public class CsvArchive
    {
        /// <summary>
        /// Информация о счётчике, записавшем архив
        /// </summary>
        public ArchiveMeterInfo MeterInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Список архивов
        /// </summary>
        public List<CsvArchiveUnit> Units
        {
            get;
            set;
        }

        /// <summary>
        /// Имя архива
        /// </summary>
        public string ArchiveType
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Каждая колонка, записанная в архив
    /// </summary>
    public class CsvArchiveUnit
    {
        /// <summary>
        /// Заголовок колонки, с которым мы выписали в файл
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Записи в колонке, с которыми мы записали в файл
        /// </summary>
        public ArchiveRecord[] Records
        {
            get;
            set;
        }
    }
}
