/*
 * One regex replacement read from JSON, as the pattern and replacement passed to Regex.Replace.
 */
namespace CefDependency
{
    using Newtonsoft.Json;
    public class ResourceReplaceRule
    {
        [JsonProperty("pattern")]
        public string ResourceMatch { get; set; }
        [JsonProperty("replacement")]
        public string ResourceReplace { get; set; }
    }
}
