/*
 * Supplies the labels for the meter's telemetry and interface outputs. TelemetryOutputModel pairs
 * an output mode with an InterfacePictureModel chosen by GetForMode, whose four
 * InterfaceOuputModel entries give each terminal a title and two pin subtitles. TelemetryModeModel
 * wraps a separate mode enum and turns it into display text.
 */
namespace Meter_Config.Managers
{
#pragma warning disable IDE1006 // Стили именования
    public class InterfaceOuputModel
    {
        /// <summary>
        /// useAB picks "A" and "B" pin names, used for the RS-485 outputs; otherwise the pins are
        /// marked "+" and "-".
        /// </summary>
        public InterfaceOuputModel(string title, bool useAB)
        {
            Title = title;
            if (useAB)
            {
                FirstSubtitle = "A";
                SecondSubtitle = "B";
            }
            else
            {
                FirstSubtitle = "+";
                SecondSubtitle = "-";
            }
        }
        public string Title { get; set; }
        public string FirstSubtitle { get; set; }
        public string SecondSubtitle { get; set; }
    }
    public class InterfacePictureModel
    {
        public InterfaceOuputModel TitleA { get; set; }
        public InterfaceOuputModel TitleB { get; set; }
        public InterfaceOuputModel TitleC { get; set; }
        public InterfaceOuputModel TitleD { get; set; }

        /// <summary>
        /// Each known mode gets a fresh set of four outputs: mode One shows two RS-485 ports plus
        /// CLK and PM, mode Two one RS-485 port plus |A|, |R| and PM. Any other value, such as a
        /// byte cast to 3, returns null, so callers must allow a null picture.
        /// </summary>
        public static InterfacePictureModel GetForMode(TelemetryOutputModel.TelemetryOutputMode mode)
        {
            switch (mode)
            {
                case TelemetryOutputModel.TelemetryOutputMode.Zero:
                    return new InterfacePictureModel
                    {
                        TitleA = new InterfaceOuputModel("A+", false),
                        TitleB = new InterfaceOuputModel("A-", false),
                        TitleC = new InterfaceOuputModel("R+", false),
                        TitleD = new InterfaceOuputModel("R-", false),
                    };
                case TelemetryOutputModel.TelemetryOutputMode.One:
                    return new InterfacePictureModel
                    {
                        TitleA = new InterfaceOuputModel("RS-485-1", true),
                        TitleB = new InterfaceOuputModel("RS-485-2", true),
                        TitleC = new InterfaceOuputModel("CLK", false),
                        TitleD = new InterfaceOuputModel("PM", false),
                    };
                case TelemetryOutputModel.TelemetryOutputMode.Two:
                    return new InterfacePictureModel
                    {
                        TitleA = new InterfaceOuputModel("RS-485-1", true),
                        TitleB = new InterfaceOuputModel("|A|", false),
                        TitleC = new InterfaceOuputModel("|R|", false),
                        TitleD = new InterfaceOuputModel("PM", false),
                    };
                default: return null;
            }
        }
    }
#pragma warning restore IDE1006 // Стили именования

    public class TelemetryModeModel
    {
        public TelemetryModeModel(TelemetryMode mode)
        {
            this.Value = mode;
        }
        public TelemetryMode Value { get; set; }

        /// <summary>
        /// Inactive and any undefined value both render as an empty string, so the two cannot be
        /// told apart in a list.
        /// </summary>
        public override string ToString()
        {
            switch (Value)
            {
                case TelemetryMode.Inactive: return "";
                case TelemetryMode.Verification: return "поверка";
                case TelemetryMode.Telemetry: return "телеметрия";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Byte-backed; casting any byte other than 0, 1 or 2 yields an undefined value that
        /// ToString maps to an empty string.
        /// </summary>
        public enum TelemetryMode : byte
        {
            Inactive = 0,
            Telemetry = 1,
            Verification = 2,
        }
    }

    public class TelemetryOutputModel
    {
        /// <summary>
        /// PictureModel is derived once here; assigning Value later does not recompute it, so both
        /// have to be changed together.
        /// </summary>
        public TelemetryOutputModel(TelemetryOutputMode mode)
        {
            this.Value = mode;
            this.PictureModel =InterfacePictureModel.GetForMode(mode);
        }
        public InterfacePictureModel PictureModel { get; set; }
        public TelemetryOutputMode Value { get; set; }

        /// <summary>
        /// Names the same outputs as the matching picture, joined by underscores, with both RS-485
        /// ports folded into one token in mode One; undefined modes give an empty string.
        /// </summary>
        public override string ToString()
        {
            switch (Value)
            {
                case TelemetryOutputMode.Zero: return "A+_A-_R+_R-";
                case TelemetryOutputMode.One: return "RS485(1,2)_CLK_PM";
                case TelemetryOutputMode.Two: return "RS485(1)_|A|_|R|_PM";
                default:
                    return "";
            }
        }
        public enum TelemetryOutputMode : byte
        {
            Zero = 0,
            One = 1,
            Two = 2,
        }
    }


}
