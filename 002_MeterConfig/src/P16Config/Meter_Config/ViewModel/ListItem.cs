/*
 * A name/value pair serialized by Json.NET, where assigning null to Value stores "-" instead.
 */
using Newtonsoft.Json;

namespace Meter_Config.ViewModel
{
    [JsonObject(MemberSerialization.OptOut)]
    public class ListItem
    {
        private string _value;
        public string Name { get; set; }

        public string Value
        {
            get => _value;
            set
            {
                string val = value ?? "-";

                _value = val;
            }
        }
    }
}
