using System.Resources;

namespace Meter_Config.Properties
{
    internal static class Resources
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("Meter_Config.Properties.Resources", typeof(Resources).Assembly);

        internal static byte[] IndicationList => (byte[])ResourceManager.GetObject("IndicationList");

        internal static byte[] Spodes3Indication => (byte[])ResourceManager.GetObject("Spodes3Indication");

        internal static byte[] Spodes3IndicationSinglePhase => (byte[])ResourceManager.GetObject("Spodes3IndicationSinglePhase");

        internal static byte[] EventProfileTemplate => (byte[])ResourceManager.GetObject("EventProfileTemplate");


        internal static byte[] NetworkReport => (byte[])ResourceManager.GetObject("NetworkReport");
    }
}
