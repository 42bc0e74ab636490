using System.Collections.Generic;
using System.Linq;

namespace DLMSClient.Net.MeterVariants
{
    /// <summary>
    /// Базовый класс архива (профиля) счётчика
    /// </summary>
    public abstract class BaseArchive
    {
        /// <summary>
        /// Колонки архива
        /// </summary>
        public List<ArchiveUnit> Units { get; set; }

        /// <summary>
        /// Название архива
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Информация о счётчике
        /// </summary>
        public ArchiveMeterInfo MeterInfo { get; set; }

        /// <summary>
        /// Число записей в архиве
        /// </summary>
        public int UnitCount => Units == null || Units.Count == 0 ? 0 : Units.First().Records.Length;

        /// <summary>
        /// Получить ячейки архива
        /// </summary>
        public abstract string[][] GetCells();

        /// <summary>
        /// Цвета колонок по их заголовкам
        /// </summary>
        public Dictionary<string, string> GetColors()
        {
            return Units.ToDictionary(unit => unit.Title, unit => unit.Color);
        }

        /// <summary>
        /// Заголовки записей: дата и время каждой записи
        /// </summary>
        public Dictionary<string, ColumnCaption> GetCaptions()
        {
            var captions = new Dictionary<string, ColumnCaption>();
            for (var i = 0; i < UnitCount; i++)
            {
                var time = Units.First().Records[i].Time;
                captions.Add(i.ToString(), new ColumnCaption(time.ToString("d"), time.ToString("T"), i.ToString()));
            }
            return captions;
        }

        /// <summary>
        /// Копии колонок в процентах от наибольшего значения своей группы
        /// </summary>
        public List<ArchiveUnit> GetNormalized()
        {
            return Units.Select(unit =>
            {
                var max = Units.Where(other => other.Group == unit.Group).SelectMany(other => other.Records)
                    .Select(record => record.Value).OrderByDescending(value => System.Math.Abs(value.DoubleValue)).FirstOrDefault();
                return unit.CreateNormalizedCopy(max == null || max.Integer == 0 ? new FractionalNumber(1, 0) : new FractionalNumber(System.Math.Abs(max.Integer), max.Offset, max.Accuracy), 0);
            }).ToList();
        }
    }
}
