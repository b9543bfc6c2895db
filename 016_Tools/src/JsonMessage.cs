using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tools
{
    /// <summary>A flat JSON object of string fields, written out by ToString.</summary>
    public class JsonMessage : Dictionary<string, string>
    {
        public const string FIELD_ID = "id";
        public const string FIELD_TIMESTAMP = "timestamp";

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
