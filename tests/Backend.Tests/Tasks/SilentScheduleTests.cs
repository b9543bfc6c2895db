using System.Collections.Generic;
using System.IO;
using System.Linq;
using DynaimicInterface.SilentUtils;
using SilentTaskUtils;
using Xunit;

namespace Backend.Tests.Tasks
{
    public class SilentScheduleTests
    {
        private const string Schedule = @"{""phoneType"":""android"",""isOrderly"":""1"",
 ""dlAppInfo"":[
  {""appid"":""a1"",""id"":""12"",""appname"":""Maps"",""cmd"":""pm install"",""match"":""1"",""md5"":""abc"",""path"":""/apps/maps.apk"",""url"":""files/maps.apk"",""appIdmark"":""com.maps""},
  {""appid"":""a2"",""id"":""13"",""appname"":""Off"",""match"":""0"",""md5"":""def"",""path"":""/apps/off.apk"",""url"":""off.apk""},
  {""appid"":""a3"",""id"":""14"",""appname"":""Escape"",""match"":""1"",""md5"":""ghi"",""path"":""/../../evil.apk"",""url"":""evil.apk""}],
 ""exInfo"":[
  {""appTemplateId"":""12"",""package"":{""id"":""12"",""dlOnly"":""0"",""shortcut"":""1"",""instAndroid"":""1"",""instIos"":""0"",""workOrder"":""0""}},
  {""appTemplateId"":""14"",""package"":{""id"":""14"",""instAndroid"":""1""}}]}";

        [Fact]
        public void ParsesMatchedAppsIntoSilentTasksUnderTheSilentFolder()
        {
            string savePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            NewSilentAppJsonConverter.Init("http://127.0.0.1/xf/", savePath);

            string error;
            List<ISilentTask> tasks = NewSilentAppJsonConverter.Parse(Schedule, out error);

            Assert.Null(error);
            SilentTask task = (SilentTask)tasks.Single();
            Assert.Equal("12-Android-silent", task.ID);
            Assert.Equal("http://127.0.0.1/xf/files/maps.apk", task.URL);
            Assert.Equal(Path.Combine(savePath, "Silent", "apps", "abc.silent.apk"), task.FilePath);
            Assert.Equal("com.maps", task.PackageName);
            Assert.Equal(AppType.Android, task.Type);
            Assert.True(task.IsInstall && task.IsCreateIcon && task.IsSort);
            Assert.False(task.IsOnlyDownload || task.IsSubmitOrder);
        }

        [Fact]
        public void AScheduleWithoutPhoneTypeIsRejected()
        {
            NewSilentAppJsonConverter.Init("http://127.0.0.1/xf", Path.GetTempPath());
            string error;
            Assert.Null(NewSilentAppJsonConverter.Parse(@"{""dlAppInfo"":[],""exInfo"":[]}", out error));
            Assert.NotNull(error);
        }
    }
}
