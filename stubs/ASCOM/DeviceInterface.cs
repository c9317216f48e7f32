// Stand-in for the ASCOM Platform's device interface (the Platform is not served here): the
// CoverCalibrator interface and its two status enumerations.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public enum CoverStatus { NotPresent, Closed, Moving, Open, Unknown, Error }

    public enum CalibratorStatus { NotPresent, Off, NotReady, Ready, Unknown, Error }

    /// <summary>
    /// Unlike the ASCOM Platform's interface, this declaration carries no COM Guid or ComVisible
    /// attribute.
    /// </summary>
    public interface ICoverCalibratorV1
    {
        void SetupDialog();
        ArrayList SupportedActions { get; }
        string Action(string actionName, string actionParameters);
        void CommandBlind(string command, bool raw);
        bool CommandBool(string command, bool raw);
        string CommandString(string command, bool raw);
        void Dispose();
        bool Connected { get; set; }
        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        short InterfaceVersion { get; }
        string Name { get; }
        CoverStatus CoverState { get; }
        void OpenCover();
        void CloseCover();
        void HaltCover();
        CalibratorStatus CalibratorState { get; }
        int Brightness { get; }
        int MaxBrightness { get; }
        void CalibratorOn(int Brightness);
        void CalibratorOff();
    }
}
