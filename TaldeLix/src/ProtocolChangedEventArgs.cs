using System;

namespace TaldeLix
{
    /// <summary>
    /// Passed with COMPanel.SettingsChanged when the user changed the protocol.
    /// </summary>
    public class ProtocolChangedEventArgs : EventArgs
    {
    }
}
