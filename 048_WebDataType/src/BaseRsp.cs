using System;
using Newtonsoft.Json;

namespace WebDataType
{
    /// <summary>
    /// Reply of the SampOutWebService: JSON text once decrypted. ERROR_ID carries the service's
    /// result code.
    /// </summary>
    public class BaseRsp
    {
        public string ERROR_ID;

        /// <summary>
        /// Reads a decrypted reply as the given reply type; null when the text is empty or not
        /// JSON of that shape.
        /// </summary>
        public static BaseRsp FromString(Type type, string str)
        {
            try
            {
                return JsonConvert.DeserializeObject(str, type) as BaseRsp;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// Request to the SampOutWebService: its JSON text is what gets encrypted and sent.
    /// </summary>
    public class BaseReq
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
