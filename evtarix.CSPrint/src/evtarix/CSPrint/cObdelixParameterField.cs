/*
 * Describes one report parameter by name, prompt text and two flags, all fixed at construction.
 * ToString gives a tab-separated line in which the DefaultValues label shows HasDefaultValue.
 * ToJson writes indented JSON with camel-case property names and enums as strings. It drops null
 * and default values, so false flags and null strings are left out; a parameter with both flags
 * false serializes to only name and promptText.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;

namespace evtarix.CSPrint
{
    /// <summary>
    /// IsReference set to false keeps $id and $ref markers out of the output.
    /// </summary>
    [JsonObject(IsReference = false)]
    public class CObdelixParameterField : IObdelixParameterField
    {
        public CObdelixParameterField(string name, string promptText, bool enableNullValue, bool hasDefaultValue)
        {
            Name = name;
            PromptText = promptText;
            EnableNullValue = enableNullValue;
            HasDefaultValue = hasDefaultValue;
        }

        [JsonProperty]
        public string Name { get; }

        [JsonProperty]
        public string PromptText { get; }

        [JsonProperty]
        public bool EnableNullValue { get; }

        [JsonProperty]
        public bool HasDefaultValue { get; }


        public override string ToString()
        {
            return string.Format("{0} \t {1} \t EnableNullValue : {2} \t DefaultValues: {3} ", Name, PromptText,  EnableNullValue, HasDefaultValue);
        }

        public string ToJson()
        {

            return JsonConvert.SerializeObject(
                this,
                Newtonsoft.Json.Formatting.Indented,
                new JsonSerializerSettings
                {
                    Converters = new List<JsonConverter>() { new StringEnumConverter { } },
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                    DefaultValueHandling = DefaultValueHandling.Ignore,
                    ContractResolver = new CamelCasePropertyNamesContractResolver()
                }
                );
        }
    }
}
