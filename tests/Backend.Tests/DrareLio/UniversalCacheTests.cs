using System;
using System.Collections.Generic;
using System.IO;
using DrareLio;
using Tools;
using Xunit;

namespace Backend.Tests.DrareLio
{
    public class UniversalCacheTests
    {
        private static ResourceCache NewResource(string apiUrlMd5, out string url, string host = "http://www.shop-portal.example")
        {
            url = host + "/img/" + Guid.NewGuid().ToString("N") + ".png";
            string name = MD5Helper.GetMd5OfString(url) + ".png";
            File.WriteAllText(ResourceCache.OfflineResourcesPath + name, "png");
            return new ResourceCache { ApiUrlMd5 = apiUrlMd5, ResourceUrlMd5 = MD5Helper.GetMd5OfString(url), ResourceUrl = url, Path = name };
        }

        [Fact]
        public void StoresAndReadsBackAnApiResultAndItsResource()
        {
            UniversalCache cache = new UniversalCache();
            string apiUrl = "http://www.shop-portal.example/api/" + Guid.NewGuid().ToString("N");
            ApiCache api = new ApiCache { UrlMd5 = MD5Helper.GetMd5OfString(apiUrl), Url = apiUrl, Content = "{\"a\":1}", ContentMd5 = "c", LastVisit = new DateTime(2024, 1, 2, 3, 4, 5) };
            string url;
            ResourceCache resource = NewResource(api.UrlMd5, out url);

            Assert.True(cache.updateApiResult(null, api));
            Assert.True(cache.updateResource(null, new List<ResourceCache> { resource }));

            ApiCache readApi = cache.queryApiResult(apiUrl);
            Assert.Equal("{\"a\":1}", readApi.Content);
            Assert.Equal(api.LastVisit, readApi.LastVisit);
            Assert.Equal(resource.Path, cache.queryResource(url).Path);
            Assert.Equal(resource.ResourceUrlMd5, Assert.Single(cache.queryResource(api.UrlMd5, new[] { url })).ResourceUrlMd5);
        }

        [Fact]
        public void AResourceOnAnotherHostIsSharedByASecondApiAndKeepsItsFileWhenFetchedAgain()
        {
            UniversalCache cache = new UniversalCache();
            string url;
            ResourceCache resource = NewResource("api1", out url, "http://cdn.example");
            Assert.True(cache.updateResource(null, new List<ResourceCache> { resource }));
            Assert.Equal(resource.Path, cache.queryResource(url).Path);
            resource.ApiUrlMd5 = "api2";
            Assert.True(cache.updateResource(null, new List<ResourceCache> { resource }));

            // Fetched again for api2: the download's path holds the offline folder, the stored one does not.
            ResourceCache online = new ResourceCache { ApiUrlMd5 = "api2", ResourceUrlMd5 = resource.ResourceUrlMd5, ResourceUrl = url, Path = ResourceCache.OfflineResourcesPath + resource.Path };
            cache.updateResource(cache.queryResource("api2", new[] { url }), new List<ResourceCache> { online });
            cache.deleteNoUseResource();
            Assert.True(File.Exists(ResourceCache.OfflineResourcesPath + resource.Path));
            Assert.Equal(resource.Path, cache.queryResource(url).Path);
        }

        [Fact]
        public void AResourceWhoseFileIsGoneIsDroppedFromTheCache()
        {
            UniversalCache cache = new UniversalCache();
            string url;
            ResourceCache resource = NewResource("api", out url);
            Assert.True(cache.updateResource(null, new List<ResourceCache> { resource }));

            File.Delete(ResourceCache.OfflineResourcesPath + resource.Path);

            Assert.Null(cache.queryResource(url));
            Assert.Empty(cache.queryResource("api", new[] { url }));
        }
    }
}
