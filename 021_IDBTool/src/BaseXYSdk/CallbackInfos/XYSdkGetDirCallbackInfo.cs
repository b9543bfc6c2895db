/*
 * Json.NET targets for a directory listing: the outer type holds entries under filefilelist, and
 * each entry describes one path's name, type, size and modification time.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkGetDirListCallbackInfo : XYSdkBaseCallbackInfo
    {
        [JsonProperty(nameof(filefilelist))]
        public List<XYSdkGetDirCallbackInfo> filefilelist { get; set; }
    }

    public class XYSdkGetDirCallbackInfo
    {
        /// <summary>
        /// nameof makes each key equal its property name, so renaming a property renames the JSON
        /// key too.
        /// </summary>
        [JsonProperty(nameof(filedevicepath))]
        public string filedevicepath { get; set; }

        [JsonProperty(nameof(fileisdir))]
        public bool fileisdir { get; set; }
        /// <summary>
        /// Raw 64-bit value; no DateTime conversion happens here.
        /// </summary>
        [JsonProperty(nameof(filemodifytime))]
        public Int64 filemodifytime { get; set; }
        [JsonProperty(nameof(filename))]
        public string filename { get; set; }
        /// <summary>
        /// A 64-bit number, so a file above 2 GB still fits.
        /// </summary>
        [JsonProperty(nameof(filesize))]
        public Int64 filesize { get; set; }
        [JsonProperty(nameof(filetype))]
        public string filetype { get; set; }
    }
}
