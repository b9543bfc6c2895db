/*
 * Intercepts browser resource requests and serves them from a local offline cache, refreshing that
 * cache in the background. Static files ending in .css, .png, .js or .ico are redirected to a
 * local file copy when the store has one. Other URLs are matched against JSON-configured rules,
 * and matching ones are answered from a cached page, with a 404, or with a redirect to the live
 * address. A thread-pool task then refetches the page and, if its MD5 changed, queues each linked
 * resource on the download manager, whose events call back per task. Once every download settles,
 * the page and resource records are stored together, or the resources are handed to the store as
 * useless. config must run before requests arrive, since it starts the downloader, hooks its
 * events and loads the rules.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using CefSharp;
using DrareLio;
using Logger;
using Newtonsoft.Json;
using Tools;
using Tools.AsyncTransaction;
using TaskManagerUtils;

namespace CefDependency
{
    public class CefHijack
    {
        /// <summary>
        /// Persistent store of page records (ApiCache) and resource records (ResourceCache),
        /// queried by URL or URL MD5 and updated after a successful refresh.
        /// </summary>
        private UniversalCache sealCache;

        /// <summary>
        /// Download manager whose success and failure events are routed by the Dlm_ handlers to the
        /// callback attached to each task.
        /// </summary>
        private DownloadFilesManager dlmDownloadManager;

        /// <summary>
        /// Stays null until config runs; every rule lookup passes this list to
        /// CefHijackRule.isToHijack.
        /// </summary>
        private List<CefHijackRule> rules;

        /// <summary>
        /// Resource records that some in-flight refresh is downloading or has just downloaded,
        /// shared across thread-pool work items so another page linking the same URL reuses the
        /// record instead of querying the store; guarded by the lock object below and cleared per
        /// record when its page refresh succeeds.
        /// </summary>
        private List<ResourceCache> onGoingResourceReadyCaches;

        private Object onGoingResourceReadyCachesLock;

        /// <summary>
        /// Reflection handle for RespondWithString, looked up from the runtime type of the first
        /// request-response object it is needed for and reused for all later calls.
        /// </summary>
        private MethodInfo mRespondWith;

        public CefHijack()
        {
            sealCache = new UniversalCache();
            dlmDownloadManager = new DownloadFilesManager();
            onGoingResourceReadyCaches = new List<ResourceCache>();
            onGoingResourceReadyCachesLock = new object();
        }

        public void config(string config)
        {
            // The downloader is started and its events hooked before any rule can queue a task, so
            // no completion is missed.
            dlmDownloadManager.Start();
            dlmDownloadManager.DownloadSucceeded += Dlm_DownloadSucceeded;
            dlmDownloadManager.DownloadFailed += Dlm_DownloadFailed;
            rules = JsonConvert.DeserializeObject<List<CefHijackRule>>(config);
            sealCache.deleteNoUseResource();
        }

        /// <summary>
        /// Returns false on every path; the browser is answered through Redirect or the respond
        /// helpers on requestResponse, not through the return value.
        /// </summary>
        public bool OnBeforeResourceLoad3(IRequestResponse requestResponse)
        {
            string url = requestResponse.Request.Url;

            // Only writes such URLs to the console; handling continues unchanged.
            if (url.Contains("&#13;"))
            {
                Console.WriteLine(url);
            }

            //不拦截请求的部分
            if (url.StartsWith("file://"))
            {
                return false;
            }

            ResourceCache resourceCache;

            //拦截静态资源的部分
            if (url.EndsWith(".css") || url.EndsWith(".png") || url.EndsWith(".js") ||  url.EndsWith(".ico"))
            {
                // The suffix test covers the whole URL, so an address such as "a.js?v=1" does not
                // match here and falls through to rule matching.
                resourceCache = sealCache.queryResource(url);
                if (null != resourceCache)
                {
                    string localPath = ResourceCache.OfflineResourcesPath + resourceCache.Path;
                    localPath = "file://" + localPath.Replace('\\', '/');
                    requestResponse.Redirect(localPath);
                    // A static file missing from the store is not returned here; it falls through
                    // to the rule check below.
                    return false;
                }
            }

            //拦截外链替换部分
            CefHijackResult result = CefHijackRule.isToHijack(rules, url);
            // Any other HijackType leaves the request to load normally.
            switch (result.HijackType)
            {
                case CefHijackRule.CefHijackType.OnlineIfNotCache:
                    respondWithLocalCache(result, requestResponse);
                    break;
                case CefHijackRule.CefHijackType.NotFoundIfNotCache:
                    respondWithNothing(result, requestResponse);
                    break;
            }
            return false;
        }

        /// <summary>
        /// On a local miss this answers at once with an empty 404 and reports the request as
        /// answered, so no online-failure handler is needed; the background refresh still runs and
        /// can store a page for the next visit, but its content is not sent to this request.
        /// </summary>
        private void respondWithNothing(CefHijackResult url, IRequestResponse requestResponse)
        {
             respondWithLocalCache(url, requestResponse, (rsp) =>
             {
                 respondWithString(requestResponse, "", "Not Found", 404, new Dictionary<string, string> { {"X-Frame-Options","SAMEORIGIN" } });
                  return true;
            }, null);
        }

        /// <summary>
        /// On a local miss nothing is sent immediately, so the browser waits on the background
        /// fetch; if that fetch fails, the request is redirected to a form of its URL the rules
        /// will not intercept, letting the live page load.
        /// </summary>
        private void respondWithLocalCache(CefHijackResult url, IRequestResponse requestResponse)
        {
            respondWithLocalCache(url, requestResponse, (rsp) => false, (rsp) =>
            {
                requestResponse.Redirect(CefHijackRule.makeUrlNotHijackable(requestResponse.Request.Url));
                return true;
            });
        }

        /// <summary>
        /// Serves the cached page first when one exists, then always starts a background refresh;
        /// the two callbacks decide what happens on a local miss and on a failed online fetch.
        /// </summary>
        private void respondWithLocalCache(CefHijackResult url, IRequestResponse requestResponse, Func<IRequestResponse, bool> respondWhenNotLocalCache, Func<IRequestResponse, bool> respondWhenNotOnlineResult)
        {
            // The store is keyed by FormalUrl, while the live fetch below uses OriginUrl.
            ApiCache localApiResult = sealCache.queryApiResult(url.FormalUrl);
            // Captured by the background closures; it decides whether the freshly fetched page is
            // still sent to this same request.
            bool haveResponded = false;

            if (null != localApiResult)
            {
                //如果本地有的话先返回
                respondWithString(requestResponse, localApiResult.Content, "text/html",200, new Dictionary<string, string> { { "X-Frame-Options", "SAMEORIGIN" } });
                haveResponded = true;
            }
            else
            {
                if (null != respondWhenNotLocalCache)
                    haveResponded = respondWhenNotLocalCache(requestResponse);
            }

            // Runs on the thread pool so the load hook returns without waiting on the network; for
            // a cache miss, the eventual answer is sent from this thread or from the completion of
            // the resource downloads.
            ThreadPool.QueueUserWorkItem((o) =>
            {
                // Null on any failure, including the 30-second timeout in getOnlineApiResult.
                ApiCache onlineApiResult = getOnlineApiResult(url.OriginUrl, url.FormalUrl);
                if (null == onlineApiResult)//请求失败，已经有响应的话直接结束
                {
                    if (!haveResponded && null != respondWhenNotOnlineResult)
                        haveResponded = respondWhenNotOnlineResult(requestResponse);
                    return;
                }
                else
                {
                    // Matching content MD5s mean the page is unchanged, so the store is not
                    // touched and nothing more is sent; this cannot trigger when there was no
                    // local copy.
                    if (null != onlineApiResult && null != localApiResult &&
                        onlineApiResult.ContentMd5 == localApiResult.ContentMd5)//判断两个md5是否相等决定是否返回
                    {
                        return;
                    }

                    //开始异步请求返回的url中的资源
                    List<string> onlineResourceUrls = url.TryGetResources(onlineApiResult.Content);
                    // With no linked resources there is nothing to wait for, so the page is stored
                    // at once. The browser is answered here only if it has not been answered yet.
                    if (onlineResourceUrls.Count == 0)//直接返回
                    {
                        sealCache.updateApiResult(localApiResult, onlineApiResult);
                        if (!haveResponded)
                            respondWithString(requestResponse, onlineApiResult.Content, "text/html", 200, new Dictionary<string, string> { { "X-Frame-Options", "SAMEORIGIN" } });
                        return;
                    }

                    // Filled from download callbacks on other threads; its lock also guards the
                    // rewriting of onlineApiResult.Content.
                    List<ResourceCache> onlineResourceResults = new List<ResourceCache>();
                    object onlineResourceResultsLock = new object();
                    // One atom per resource URL; they are chained with And further down so a
                    // single wait covers every download.
                    List<AsyncTransactionAtom> atoms = new List<AsyncTransactionAtom>();

                    foreach (string onlineResourceUrl in onlineResourceUrls)
                    {
                        AsyncTransactionAtom atom = new AsyncTransactionAtom();
                        atoms.Add(atom);

                        ResourceCache resourceCache = null;

                        // Reuses the record of a download another refresh has under way or just
                        // finished, matching the URL case-insensitively; otherwise the persistent
                        // store is asked.
                        lock (onGoingResourceReadyCachesLock)
                        {
                            foreach (var cache in onGoingResourceReadyCaches)
                            {
                                if (null != cache.ResourceUrl && cache.ResourceUrl.Equals(onlineResourceUrl, StringComparison.OrdinalIgnoreCase))
                                {
                                    resourceCache = cache;
                                    break;
                                }
                            }
                        }

                        if (null == resourceCache)
                        {
                            resourceCache = sealCache.queryResource( onlineResourceUrl);
                        }

                        Action<NewTask> callbackTask = null;

                        // Called once per task through the Dlm_ handlers. On success it copies the
                        // download's metadata into the record unless IsNoNeedDownload is set, in
                        // which case the existing record is kept as is. On failure the record is
                        // still collected so it can be handed to addUselessResource, and the task
                        // is removed with true instead of false.
                        callbackTask = (task) =>
                        {
                            if (task.DownloadStatus == NewTask.DownloadTaskStatus.DownloadSucceeded)
                            {
                                if (!task.IsNoNeedDownload)
                                {
                                    // The task ID is the ID given when queuing, which for a new
                                    // record is the MD5 of the resource URL.
                                    resourceCache.ResourceUrlMd5 = task.ID;
                                    resourceCache.ResourceUrl = task.DynamicUrl;
                                    resourceCache.RedirectUrl = task.StaticUrl;
                                    resourceCache.Etag = task.ETag;
                                    resourceCache.LastModified = task.LastModified;
                                    resourceCache.Path = task.FilePath;
                                }
                                resourceCache.ApiUrlMd5 = onlineApiResult.UrlMd5;
                                lock (onlineResourceResultsLock)
                                {
                                    onlineResourceResults.Add(resourceCache);
                                }
                                dlmDownloadManager.RemoveTask(task.ID, false);
                                atom.Succeed();
                                Console.WriteLine(atoms.Count);
                            }
                            else
                            {
                                resourceCache.ApiUrlMd5 = onlineApiResult.UrlMd5;
                                lock (onlineResourceResultsLock)
                                {
                                    onlineResourceResults.Add(resourceCache);
                                }
                                dlmDownloadManager.RemoveTask(task.ID, true);
                                Logger.Logger.GetLogger(this).Error("cache " + task.DynamicUrl + " failed\n" + onlineApiResult.Content);
                                atom.Fail();
                                Console.WriteLine(atoms.Count);
                            }

                            lock (onGoingResourceReadyCachesLock)
                            {
                                // Publishes the record to concurrent refreshes, at most once per
                                // ResourceUrlMd5.
                                ResourceCache find = onGoingResourceReadyCaches.Find(cache => resourceCache.ResourceUrlMd5.Equals(cache.ResourceUrlMd5, StringComparison.OrdinalIgnoreCase));
                                if (null == find)
                                {
                                    onGoingResourceReadyCaches.Add(resourceCache);
                                }
                            }

                            if (url.MapUrls.Contains(task.DynamicUrl))
                            {
                                Logger.Logger.GetLogger(this).Info("map url:" + resourceCache.Path);
                                Logger.Logger.GetLogger(this).Info("file:" + task.FilePath);
                                lock (onlineResourceResultsLock)
                                {
                                    onlineApiResult.Content = onlineApiResult.Content.Replace(task.DynamicUrl, "file://" + ResourceCache.OfflineResourcesPath.Replace("\\\\", "/") + resourceCache.Path);
                                }
                            }
                        };

                        var now = new DateTime(DateTime.Now.Ticks);
                        // The local save path is built by the rule result from the resource URL
                        // and a copy of the current time.
                        string path = url.TrySaveResource(onlineResourceUrl, now);

                        // A known record is queued with its stored URL MD5, previous resource URL,
                        // ETag and Last-Modified; continue skips creating a new record.
                        if (null != resourceCache)
                        {
                            dlmDownloadManager.AddTaskForCacheResources(resourceCache.ResourceUrlMd5, onlineResourceUrl, resourceCache.ResourceUrl, resourceCache.Etag, resourceCache.LastModified, path, callbackTask);
                            continue;
                        }

                        // A new record starts with only its path and URL MD5; the rest is filled
                        // in by the success branch of the callback.
                        resourceCache = new ResourceCache();
                        resourceCache.Path = path;
                        resourceCache.ResourceUrlMd5 = MD5Helper.GetMd5OfString(onlineResourceUrl);

                        dlmDownloadManager.AddTaskForCacheResources(resourceCache.ResourceUrlMd5, onlineResourceUrl, null, null, null, resourceCache.Path, callbackTask);
                    }

                    Logger.Logger.GetLogger(this).Debug(onlineApiResult.Content);

                    if (atoms.Count > 0)
                    {
                        //所有请求完毕
                        AsyncTransaction combinedAtom = null;
                        foreach (var atom in atoms)
                        {
                            if (null == combinedAtom)
                            {
                                combinedAtom = atom;
                            }
                            else
                            {
                                combinedAtom = combinedAtom.And(atom);
                            }
                        }

                        Logger.Logger.GetLogger(this).Debug("wait all tasks completed");
                        // The lambda runs after the combined transaction settles; IsSuccessful is
                        // read there to choose between storing and discarding.
                        AsyncTransaction.AsyncWait(combinedAtom, () =>
                        {
                            Logger.Logger.GetLogger(this).Debug("all tasks completed " + combinedAtom.IsSuccessful);
                            if (combinedAtom.IsSuccessful)
                            {
                                //更新缓存
                                sealCache.updateApiResult(localApiResult, onlineApiResult);
                                List<ResourceCache> oldResourceCaches = sealCache.queryResource(onlineApiResult.UrlMd5, onlineResourceUrls);

                                sealCache.updateResource(oldResourceCaches, onlineResourceResults);

                                //清理内存缓存
                                foreach (var onlineCache in onlineResourceResults)
                                {
                                    // Records leave the in-flight list once stored, so later
                                    // lookups fall back to the store.
                                    lock (onGoingResourceReadyCachesLock)
                                    {
                                        var index = onGoingResourceReadyCaches.FindIndex(cache => onlineCache.ResourceUrlMd5.Equals(cache.ResourceUrlMd5, StringComparison.OrdinalIgnoreCase));
                                        if (index != -1)
                                            onGoingResourceReadyCaches.RemoveAt(index);
                                    }
                                }

                                // If a cached copy was already served, the fresh content is only
                                // saved for the next load.
                                if (!haveResponded)//还没有响应的话
                                {
                                    respondWithString(requestResponse, onlineApiResult.Content, "text/html", 200, new Dictionary<string, string> { { "X-Frame-Options", "SAMEORIGIN" } });
                                    return;
                                }
                            }
                            else
                            {
                                //添加至无用缓存
                                sealCache.addUselessResource(onlineResourceResults);

                                // When nothing was sent yet, the request is redirected to the
                                // non-interceptable live URL.
                                if (!haveResponded)
                                {
                                    requestResponse.Redirect(CefHijackRule.makeUrlNotHijackable(requestResponse.Request.Url));
                                    return;
                                }
                            }
                        });
                    }

                    return;
                }
            });
        }

        #region PRIVATE FUNCTION
        /// <summary>
        /// Both events hand the task to its own callback, which reads DownloadStatus to choose its
        /// branch.
        /// </summary>
        private void Dlm_DownloadFailed(object sender, TaskArgs e)
        {
            e.Task.CallBackTask(e.Task);
        }

        private void Dlm_DownloadSucceeded(object sender, TaskArgs e)
        {
            e.Task.CallBackTask(e.Task);
        }

        private ApiCache getOnlineApiResult(string originUrl, string formalUrl)
        {
            ApiCache apiResult = null;
            try
            {
                string html = string.Empty;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(originUrl);
                request.Timeout = 30000;
                request.Headers.Set("Pragma", "no-cache");
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream streamReceive = response.GetResponseStream())
                using (StreamReader streamReader = new StreamReader(streamReceive, Encoding.UTF8))
                {
                    html = streamReader.ReadToEnd();
                }

                apiResult = new ApiCache();
                apiResult.UrlMd5 = MD5Helper.GetMd5OfString(formalUrl);
                apiResult.Url = formalUrl;
                apiResult.Content = html;
                apiResult.ContentMd5 = MD5Helper.GetMd5OfString(html);
                apiResult.LastVisit = DateTime.Now;
            }
            catch (Exception) { }
            return apiResult;
        }

        /// <summary>
        /// RespondWithString is found on the runtime type with the signature (MemoryStream, string,
        /// string, int, Dictionary). The content type argument is always "text/html", msg travels
        /// as the third argument, and content is encoded as UTF-8.
        /// </summary>
        private void respondWithString(IRequestResponse requestResponse, string content, string msg, int code, Dictionary<string,string> headers)
        {
            if(null == mRespondWith)
            {
                mRespondWith = requestResponse.GetType().GetMethod("RespondWithString",new Type[] { typeof(MemoryStream), typeof(string), typeof(string), typeof(int), typeof(Dictionary<string, string>) });
            }

            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(content));

            mRespondWith.Invoke(requestResponse, new object[] { stream, "text/html", msg, code, headers });
        }

        /// <summary>
        /// Sends the content as text/html through the interface's RespondWith, with no status code
        /// or headers.
        /// </summary>
        private void respondWithStream(IRequestResponse requestResponse, string content)
        {
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(content));
            requestResponse.RespondWith(stream, "text/html");

        }

        #endregion
    }
}
