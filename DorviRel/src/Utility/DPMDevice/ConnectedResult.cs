/*
 * Lists the outcomes of handling a device event: a supported or unsupported device connected or
 * disconnected, a node change, a skip, or no processing.
 */
using DorviRel.Utility;

namespace DorviRel.Utility.DPMDevice
{
    public enum ConnectedResult
    {
        NotProccess,
        ConnectedSupportDevice,
        DisconnectedSupportDevice,
        ConnectedUnsupportDevice,
        DisconnectedUnsupportDevice,
        DeviceNodeChanged,
        SkipConnectedSupportDevice,
    }
}
