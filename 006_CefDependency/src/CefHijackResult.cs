/*
 * Holds the outcome of matching a URL against hijack rules: the chosen hijack type, the original
 * and rewritten URL, and the nested resource rules of the rule that matched. After a match,
 * TryGetResources scans an HTML string with those nested rules. Each match is rewritten through
 * that rule's replace list and has any trailing fragment removed, and distinct results are
 * collected; results from rules flagged Map2file are also added to MapUrls. TrySaveResource builds
 * a cache file path from the URL's MD5, a date and the URL's extension.
 */
namespace CefDependency
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    using log4net;

    using DrareLio;

    public class CefHijackResult
    {
        public CefHijackRule CurrentCefHijackRule { get; set; }

        public CefHijackRule.CefHijackType HijackType { get; set; }

        public string OriginUrl { get; set; }

        public string FormalUrl { get; set; }

        public List<String> MapUrls { get; set; }

        public List<CefHijackRule> ResourceRegex { get; set; }

        public CefHijackResult()
        {
            this.MapUrls = new List<String>();
        }

        /// <summary>
        /// One shared static instance, so every caller that gets WillNotHijack receives the same
        /// object, including the same MapUrls list.
        /// </summary>
        public static CefHijackResult WillNotHijack
            = new CefHijackResult()
            {
                HijackType = CefHijackRule.CefHijackType.WillNotHijack,
            };


        internal Dictionary<String, String> TryGetResponseHeaders(ApiCache cache)
        {
            return null;
        }

        internal List<string> TryGetResources(string html)
        {
            List<String> resources = new List<String>();
            // ResourceRegex is set only by isToHijack on a match, so WillNotHijack and fresh
            // instances yield an empty list here.
            if (this.ResourceRegex != null)
            {
                foreach (CefHijackRule rule in ResourceRegex)
                {
                    Regex regex = new Regex(rule.MatchRegex);

                    MatchCollection mc = regex.Matches(html);
                    if (mc.Count > 0)
                    {
                        foreach (Match m in mc)
                        {
                            String matched = m.Value;
                            foreach (ResourceReplaceRule rrr in rule.ReplaceRegexes)
                            {
                                // Replacements run in list order, each on the previous output. For
                                // example, "a/b.png" through pattern "^a/" to "x/" becomes
                                // "x/b.png" before the next rule sees it.
                                matched = Regex.Replace(matched, rrr.ResourceMatch, rrr.ResourceReplace);
                            }
                            // Removes from the first '#' to the end, so "img/a.png#top" becomes
                            // "img/a.png".
                            matched = Regex.Replace(matched, "#.*?$", String.Empty);
                            // Deduplication spans all rules in this call, so a URL found by two
                            // rules is kept and mapped only for the first rule that produced it.
                            if (!resources.Contains(matched))
                            {
                                resources.Add(matched);
                                if (rule.Map2file)
                                {
                                    this.MapUrls.Add(matched);
                                }
                            }
                        }
                    }
                }
            }
            return resources;
        }

        internal String TrySaveResource(String url, DateTime dt)
        {
            String rt = string.Empty;
            String extname = string.Empty;
            // The extension is whatever follows the last dot in the last path segment, ignoring any
            // host, query or fragment, and stays empty when that segment has no dot.
            Uri uri;
            String path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.AbsolutePath : url.Split('?', '#')[0];
            path = path.Substring(path.LastIndexOf('/') + 1);
            if (path.Contains("."))
            {
                extname = path.Substring(path.LastIndexOf('.') + 1);
            }
            // Produces OfflineResourcesPath, the URL's MD5 and a backslash, then the date as
            // yyyyMMdd, a dot and the extension. Only the date part of dt is used, and an empty
            // extension leaves a trailing dot.
            rt = string.Format(@"{0}{1}\{2}.{3}", ResourceCache.OfflineResourcesPath, Tools.MD5Helper.GetMd5OfString(url), dt.ToString(@"yyyyMMdd"), extname);
            return rt;
        }
    }
}
