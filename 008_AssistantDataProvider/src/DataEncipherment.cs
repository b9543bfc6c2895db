/*
 * Exposes a single DataEncipherment, created lazily on the first getInstance call and returned
 * unchanged by every later call.
 */
namespace AssistantDataProvider
{
    public class DataEncipherment:EnciphermentUtils.EnciphermentUtils
    {
        public static DataEncipherment sInstance;

        public static DataEncipherment getInstance()
        {
            if (sInstance == null)
            {
                return sInstance = new DataEncipherment();
            }
            return sInstance;
        }
    }
}
