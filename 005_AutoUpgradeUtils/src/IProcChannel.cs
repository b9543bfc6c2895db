/*
 * Declares a single operation for sending a string-keyed message dictionary.
 */
using System.Collections.Generic;

namespace AutoUpgradeUtils
{
    public interface IProcChannel
    {
        void SendMessage(Dictionary<string, object> message);
    }
}
