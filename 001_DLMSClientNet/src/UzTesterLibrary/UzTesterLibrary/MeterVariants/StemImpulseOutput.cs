/*
 * Turns a pair of raw bytes (output, mode) into one StemImpulseMode through a fixed static lookup
 * table, and reports back that mode's numeric code. GetAllModels lists every mode with its display
 * label.
 */
using System.Collections.Generic;

namespace DLMSClient.Net.MeterVariants
{
    public class StemImpulseOutput : IImpulseOutputs
    {
        public enum StemImpulseMode:byte
        {
            PowerTelemetry = 1,
            PowerVerification = 2,
            Clk = 3,
            PowerAbsTelemetry = 4,
            PowerAbsVerification = 5
        }
        /// <summary>
        /// The outer key is the output byte and the inner key is the mode byte. Output 1 maps modes
        /// 0, 1 and 2 all to Clk, while outputs 0 and 2 accept only modes 1 and 2.
        /// </summary>
        private static readonly Dictionary<byte, Dictionary<byte, StemImpulseMode>> _outputs = new Dictionary<byte, Dictionary<byte, StemImpulseMode>>()
        {
            {0, new Dictionary<byte, StemImpulseMode>(){{1 , StemImpulseMode.PowerTelemetry},{2 , StemImpulseMode.PowerVerification}}},
            {1, new Dictionary<byte, StemImpulseMode>(){{0 , StemImpulseMode.Clk},{1 , StemImpulseMode.Clk}, {2 , StemImpulseMode.Clk}}},
            {2, new Dictionary<byte, StemImpulseMode>(){{1 , StemImpulseMode.PowerAbsTelemetry},{2 , StemImpulseMode.PowerAbsVerification}}}
        };

        public StemImpulseMode Value { get; set; }

        private StemImpulseMode GetMode(byte output, byte mode)
        {
            // Chained dictionary indexing throws KeyNotFoundException for any pair missing from
            // the table, such as (0, 0) or (3, 1).
            return _outputs[output][mode];
        }

        /// <summary>
        /// Construction fails with that exception for an unknown pair, so an instance always holds
        /// a valid mode.
        /// </summary>
        public StemImpulseOutput(byte output, byte mode)
        {
            Value = this.GetMode(output, mode);
        }

        /// <summary>
        /// Builds a new array on each call, listing all five modes in enum order.
        /// </summary>
        public ImpulseOutputModel[] GetAllModels()
        {
            return new[]
            {
                new ImpulseOutputModel(StemImpulseMode.PowerTelemetry, "A+_A-_R+_R- (телеметрия)"),
                new ImpulseOutputModel(StemImpulseMode.PowerVerification, "A+_A-_R+_R- (поверка)"),
                new ImpulseOutputModel(StemImpulseMode.Clk, "RS485(1,2)_CLK_PM"),
                new ImpulseOutputModel(StemImpulseMode.PowerAbsTelemetry, "RS485(1)_|A|_|R|_PM (телеметрия)"),
                new ImpulseOutputModel(StemImpulseMode.PowerAbsVerification, "RS485(1)_|A|_|R|_PM (поверка)"),
            };
        }

        public byte GetSelected()
        {
            // Returns the enum code rather than the input bytes. For example, new
            // StemImpulseOutput(2, 1) yields PowerAbsTelemetry, so this returns 4.
            return (byte)Value;
        }
        
    }
}
