// Stand-in for the SlugBase mod: its character registry, and player features read by id from a character's JSON features.
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Nodes;
using SlugBase.Features;

namespace SlugBase
{
    public class SlugBaseCharacter(SlugcatStats.Name name, JsonObject features)
    {
        public static readonly Dictionary<SlugcatStats.Name, SlugBaseCharacter> Registry = new();

        public SlugcatStats.Name Name = name;
        /// <summary>
        /// The display name here is just the id; SlugBase reads it from the character JSON's name
        /// field.
        /// </summary>
        public string DisplayName = name.value;
        public FeatureList Features = new(features);

        //As SlugBase loads a character: its id and the "features" object of its JSON
        public static void Register(string id, string featuresJson)
        {
            var name = new SlugcatStats.Name(id);
            Registry[name] = new SlugBaseCharacter(name, JsonNode.Parse(featuresJson)!.AsObject());
        }

        public static bool TryGet(SlugcatStats.Name name, [MaybeNullWhen(false)] out SlugBaseCharacter character)
        {
            return Registry.TryGetValue(name, out character);
        }
    }

    public class FeatureList(JsonObject json)
    {
        public bool TryGet<T>(PlayerFeature<T> feature, [MaybeNullWhen(false)] out T value)
        {
            if (json[feature.ID] is JsonNode node)
            {
                value = feature.Parse(node)!;
                return true;
            }
            value = default;
            return false;
        }
    }
}

namespace SlugBase.Features
{
    public class PlayerFeature<T>(string id, Func<JsonNode, T> parse)
    {
        public string ID = id;

        public T Parse(JsonNode json) => parse(json);
    }

    public static class FeatureTypes
    {
        public static PlayerFeature<bool> PlayerBool(string id) => new(id, json => json.GetValue<bool>());
    }
}
