/*
 * Keeps a SQLite index of cached API responses and downloaded resource files. The files themselves
 * sit in the offline resources folder, and the database stores only their file names. API rows and
 * resource rows are linked through ApiResourceRelation rows keyed by URL hashes. Reads go through
 * queryApiResult and queryResource, and writes go through updateApiResult, updateResource and
 * addUselessResource. deleteNoUseResource then removes resource rows, with their files, that no
 * relation row points to, and after that API rows with no relation row. Superseded or useless
 * resources are kept as rows whose key ends in _del; no relation row references them, so that
 * cleanup removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Text;
using System.Data;
using Tools;
using System.Data.SQLite;
using System.IO;

namespace DrareLio
{
    public class UniversalCache
    {
        #region 常量

        /// <summary>
        /// Runs every statement of this class against the one database file fixed in the
        /// constructor.
        /// </summary>
        private SQLiteDBHelper mSqliteHelper;
        /// <summary>
        /// Full path of the database file: the CacheResources folder in the parent of the
        /// application base directory, the same folder that ResourceCache.OfflineResourcesPath
        /// names.
        /// </summary>
        private string mDbFilePath = String.Empty;

        /// <summary>
        /// 缓存库的表结构，新机器上首次使用时创建
        /// </summary>
        private const string SCHEMA = @"CREATE TABLE IF NOT EXISTS [ApiCache] ([UrlMd5] TEXT PRIMARY KEY NOT NULL,[Url] TEXT,[Content] TEXT,[ContentMd5] TEXT,[LastVisit] TEXT);
CREATE TABLE IF NOT EXISTS [ResourcesCache] ([ResourceUrlMd5] TEXT PRIMARY KEY NOT NULL,[RedirectUrl] TEXT,[ResourceUrl] TEXT,[Path] TEXT,[Etag] TEXT,[LastModified] TEXT);
CREATE TABLE IF NOT EXISTS [ApiResourceRelation] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT,[ApiUrlMd5] TEXT,[ResourceUrlMd5] TEXT);";
        #endregion

        /// <summary>
        /// Points the helper at the database file, then creates the offline folder and runs the
        /// schema. Both steps can repeat with no effect: CreateDirectory on an existing folder and
        /// CREATE TABLE IF NOT EXISTS do nothing. Failures are only logged, so the instance is
        /// still returned and later calls report errors through their own catch blocks.
        /// </summary>
        public UniversalCache()
        {
                DirectoryInfo app = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                this.mDbFilePath = String.Format("{0}\\CacheResources\\CacheResources.db", app.Parent.FullName);
            mSqliteHelper = new SQLiteDBHelper(this.mDbFilePath, null);
            try
            {
                // The folder must exist before the schema runs, as SQLite does not create missing
                // directories when it opens the database file.
                Directory.CreateDirectory(ResourceCache.OfflineResourcesPath);
                mSqliteHelper.ExecuteNonQuery(SCHEMA);
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
            // it's becomes it''s. Null passes through as null, which String.Format writes as an
            // empty string, so the literal becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 传入片段URL之类，期望获得全勤的URL，匹配规则不大好定
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public string lookForAvailableResourceUrl(string url)
        {
            return null;
        }

        /// <summary>
        /// 查询Api缓存结果
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public ApiCache queryApiResult(string url)
        {
            // Stays null when no row matches or when the query itself throws; errors are only
            // logged.
            ApiCache apiInfo = null;
            try
            {
                // Matches on the full URL text rather than on UrlMd5, and only the first matching
                // row is read.
                string sql = String.Format("Select [UrlMd5],[Url],[Content],[ContentMd5],[LastVisit] From [ApiCache] Where [Url]='{0}'", EscapeSql(url));
                DataTable dt = this.mSqliteHelper.ExecuteDataTable(sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    apiInfo = new ApiCache();
                    apiInfo.UrlMd5 = dr["UrlMd5"].ToString();
                    apiInfo.Url = dr["Url"].ToString();
                    apiInfo.Content = dr["Content"].ToString();
                    apiInfo.ContentMd5 = dr["ContentMd5"].ToString();
                    // LastVisit is stored as text in the yyyy-MM-dd HH:mm:ss form written by
                    // updateApiResult. A value that cannot be parsed throws here; the error is
                    // logged and the partly filled object is still returned, with LastVisit left
                    // at DateTime.MinValue.
                    apiInfo.LastVisit = Convert.ToDateTime(dr["LastVisit"].ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
            return apiInfo;
        }

        /// <summary>
        /// 查询资源缓存
        /// </summary>
        /// <param name="resourceUrl"></param>
        /// <returns></returns>
        public ResourceCache queryResource(string resourceUrl)
        {
            // Looks up one resource by URL and also checks that its file still exists. A row whose
            // file is gone is removed together with its relation rows.
            ResourceCache resourceCache = null;
            try
            {
                string urlConditions = string.Empty;
                // URLs on this host are searched in both forms, with and without port 8082, so a
                // resource cached under either form is found. For example, a URL carrying :8082
                // also matches the same path stored without the port.
                if (resourceUrl.StartsWith("http://www.shop-portal.example:8082"))
                {
                    urlConditions = String.Format("[ResourceUrl]='{0}' or [ResourceUrl]='{1}'",
                        EscapeSql(resourceUrl.Replace("http://www.shop-portal.example:8082", "http://www.shop-portal.example")),
                        EscapeSql(resourceUrl));
                }
                else if (resourceUrl.StartsWith("http://www.shop-portal.example"))
                {
                    urlConditions = String.Format("[ResourceUrl]='{0}' or [ResourceUrl]='{1}'",
                        EscapeSql(resourceUrl),
                        EscapeSql(resourceUrl.Replace("http://www.shop-portal.example", "http://www.shop-portal.example:8082")));
                }
                else
                {
                    urlConditions = String.Format("[ResourceUrl]='{0}'", EscapeSql(resourceUrl));
                }

                // When the URL matches neither prefix, only the URL as given is searched.
                string sql = String.Format("Select [ResourceUrlMd5],[RedirectUrl],[ResourceUrl],[Path],[Etag],[LastModified] From [ResourcesCache] Where {0}", urlConditions);
                DataTable dt = this.mSqliteHelper.ExecuteDataTable(sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Two rows can match the two URL forms; only the first row returned is used.
                    DataRow dr = dt.Rows[0];
                    resourceCache = new ResourceCache();
                    resourceCache.ResourceUrlMd5 = dr["ResourceUrlMd5"].ToString();
                    resourceCache.RedirectUrl = dr["RedirectUrl"].ToString();
                    resourceCache.ResourceUrl = dr["ResourceUrl"].ToString();
                    resourceCache.Path = dr["Path"].ToString();
                    resourceCache.Etag = dr["Etag"].ToString();
                    resourceCache.LastModified = dr["LastModified"].ToString();

                    //现在文件实际都在离线资源目录，而数据库只有文件名了
                    if (!File.Exists(ResourceCache.OfflineResourcesPath + resourceCache.Path))
                    {
                        //如果文件不存在，则数据库没其作用，需删除NG的资源索引信息
                        string sqlRelationTable = String.Format("Delete From [ApiResourceRelation] Where [ResourceUrlMd5]='{0}';", EscapeSql(resourceCache.ResourceUrlMd5));
                        string sqlLookforTable = String.Format("Delete From [ResourcesCache] where [ResourceUrlMd5]='{0}';", EscapeSql(resourceCache.ResourceUrlMd5));

                        // Both deletes run in one call. Relation rows are removed first, so none
                        // is left pointing at the removed resource row.
                        int row = this.mSqliteHelper.ExecuteNonQuery(sqlRelationTable + sqlLookforTable);
                        // The stale object is dropped only when the delete affected rows;
                        // otherwise the record is returned even though its file is missing.
                        if (row > 0)
                        {
                            resourceCache = null;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // resourceCache may already be set if the failure came after it was built, and
                // that object is then returned.
                Logger.Logger.GetLogger(this).Error("resourceUrl = "+resourceUrl, ex);
            }
            return resourceCache;
        }


        /// <summary>
        /// 查询资源缓存
        /// </summary>
        /// <param name="ApiUrlMd5"></param>
        /// <param name="resourceUrls"></param>
        public List<ResourceCache> queryResource(string ApiUrlMd5, IEnumerable<string> resourceUrls)
        {
            // Returns the cached resources among resourceUrls that are linked to the given API,
            // each tagged with that ApiUrlMd5. Returns an empty list when nothing matches or on
            // error.
            List<ResourceCache> results = new List<ResourceCache>();
            try
            {
                string urlConditions = string.Empty;
                // Builds a comma-separated list of quoted URLs for the IN clause, e.g. a and b
                // give 'a','b'.
                foreach (string url in resourceUrls)
                {
                    if (urlConditions == string.Empty)
                    {
                        urlConditions += String.Format("'{0}'", EscapeSql(url));
                    }
                    else
                    {
                        urlConditions += String.Format(",'{0}'", EscapeSql(url));
                    }
                }
                // The join keeps only resources that have a relation row for this API. Unlike the
                // single-URL overload, no port variant is tried and file existence is not checked.
                string sql = String.Format(@"Select r.[ResourceUrlMd5],r.[RedirectUrl],r.[ResourceUrl],r.[Path],r.[Etag],r.[LastModified]
                                                FROM ResourcesCache AS r JOIN ApiResourceRelation AS ar ON r.ResourceUrlMd5 = ar.ResourceUrlMd5 
                                                Where r.[ResourceUrl] In ({0}) and ar.[ApiUrlMd5]='{1}'", urlConditions, EscapeSql(ApiUrlMd5));
                DataTable dt = this.mSqliteHelper.ExecuteDataTable(sql);
                if (dt != null && dt.Rows.Count > 0)
                {

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        ResourceCache resourceCache = new ResourceCache();
                        // ApiUrlMd5 is not selected from the tables, so it is filled from the
                        // argument. updateResource uses it to target relation rows when deleting.
                        resourceCache.ApiUrlMd5 = ApiUrlMd5;
                        resourceCache.ResourceUrlMd5 = dr["ResourceUrlMd5"].ToString();
                        resourceCache.RedirectUrl = dr["RedirectUrl"].ToString();
                        resourceCache.ResourceUrl = dr["ResourceUrl"].ToString();
                        resourceCache.Path = dr["Path"].ToString();
                        resourceCache.Etag = dr["Etag"].ToString();
                        resourceCache.LastModified = dr["LastModified"].ToString();

                        results.Add(resourceCache);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
            return results;
        }

        #region 更新缓存

        /// <summary>
        /// 更新本地存储的API结果集
        /// </summary>
        /// <param name="localApiCache">本地存储的API内容</param>
        /// <param name="onlineApiResult">在线API内容</param>
        /// <returns></returns>
        public bool updateApiResult(ApiCache localApiCache, ApiCache onlineApiResult)
        {
            // Inserts when no local record exists, otherwise updates the row keyed by
            // onlineApiResult.UrlMd5. The local object only chooses the branch; none of its values
            // are written.
            bool bSucceed=false;
            try
            {
                string sql = string.Empty;
                if (localApiCache == null)
                {
                    sql = String.Format("Insert Into [ApiCache] ([UrlMd5],[Url],[Content],[ContentMd5],[LastVisit]) Values (@UrlMd5,@Url,@Content,@ContentMd5,@LastVisit)");
                    SQLiteParameter[] parameters = { 
                                            new SQLiteParameter("@UrlMd5"),
                                            new SQLiteParameter("@Url"),
                                            new SQLiteParameter("@Content"),
                                            new SQLiteParameter("@ContentMd5"),
                                            new SQLiteParameter("@LastVisit")
                                                       };
                    parameters[0].Value = onlineApiResult.UrlMd5;
                    parameters[1].Value = onlineApiResult.Url;
                    parameters[2].Value = onlineApiResult.Content;
                    parameters[3].Value = onlineApiResult.ContentMd5;
                    // Stored as text in this fixed format so queryApiResult can parse it back with
                    // Convert.ToDateTime.
                    parameters[4].Value = onlineApiResult.LastVisit.ToString("yyyy-MM-dd HH:mm:ss");

                    // ExecuteScalar is used only to run the statement. Its result is ignored, and
                    // success means no exception was thrown.
                    this.mSqliteHelper.ExecuteScalar(sql, parameters);
                    bSucceed = true;
                }
                else
                {
                    // Url is not updated, so the row keeps the URL from its first insert.
                    sql = "UPDATE [ApiCache] SET [Content]=@Content,[ContentMd5]=@ContentMd5,[LastVisit]=@LastVisit Where [UrlMd5]=@UrlMd5";
                    SQLiteParameter[] parameters = { 
                                            new SQLiteParameter("@Content"),
                                            new SQLiteParameter("@ContentMd5"),
                                            new SQLiteParameter("@LastVisit"),
                                            new SQLiteParameter("@UrlMd5") 
                                                       };
                    parameters[0].Value = onlineApiResult.Content;
                    parameters[1].Value = onlineApiResult.ContentMd5;
                    parameters[2].Value = onlineApiResult.LastVisit.ToString("yyyy-MM-dd HH:mm:ss");
                    parameters[3].Value = onlineApiResult.UrlMd5;

                    this.mSqliteHelper.ExecuteScalar(sql, parameters);
                    bSucceed = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
            return bSucceed;
        }
        /// <summary>
        /// 对于资源Unit，如何新资源存在旧资源同ID的，则需要更新
        /// </summary>
        /// <param name="localResourceResults"></param>
        /// <param name="onlineResourceResults"></param>
        public bool updateResource(List<ResourceCache> localResourceResults, List<ResourceCache> onlineResourceResults)
        {
            // Compares the cached resources of one API with a fresh set and writes the difference
            // in one batch. New entries are inserted and linked, entries whose file name changed
            // are updated, and cached entries missing from the fresh set are unlinked from the
            // API. Worked case: local {A, B} and online {B with another file, C} give add C,
            // update B, unlink A.
            bool bSucceed = false;
            try
            {
                List<ResourceCache> addResourceCache = new List<ResourceCache>();
                List<ResourceCache> updateResourceCacheUrlMd5 = new List<ResourceCache>();
                List<ResourceCache> deleteResourceCache = new List<ResourceCache>();

                #region #1需要增加及更新的信息集

                //凡是新资源结果集中存在，而当前本地缓存中不存在的，即为需要增加的
                //新资源结果集中存在，本地资源集中也存在，但是下载过来的路径不一样的，则需要更新
                if (onlineResourceResults != null)
                {
                    foreach (ResourceCache newResource in onlineResourceResults)
                    {
                        ResourceCache local = null;
                        if (localResourceResults != null)
                        {
                            // Entries are matched by ResourceUrlMd5; a null local list makes every
                            // online entry an addition.
                            local = localResourceResults.FirstOrDefault(r => newResource.ResourceUrlMd5 == r.ResourceUrlMd5);
                        }
                        if (local == null)
                        {
                            addResourceCache.Add(newResource);
                        }
                        else if (newResource.Path.Replace(ResourceCache.OfflineResourcesPath, "") != local.Path)
                        {
                            // Reached when the stored file name differs from the online path once
                            // the offline folder prefix is stripped from it. An identical file
                            // name leaves the entry out of all three lists.
                            updateResourceCacheUrlMd5.Add(newResource);
                        }
                    }
                }
                #endregion

                #region #2需要删除的信息集（无用的资源及API-资源关系链）

                if (localResourceResults != null)
                {
                    foreach (ResourceCache local in localResourceResults)
                    {
                        bool noLongerUsed = true;
                        if (onlineResourceResults != null && onlineResourceResults.Count > 0)
                        {
                            // Each local entry takes the API hash from the first online entry, so
                            // the delete below targets that API's relation rows; this holds only
                            // when all online entries belong to one API. With an empty or null
                            // online list, every local entry is unlinked using its own ApiUrlMd5.
                            local.ApiUrlMd5 = onlineResourceResults[0].ApiUrlMd5;
                            noLongerUsed = !onlineResourceResults.Any(r => local.ResourceUrlMd5 == r.ResourceUrlMd5);
                        }
                        if (noLongerUsed)
                        {
                            deleteResourceCache.Add(local);
                        }
                    }
                }
                #endregion

                StringBuilder sqlScripts = new StringBuilder();

                //针对新URL，新建
                foreach (ResourceCache addTemp in addResourceCache)
                {
                    // Resource rows are shared between APIs, so a row is inserted only when no
                    // cached row exists for the URL in either port form; the relation row is added
                    // either way. queryResource runs at once and may delete a row whose file is
                    // missing, in which case a fresh row is inserted here.
                    if (this.queryResource(addTemp.ResourceUrl) == null)
                    {
                        //如果本地无匹配URL的，则需要添加
                        string sqlUpdate = String.Format(@"Insert Into [ResourcesCache] ([ResourceUrlMd5],[RedirectUrl],[ResourceUrl],[Etag],[LastModified],[Path]) 
                                                        Values ('{0}','{1}','{2}','{3}','{4}','{5}');", EscapeSql(addTemp.ResourceUrlMd5), EscapeSql(addTemp.RedirectUrl), EscapeSql(addTemp.ResourceUrl), EscapeSql(addTemp.Etag), EscapeSql(addTemp.LastModified), EscapeSql(addTemp.Path.Replace(ResourceCache.OfflineResourcesPath, "")));
                        sqlScripts.Append(sqlUpdate);
                    }
                    string relationScrips = String.Format(@"Insert Into [ApiResourceRelation] ([ApiUrlMd5],[ResourceUrlMd5]) 
                                                        Values ('{0}','{1}');", EscapeSql(addTemp.ApiUrlMd5), EscapeSql(addTemp.ResourceUrlMd5));
                    sqlScripts.Append(relationScrips);
                }

                //将旧的URLMd5资源转化为_del联机Url的方式来保存
                foreach (var updateTemp in updateResourceCacheUrlMd5)
                {
                    //复制数据集
                    string copy = string.Format(@"INSERT INTO [ResourcesCache]([ResourceUrlMd5],[RedirectUrl],[ResourceUrl],[Path],[Etag],[LastModified]) 
                                                SELECT [ResourceUrlMd5]||'_del' as [ResourceUrlMd5],[RedirectUrl],[ResourceUrl]||'_del' as [ResourceUrl],[Path],[Etag],[LastModified] 
                                                FROM [ResourcesCache]  
                                                WHERE [ResourceUrlMd5]='{0}';", EscapeSql(updateTemp.ResourceUrlMd5));

                    // Before the row is overwritten, a copy with _del appended to its key and URL
                    // keeps the old file name. No relation row points at that key, so
                    // deleteNoUseResource later removes the copy and its old file.
                    sqlScripts.Append(copy);
                    // Rewrites the row in place under the same key with the new values, storing
                    // Path without the offline folder prefix.
                    string sqlUpdate = String.Format(@"UPDATE [ResourcesCache] SET [ResourceUrlMd5]='{0}',[RedirectUrl]='{1}',[ResourceUrl]='{2}',[Etag]='{3}',[LastModified]='{4}',[Path]='{5}' 
                                                                Where [ResourceUrlMd5]='{6}';", EscapeSql(updateTemp.ResourceUrlMd5), EscapeSql(updateTemp.RedirectUrl), EscapeSql(updateTemp.ResourceUrl), EscapeSql(updateTemp.Etag), EscapeSql(updateTemp.LastModified), EscapeSql(updateTemp.Path.Replace(ResourceCache.OfflineResourcesPath, "")), EscapeSql(updateTemp.ResourceUrlMd5));
                    sqlScripts.Append(sqlUpdate);
                }
                foreach (ResourceCache deleteTemp in deleteResourceCache)
                {
                    // Only the link between this API and the resource is removed. The resource row
                    // stays until deleteNoUseResource finds it unreferenced.
                    string sqlDelete = String.Format(@"Delete From [ApiResourceRelation] Where [ApiUrlMd5]='{0}' And [ResourceUrlMd5]='{1}';", EscapeSql(deleteTemp.ApiUrlMd5), EscapeSql(deleteTemp.ResourceUrlMd5));

                    sqlScripts.Append(sqlDelete);
                }
                // All statements go to the database in a single call, so their appended order
                // matters: each _del copy precedes the update of its row. Any non-negative count
                // counts as success.
                if (this.mSqliteHelper.ExecuteNonQuery(sqlScripts.ToString()) >= 0)
                {
                    bSucceed = true;
                }
            }
            catch (Exception ex)
            {
                //出现问题的话，需删除文件系统中缓存的文件
                foreach (ResourceCache rc in onlineResourceResults)
                {
                    // On failure, the files already downloaded for the online set are deleted, so
                    // no file is left in the offline folder without an index row.
                    if (rc != null)
                    {
                        string fileName = ResourceCache.OfflineResourcesPath + rc.Path;
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                    }
                }

                Logger.Logger.GetLogger(this).Error(ex);
            }
            return bSucceed;
        }

        /// <summary>
        /// 增加无用资源（足够简单，没有关系链，主键N同名，保证全局唯一了最好）
        /// </summary>
        /// <param name="onlineResourceResults"></param>
        public bool addUselessResource(List<ResourceCache> onlineResourceResults)
        {
            // Records resources that belong to no API. Each is inserted under its key with _del
            // appended and gets no relation row, so deleteNoUseResource deletes the row and its
            // file in a later pass.
            bool bSus = false;
            StringBuilder sqlScripts = new StringBuilder();
            try
            {
                foreach (ResourceCache temp in onlineResourceResults)
                {
                    string sqlUpdate = String.Format(@"Insert Into [ResourcesCache] ([ResourceUrlMd5],[RedirectUrl],[ResourceUrl],[Etag],[LastModified],[Path]) 
                                                        Values ('{0}','{1}','{2}','{3}','{4}','{5}');", EscapeSql(temp.ResourceUrlMd5 + "_del"), EscapeSql(temp.RedirectUrl), EscapeSql(temp.ResourceUrl), EscapeSql(temp.Etag), EscapeSql(temp.LastModified), EscapeSql(temp.Path.Replace(ResourceCache.OfflineResourcesPath, "")));
                    sqlScripts.Append(sqlUpdate);
                }
                // Success means the batch returned a non-negative count. Errors are not logged,
                // and the method returns false.
                if (this.mSqliteHelper.ExecuteNonQuery(sqlScripts.ToString()) >= 0)
                {
                    bSus = true;
                }
            }
            catch (Exception)
            {
                foreach (ResourceCache temp in onlineResourceResults)
                {
                    // On failure, each listed file that exists is removed, with Path used as given
                    // rather than joined to the offline folder.
                    if (File.Exists(temp.Path))
                    {
                        //等待1秒让句柄稍稍释放
                        System.Threading.Thread.Sleep(1000);
                        File.Delete(temp.Path);
                    }
                }
            }
            return bSus;
        }

        #endregion



        /// <summary>
        /// 删除无用的资源集
        /// </summary>
        public bool deleteNoUseResource()
        {
            // Runs two passes in order. First, resource rows with no relation row are deleted
            // along with their files; then API rows with no relation row are deleted. Run after
            // updateResource, it clears unlinked resources and _del copies.
            bool bSucced=false;
            try
            {
                #region 处理资源表（删除关系链表中不存在的信息）
                // The left join with an is-null test selects resource rows that no relation row
                // references.
                string sql1 = @"Select r.* 
                                                From  [ResourcesCache] as r left outer join [ApiResourceRelation] as ar on r.[ResourceUrlMd5]=ar.[ResourceUrlMd5] 
                                                Where ar.[ResourceUrlMd5] is null";
                DataTable noUseResources = this.mSqliteHelper.ExecuteDataTable(sql1);
                string resourceUrlMd5s = string.Empty;
                foreach (DataRow dr in noUseResources.Rows)
                {
                    if (resourceUrlMd5s == string.Empty)
                    {
                        resourceUrlMd5s += String.Format("'{0}'", EscapeSql(dr["ResourceUrlMd5"].ToString()));
                    }
                    else
                    {
                        resourceUrlMd5s += String.Format(",'{0}'", EscapeSql(dr["ResourceUrlMd5"].ToString()));
                    }
                    // Stored Path is a bare file name, so it is joined to the offline folder.
                    string path = ResourceCache.OfflineResourcesPath + dr["Path"].ToString();
                    if (File.Exists(path))
                    {
                        // A file that cannot be deleted is logged at Info level, and its row is
                        // still removed below.
                        try
                        {
                            File.Delete(path);
                        }
                        catch (Exception ex){
                            Logger.Logger.GetLogger(this).Info(ex);
                        }
                        
                    }
                }
                // When nothing qualifies, the IN list is empty, which SQLite accepts and which
                // deletes nothing.
                string sql2 = String.Format("Delete From [ResourcesCache] Where [ResourceUrlMd5] in ({0})", resourceUrlMd5s);
                this.mSqliteHelper.ExecuteNonQuery(sql2);
                #endregion

                #region 再处理Api表（删除关系链表中不存在的信息）
                // API rows count as unused when no relation row references their UrlMd5. This also
                // covers an API cached with no resources at all.
                string sql3 = @"Select a.* 
                                            FROM ApiCache AS a LEFT OUTER JOIN ApiResourceRelation AS ar ON a.[UrlMd5]= ar.ApiUrlMd5 
                                            Where ar.[ApiUrlMd5] is null";
                DataTable noUseApis = this.mSqliteHelper.ExecuteDataTable(sql3);
                string apiUrlMd5s = string.Empty;
                foreach (DataRow dr in noUseApis.Rows)
                {
                    if (apiUrlMd5s == string.Empty)
                    {
                        apiUrlMd5s += String.Format("'{0}'", EscapeSql(dr["UrlMd5"].ToString()));
                    }
                    else
                    {
                        apiUrlMd5s += String.Format(",'{0}'", EscapeSql(dr["UrlMd5"].ToString()));
                    }
                }
                string sql4 = String.Format("Delete From [ApiCache] Where [UrlMd5] in ({0})", apiUrlMd5s);
                this.mSqliteHelper.ExecuteNonQuery(sql4);
                #endregion

                // Success means neither pass threw; the number of deleted rows is not checked.
                bSucced = true;
            }
            catch (Exception ex)
            {
                Logger.Logger.GetLogger(this).Error(ex);
            }
            return bSucced;
        }
    }
}
