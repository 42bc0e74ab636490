using System.Collections.Generic;
using System.Linq;
using Gurux.DLMS;

namespace DLMSClient.Net
{
    /// <summary>
    /// Строка профиля, считанная вместе с масштабами
    /// </summary>
    public class DlmsProfile
    {
        private readonly List<ProfileItem> _items;

        public DlmsProfile(List<ProfileItem> items)
        {
            _items = items;
        }

        public bool IsObisExsits(string obis)
        {
            return _items.Any(item => item.ObisCode == obis);
        }

        public double? GetDoubleValue(string obis, int additionalMult)
        {
            return _items.FirstOrDefault(item => item.ObisCode == obis)?.GetDoubleValue(additionalMult);
        }

        public double?[] GetValues(string[] obis, int additionalMult)
        {
            return obis?.Select(code => GetDoubleValue(code, additionalMult)).ToArray();
        }

        public FractionalNumber GetFractionalValueForProfile(string obis, int additionalMult, int accuracy)
        {
            return _items.FirstOrDefault(item => item.ObisCode == obis)?.GetFractionalValueForProfile(additionalMult, accuracy);
        }

        public GXDateTime GetTimestamp(string obis)
        {
            return _items.FirstOrDefault(item => item.ObisCode == obis)?.Value as GXDateTime;
        }
    }
}
