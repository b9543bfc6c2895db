using System;
using MobileBaseLib;

namespace TcpTunnelLibrary
{
    /// <summary>The TCP tunnel to the phone's agent (adb forward), as a phone hands it out.</summary>
    public interface ITcpTunnel
    {
        event EventHandler<SuccessEventArgs> Successed;

        int connectedPort { get; }

        bool IsConnected { get; }

        void Start(int number = 1);

        void Reset();

        void Close();
    }
}
