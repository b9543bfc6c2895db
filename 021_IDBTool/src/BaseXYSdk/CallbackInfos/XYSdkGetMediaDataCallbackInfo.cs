/*
 * Describes a media listing callback: the base payload plus a device connection id, an error
 * message, the isover flag and two lists, one of music items and one of video items. The two item
 * classes declare the same nine JSON keys with the same types, so either can parse the same item
 * shape.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkGetMediaDataCallbackInfo : XYSdkBaseCallbackInfo
    {
        /// <summary>
        /// The key is spelled deviceconnectId here; Json.NET falls back to a case-insensitive name
        /// match when deserializing, so deviceconnectid also binds.
        /// </summary>
        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; set; }

        [JsonProperty("sdkerrormsg")]
        public string SdkErrorMsg { get; set; }

        [JsonProperty("isover")]
        public bool IsOver { get; set; }

        /// <summary>
        /// Either list stays null when its key is absent, so callers must check before iterating.
        /// </summary>
        [JsonProperty("mediamusiclist")]
        public List<XYSdkMusicInfo> MusicList { get; set; }

        [JsonProperty("mediavediolist")]
        public List<XYSdkVedioInfo> VedioList { get; set; }
    }

    public class XYSdkMusicInfo
    {
        [JsonProperty("media_album_pic")]
        public string media_album_pic { get; set; }

        [JsonProperty("mediaalbum")]
        public string mediaalbum { get; set; }

        [JsonProperty("mediadevicepath")]
        public string mediadevicepath { get; set; }

        /// <summary>
        /// Size, create time and duration are read as Int64 values; a JSON number beyond that range
        /// makes deserialization fail.
        /// </summary>
        [JsonProperty("mediafilesize")]
        public long mediafilesize { get; set; }

        [JsonProperty("mediamcreatetime")]
        public long mediamcreatetime { get; set; }

        [JsonProperty("medianame")]
        public string medianame { get; set; }

        [JsonProperty("mediapid")]
        public string mediapid { get; set; }

        [JsonProperty("mediaplayer")]
        public string mediaplayer { get; set; }

        [JsonProperty("mediatimeduration")]
        public long mediatimeduration { get; set; }
    }

    public class XYSdkVedioInfo
    {
        [JsonProperty("media_album_pic")]
        public string media_album_pic { get; set; }

        [JsonProperty("mediaalbum")]
        public string mediaalbum { get; set; }

        [JsonProperty("mediadevicepath")]
        public string mediadevicepath { get; set; }

        [JsonProperty("mediafilesize")]
        public long mediafilesize { get; set; }

        [JsonProperty("mediamcreatetime")]
        public long mediamcreatetime { get; set; }

        [JsonProperty("medianame")]
        public string medianame { get; set; }

        [JsonProperty("mediapid")]
        public string mediapid { get; set; }

        [JsonProperty("mediaplayer")]
        public string mediaplayer { get; set; }

        [JsonProperty("mediatimeduration")]
        public long mediatimeduration { get; set; }
    }
}
