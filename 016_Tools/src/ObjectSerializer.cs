using Newtonsoft.Json;

namespace Tools
{
    /// <summary>
    /// 对象与JSON文本的转换
    /// </summary>
    public static class ObjectSerializer
    {
        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
