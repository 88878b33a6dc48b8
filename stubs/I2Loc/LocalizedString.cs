// Stand-in for I2 Localization's LocalizedString: a serialized term that reads as its translation.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace I2.Loc
{
    [Serializable]
    [JsonConverter(typeof(LocalizedStringJsonConverter))]
    public struct LocalizedString : IEquatable<LocalizedString>
    {
        /// <summary>
        /// Only the term is kept; I2's LocalizedString also stores right-to-left fixing options
        /// that it applies on reading, so text here is never changed by them.
        /// </summary>
        public string mTerm;

        public LocalizedString(string term)
        {
            mTerm = term;
        }

        public static implicit operator string(LocalizedString s) => s.ToString();

        public static implicit operator LocalizedString(string term) => new LocalizedString(term);

        public override string ToString() => LocalizationManager.GetTranslation(mTerm);

        public bool Equals(LocalizedString other) => mTerm == other.mTerm;

        public override bool Equals(object obj) => obj is LocalizedString other && Equals(other);

        public override int GetHashCode() => mTerm?.GetHashCode() ?? 0;
    }

    /// <summary>Design data may give the term as a plain string or as Unity's {"mTerm": ...}.</summary>
    public sealed class LocalizedStringJsonConverter : JsonConverter<LocalizedString>
    {
        public override LocalizedString ReadJson(JsonReader reader, Type objectType, LocalizedString existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            return new LocalizedString(token.Type == JTokenType.Object ? (string) token["mTerm"] : (string) token);
        }

        public override void WriteJson(JsonWriter writer, LocalizedString value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("mTerm");
            writer.WriteValue(value.mTerm);
            writer.WriteEndObject();
        }
    }
}
