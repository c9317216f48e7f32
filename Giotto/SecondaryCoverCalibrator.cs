/*
 * A COM-registered ASCOM CoverCalibrator driver for the secondary device, holding almost no state
 * of its own. Connection, cover and calibrator requests are forwarded to static SharedResources
 * members with IsSec set to true, so the shared code acts on the secondary unit. Connecting also
 * saves the current secondary settings to the ASCOM Profile. Opening and closing send fixed
 * positions 100 and 0. Brightness and calibrator calls are refused whenever
 * SharedResources.IsGiottoOk reports false.
 */
using ASCOM.Astrometry;
using ASCOM.Astrometry.AstroUtils;
using ASCOM.Utilities;
using ASCOM.DeviceInterface;
using ASCOM;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ASCOM.Giotto
{

    /// <summary>
    /// The Guid and ProgId attributes fix this class's COM identity, so changing either makes
    /// clients and the Chooser see a different driver until it is re-registered.
    /// </summary>
    [Guid("91c51bad-dc44-48d9-90c2-4373ebe22f2d")]
    [ClassInterface(ClassInterfaceType.None)]
    [ServedClassName("JALLETIX ASCOM CoverCalibrator 2")]
    [ProgId("ASCOM.Giotto.SecondaryCoverCalibrator")]
    public class SecondaryCoverCalibrator : ReferenceCountedObjectBase, ICoverCalibratorV1
    {
        /// <summary>
        /// Static, so every instance shares it; the constructor sets it from the ProgId, and
        /// WriteProfile uses it as the profile key, so it must be set before any connect.
        /// </summary>
        internal static string driverID;    // ASCOM DeviceID (COM ProgID)
        private static string driverDescription = "ASCOM JALLETIX Secondary CoverCalibrator Driver";// The friendly name that will display in the Chooser
        /// <summary>
        /// Built once, at type initialisation, from the shared version with commas replaced by
        /// dots, so it cannot reflect a version change made later.
        /// </summary>
        private static string driverShortName = "JALLETIX Secondary CoverCalibrator v" + SharedResources.driverVersion.ToString().Replace(",", "."); // The short name that will display in EVERY ASCOM interface (max 16 char)

        //
        // Driver private data (accessible only to the ASCOM driver code)
        // Put your variables here.
        //
        private ASCOM.Utilities.Util utilities;                                 // Utility object to support various conversion routines
        private ASCOM.Astrometry.AstroUtils.AstroUtils astroUtilities;          // AstroUtils object to provide Astronomy functions
        /// <summary>
        /// IsSec is passed to every SharedResources call to select the secondary unit; devN appears
        /// only in the OpenCover log text, and IsSec_str prefixes log entry names.
        /// </summary>
        readonly bool IsSec = true;
        readonly int devN = 2;
        readonly string IsSec_str = "Secondary-";

        //
        // Constructor - Must be public for COM registration!
        //
        public SecondaryCoverCalibrator()
        {
            // Initialize unique data for each instantiated COM object.
            driverID = Marshal.GenerateProgIdForType(this.GetType());
            utilities = new ASCOM.Utilities.Util();                             // Initialize util object
            astroUtilities = new ASCOM.Astrometry.AstroUtils.AstroUtils();      // Initialize astro object

            // This changes the culture of the whole current thread, not just this object, and it
            // stays in force after the constructor returns; it runs before the logging below, so
            // the second log line reports the invariant culture.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            SharedResources.tl.LogMessage(IsSec_str + "CoverCalibrator", "Completed initialisation");
            SharedResources.tl.LogMessage(IsSec_str + "CoverCalibrator", "Current localization: " + System.Globalization.CultureInfo.CurrentCulture);
        }

        //
        // PUBLIC COM INTERFACE ICoverCalibratorV1 IMPLEMENTATION
        //

        #region Common properties and methods.

        public void SetupDialog()
        {
            // Provide user the option to write a profile
            using (frmMaterial F = new frmMaterial(IsSec))
            {
                // The title repeats the version formatting used for driverShortName, with commas
                // turned into dots.
                F.Text = "JALLETIX ASCOM Secondary CoverCalibrator v" + SharedResources.driverVersion.ToString().Replace(",", ".");
                F.ShowDialog();
            }
        }

        public ArrayList SupportedActions
        {
            get
            {
                SharedResources.tl.LogMessage("SupportedActions Get", "Returning empty arraylist");
                // A new empty list is returned on each call, matching Action, which rejects every
                // name.
                return new ArrayList();
            }
        }

        public string Action(string actionName, string actionParameters)
        {
            // Call your device's action method here
            SharedResources.tl.LogMessage("", "Action " + actionName + ", parameters " + actionParameters + " not implemented");
            // Every action name, including null or empty, ends in this exception after being
            // logged.
            throw new ASCOM.ActionNotImplementedException("Action " + actionName + " is not implemented by this driver");
        }

        public void CommandBlind(string command, bool raw)
        {
            throw new ASCOM.MethodNotImplementedException("CommandBlind");
        }

        public bool CommandBool(string command, bool raw)
        {
            throw new ASCOM.MethodNotImplementedException("CommandBool");
        }

        public string CommandString(string command, bool raw)
        {
            throw new ASCOM.MethodNotImplementedException("CommandString");
        }

        /// <summary>
        /// Releases only the two helper objects; connection state and the shared trace logger in
        /// SharedResources are left untouched.
        /// </summary>
        public void Dispose()
        {
            // Clean up the tracelogger and util objects
            utilities.Dispose();
            utilities = null;
            astroUtilities.Dispose();
            astroUtilities = null;
        }

        public bool Connected
        {
            get
            {
                // Connection state is kept in SharedResources for the secondary unit, so all
                // instances of this class report the same value.
                return SharedResources.GiottoAlto_GetConnected(IsSec); 
            }
            set
            {
                // The profile is written only on a true assignment, and only after
                // SharedResources.GiottoAlto_SetConnected returns, so a failure there skips the
                // write; disconnecting writes nothing.
                SharedResources.GiottoAlto_SetConnected(value, IsSec);
                if (value)
                {
                    WriteProfile();
                }

            }
        }

        public string Description
        {
            get
            {
                SharedResources.tl.LogMessage(IsSec_str + "Description Get", driverDescription);
                return driverDescription;
            }
        }

        public string DriverInfo
        {
            get
            {
                SharedResources.tl.LogMessage(IsSec_str + "DriverInfo Get", driverShortName);
                return driverShortName;
            }
        }

        public string DriverVersion
        {
            get
            {
                string driverVersion = SharedResources.driverVersion.ToString().Replace(",", ".");
                SharedResources.tl.LogMessage(IsSec_str + "DriverVersion Get", driverVersion);
                return driverVersion;
            }
        }

        public short InterfaceVersion
        {
            // set by the driver wizard
            get
            {
                SharedResources.tl.LogMessage(IsSec_str + "InterfaceVersion Get", "1");
                // Always returns 1, parsed from the same literal that is logged.
                return Convert.ToInt16("1");
            }
        }

        public string Name
        {
            get
            {
                SharedResources.tl.LogMessage(IsSec_str + "Name Get", driverShortName);
                return driverShortName;
            }
        }

        #endregion

        #region ICoverCalibrator Implementation

        public CoverStatus CoverState
        {
            get
            {
                // Computed by SharedResources on each read; nothing is cached here.
                return SharedResources.GetAltoStatus(IsSec);
            }
        }

        public void OpenCover()
        {
            // Opening, get where to and tell
            SharedResources.tl.LogMessage(IsSec_str + "Alto/OpenCover", string.Format("ASCOM req to set Alto{0} to OPEN", devN));
            // Position 100 is the open request and 0 (in CloseCover) the closed one; the call only
            // passes the target on and returns.
            SharedResources.SetPositionAlto(100, IsSec);
        }

        public void CloseCover()
        {
            // Closing, get where to and tell
            SharedResources.tl.LogMessage(IsSec_str + "Alto/CloseCover", "ASCOM req to set Alto to CLOSED");
            SharedResources.SetPositionAlto(0, IsSec);
        }

        public void HaltCover()
        {
            // only to avoid exception
            SharedResources.tl.LogMessage(IsSec_str + "Alto/CloseCover", "ASCOM req to set Alto to CLOSED");
            // CoverState is read first, through the property above, and that status is handed to
            // SharedResources.StopAlto together with the unit selector.
            SharedResources.StopAlto(CoverState, IsSec);
        }

        public CalibratorStatus CalibratorState
        {
            get
            {
                // As with CoverState, the status comes from SharedResources on every read.
                return SharedResources.GetGiottoStatus(IsSec);
            }
        }

        public int Brightness
        {
            get
            {
                // When the calibrator is not usable, ASCOM clients get
                // PropertyNotImplementedException rather than a value, which they treat as the
                // device having no calibrator.
                if (!SharedResources.IsGiottoOk(IsSec))
                {
                    throw new ASCOM.PropertyNotImplementedException("Brightness", false);
                }
                return SharedResources.GetBrightness(IsSec);
            }
        }

        public int MaxBrightness
        {
            get
            {
                if (!SharedResources.IsGiottoOk(IsSec))
                {
                    throw new ASCOM.PropertyNotImplementedException("MaxBrightness", false);
                }

                // Same guard as Brightness, so both properties fail together when the calibrator
                // is not usable.
                return SharedResources.GetMaxBrightness(IsSec);
            }
        }

        public void CalibratorOn(int Brightness)
        {
            // Calibrator is going ON, get the requested brightness
            SharedResources.tl.LogMessage(IsSec_str + "Giotto/CalibratorOn", string.Format("ASCOM req to set Giotto ON and brgth to {0}", Brightness));
            // The request is logged before this check, so refused calls still appear in the trace.
            // Brightness is then forwarded as given, with mode 1, without being compared with
            // MaxBrightness here.
            if (!SharedResources.IsGiottoOk(IsSec))
            {
                throw new ASCOM.MethodNotImplementedException();
            }
            // request Giotto on at Brightness intensity
            SharedResources.HandleGiottoLeds(1, Brightness, IsSec);
        }

        public void CalibratorOff()
        {
            // Calibrator is off, turn it off
            SharedResources.tl.LogMessage(IsSec_str + "Giotto/CalibratorOff", "ASCOM req to switch off Giotto");
            if (!SharedResources.IsGiottoOk(IsSec))
            {
                throw new ASCOM.MethodNotImplementedException();
            }
            // Mode 0 with brightness 0 is the switch-off request.
            SharedResources.HandleGiottoLeds(0, 0, IsSec);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Write the device configuration to the  ASCOM  Profile store
        /// </summary>
        internal void WriteProfile()
        {
            // The using block disposes the Profile object after the writes; DeviceType is set
            // first so the values land under CoverCalibrator drivers for driverID.
            using (Profile driverProfile = new Profile())
            {
                driverProfile.DeviceType = "CoverCalibrator";
                driverProfile.WriteValue(driverID, "Trace Enabled", SharedResources.tl.Enabled.ToString());
                // These keys hold the secondary unit's settings (ComGiotto2, ComAlto2 and the
                // secondary enable flags), each written as a string taken from SharedResources.
                driverProfile.WriteValue(driverID, "Giotto is enabled", SharedResources.IsEnSecondaryGiotto.ToString());
                driverProfile.WriteValue(driverID, "COM Port Giotto", SharedResources.ComGiotto2);
                driverProfile.WriteValue(driverID, "Alto is enabled", SharedResources.IsEnSecondaryAlto.ToString());
                driverProfile.WriteValue(driverID, "COM Port Alto", SharedResources.ComAlto2);
            }
        }
        #endregion
    }
}
