/*
 * A rule read from JSON pairs a URL regex with a rule type, an ordered list of regex replacements,
 * nested resource rules and a Map2file flag. isToHijack tries the rules against a URL. On a match
 * it builds a CefHijackResult with the parsed type, the rewritten URL and the rule's nested
 * resource rules. makeUrlNotHijackable appends a marker that makes isToHijack skip the URL.
 */
namespace CefDependency
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using System.Text.RegularExpressions;
    public class CefHijackRule
    {
        [JsonProperty("ruleType")]
        public String RuleType { get; set; }

        [JsonProperty("match")]
        public String MatchRegex { get; set; }

        [JsonProperty("replace")]
        public List<ResourceReplaceRule> ReplaceRegexes { get; set; }

        [JsonProperty("resource")]
        public List<CefHijackRule> resourceRegex;

        [JsonProperty("map2file")]
        public bool Map2file { get; set; }

        public CefHijackRule()
        {
            this.resourceRegex = new List<CefHijackRule>();
        }

        public enum CefHijackType
        {
            OnlineIfNotCache,
            NotFoundIfNotCache,
            WillNotHijack,
        }

        private const String HIJACK_NOT_HIJACK_CACHE_REQUEST_URL_PATTERN = "&not-local-cache=";
        public static String makeUrlNotHijackable(String url)
        {
            if (url.IndexOf('?') < 0)
            {
                return url + "?" + CefHijackRule.HIJACK_NOT_HIJACK_CACHE_REQUEST_URL_PATTERN.Substring(1);
            }
            return url + CefHijackRule.HIJACK_NOT_HIJACK_CACHE_REQUEST_URL_PATTERN;
        }

        public static CefHijackResult isToHijack(List<CefHijackRule> rules, String url)
        {
            CefHijackResult rt = CefHijackResult.WillNotHijack;


            // Both marker forms are recognized only at the very end of the URL, matching what
            // makeUrlNotHijackable appends.
            if (url.EndsWith(CefHijackRule.HIJACK_NOT_HIJACK_CACHE_REQUEST_URL_PATTERN)
                || url.EndsWith("?" + CefHijackRule.HIJACK_NOT_HIJACK_CACHE_REQUEST_URL_PATTERN.Substring(1)))
            {
                return CefHijackResult.WillNotHijack;
            }

            // Every rule is evaluated with no early exit, so when several match, the last matching
            // rule determines the result.
            foreach (CefHijackRule rule in rules)
            {
                Regex regex = new Regex(rule.MatchRegex);

                Match match = regex.Match(url);
                if (match.Success)
                {
                    rt = new CefHijackResult();
                    // Enum.Parse is case-sensitive and throws if RuleType is null or does not name
                    // a CefHijackType member.
                    rt.HijackType = (CefHijackRule.CefHijackType)Enum.Parse(typeof(CefHijackRule.CefHijackType), rule.RuleType);
                    rt.OriginUrl = url;
                    String tmp = url;
                    foreach (ResourceReplaceRule rrr in rule.ReplaceRegexes)
                    {
                        tmp = Regex.Replace(tmp, rrr.ResourceMatch, rrr.ResourceReplace);
                    }
                    rt.FormalUrl = tmp;
                    // The rule's own list is assigned, so the result and the rule share it.
                    rt.ResourceRegex = rule.resourceRegex;
                }
            }
            return rt;
        }
    }
}
