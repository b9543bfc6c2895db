/*
 * Declares an empty factory class; it has no members.
 */
using AssistantDataProvider;
using Tools;

namespace MobileUtil2
{
    public class PhoneInfoMobileFactory
    {
    }
}
