using MobileUtil2;

namespace NewAndroidConnection
{
    /// <summary>The root-permission manager, bound to the phone whose root it manages.</summary>
    public interface IKingRoot
    {
        void Init(IAndroidMobile mobile);
    }

    public class KingRoot : IKingRoot
    {
        private static readonly KingRoot sInstance = new KingRoot();

        public static IKingRoot GetInstance()
        {
            return sInstance;
        }

        /// <summary>The phone the manager works on.</summary>
        private IAndroidMobile mMobile;

        public void Init(IAndroidMobile mobile)
        {
            mMobile = mobile;
        }
    }
}
