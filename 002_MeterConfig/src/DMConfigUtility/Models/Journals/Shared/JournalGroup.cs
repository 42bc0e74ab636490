/*
 * Holds the display settings for one journal group: its captions, event names, descriptions and
 * colour.
 */
namespace Meter_Config.Models.Journals.Shared
{
    public class JournalGroup
    {
        public string Caption { get; set; }
        public bool IsSingleEvent { get; set; }
        public string FirstEvent { get; set; }
        public string FirstEventDesc { get; set; } = "Вкл.";
        public string SecondEvent { get; set; }
        public string SecondEventDesc { get; set; } = "Выкл.";
        public string TableCaption { get; set; }
        public bool IsFullDescription { get; set; } = false;
        /// <summary>
        /// Single-event groups report "Transparent"; every other group reports whatever
        /// SpecialColor holds.
        /// </summary>
        public string Color => IsSingleEvent ? "Transparent" : SpecialColor;

        public string SpecialColor { get; set; } = "#F7AC4A";
    }
}
