/*
 * Declares typed event delegates for socket debug and send-message events and for the command
 * groups, each taking a sender and an argument object of its own kind.
 */
namespace AsyncSocketLib
{
    public delegate void SocketDebugEventHandler(object sender, SocketDebugEventArgs e);
    public delegate void SocketSendMessageEventHandler(object sender, SocketSendMessageEventArgs e);
}

namespace AsyncSocketLib.Command
{
    /// <summary>
    /// One delegate per command group, so each group's event carries its own argument type.
    /// </summary>
    public delegate void InitConnEventHandler(object sender, InitConnEventArgs e);
    public delegate void PerfMonEventHandler(object sender, PerfMonEventArgs e);
    public delegate void SetUpSystemTunerEventHandler(object sender, SetUpSystemTunerEventArgs e);
    public delegate void SetUpLEDEventHandler(object sender, SetUpLEDEventArgs e);
    public delegate void TakeScreenShotEventHandler(object sender, TakeScreenShotEventArgs e);
    public delegate void RemoteControlParamEventHandler(object sender, RemoteControlParamEventArgs e);
}
