using ASCOM;
using ASCOM.Astrometry;
using ASCOM.Astrometry.AstroUtils;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ASCOM.Giotto
{
    [Guid("5c0881c0-39d4-4149-8529-0067b153a683")]
    [ClassInterface(ClassInterfaceType.None)]
    [ServedClassName("JALLETIX ASCOM CoverCalibrator")]
    [ProgId("ASCOM.Giotto.CoverCalibrator")]
    public class CoverCalibrator : ReferenceCountedObjectBase, ICoverCalibratorV1
    {
        private static string driverDescription = "ASCOM JALLETIX CoverCalibrator Driver";
        /// <summary>
        /// Any comma in the version text becomes a dot, so "10,9,5" is shown as "10.9.5";
        /// DriverVersion and SetupDialog apply the same replacement and must stay in step.
        /// </summary>
        private static string driverShortName = "JALLETIX CoverCalibrator v" + SharedResources.driverVersion.ToString().Replace(",",".");
        internal static string driverID;
        private Util utilities;
        private AstroUtils astroUtilities;

        private readonly bool IsSec;                     // Whether it’s the primary driver or the secondary one
        private readonly int devN = 1;                 // Device number shown in the trace messages
        private readonly string IsSec_str = "Primary-";       // To differentiate the driver in the ASCOM Trace file

        public CoverCalibrator() // Constructor - Must be public for COM registration!
        {
            // This static ID is the key WriteProfile stores values under; every new instance
            // writes the same value again.
            driverID = Marshal.GenerateProgIdForType(this.GetType());

            utilities = new Util();                  //Initialise util object
            astroUtilities = new AstroUtils();        // Initialise astro utilities object

            // From here on this thread formats and parses numbers with invariant rules, so a
            // decimal point stays "." whatever the Windows regional settings are.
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
            // The form receives the same flag as this driver, so it edits the matching settings,
            // and the using block disposes it once the modal dialog closes.
            using (var F = new frmMaterial(IsSec))
            {
                F.Text = "JALLETIX ASCOM CoverCalibrator v" + SharedResources.driverVersion.ToString().Replace(",","."); // Returns "JALLETIX ASCOM CoverCalibrator v10.9.5", for example
                F.ShowDialog();
            }
        }

        public ArrayList SupportedActions
        {
            get
            {
                SharedResources.tl.LogMessage("SupportedActions Get", "Returning empty arraylist");
                // A new empty list is returned on every call, because no custom actions exist and
                // Action always throws.
                return new ArrayList();
            }
        }

        public string Action(string actionName, string actionParameters)
        {
            SharedResources.tl.LogMessage("", "Action " + actionName + ", parameters " + actionParameters + " not implemented");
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

        public void Dispose()
        {            
            // Clean up the utility objects
            utilities.Dispose();
            // Both fields are null after this, so Dispose must run only once; a second call throws
            // NullReferenceException.
            utilities = null;
            astroUtilities.Dispose();
            astroUtilities = null;
        }
        
        public bool Connected
        {
            get
            {
                return SharedResources.GiottoAlto_GetConnected(IsSec);
            }
            set
            {
                SharedResources.GiottoAlto_SetConnected(value, IsSec);
                // The profile is written only after SetConnected returns, so a connect that throws
                // saves nothing, and disconnecting never writes.
                if (value) { WriteProfile(); }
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
                string driverVersion = SharedResources.driverVersion.ToString().Replace(",",".");
                SharedResources.tl.LogMessage(IsSec_str + "DriverVersion Get", driverVersion);
                return driverVersion;
            }
        }

        public short InterfaceVersion
        {
            get
            {
                SharedResources.tl.LogMessage(IsSec_str + "InterfaceVersion Get", "1");
                // This always returns 1, the interface version the log line reports.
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

        /// <summary>
        /// Invoked from ASCOM to GET the current status of the cover
        /// </summary>
        public CoverStatus CoverState
        {
            get
            {
                return SharedResources.GetAltoStatus(IsSec);
            }
        }

        /// <summary>
        /// Invoked from ASCOM to OPEN the cover
        /// </summary>
        public void OpenCover()
        {
            SharedResources.tl.LogMessage(IsSec_str + "Alto/OpenCover", string.Format("ASCOM req to set Alto{0} to OPEN", devN));
                // Position 100 is the fully open end; CloseCover sends 0.
                SharedResources.SetPositionAlto(100, IsSec);
        }

        /// <summary>
        /// Invoked from ASCOM to CLOSE the cover
        /// </summary>
        public void CloseCover()
        {
            SharedResources.tl.LogMessage(IsSec_str + "Alto/CloseCover", string.Format("ASCOM req to set Alto{0} to CLOSED", devN));
                SharedResources.SetPositionAlto(0, IsSec);
        }

        public void HaltCover()
        {
            SharedResources.tl.LogMessage(IsSec_str + "Alto/CloseCover", "ASCOM req to set Alto to CLOSED");
                // The cover state is read once, just before the stop, and passed as a snapshot; it
                // can change while StopAlto runs.
                SharedResources.StopAlto(CoverState, IsSec);
        }
        /// <summary>
        /// Returns the calibrator's state
        /// </summary>
        public CalibratorStatus CalibratorState
        {
            get
            {
                return SharedResources.GetGiottoStatus(IsSec);
            }
        }    

        /// <summary>
        /// Returns the brightness of the device
        /// </summary>
        public int Brightness
        {
            get
            {
                // When the flats box is missing or unsupported, this reports the member as not
                // implemented rather than returning a brightness of zero.
                if (!SharedResources.IsGiottoOk(IsSec))        // Check if the Giotto flats box is connected and its supported version
                    throw new PropertyNotImplementedException("Brightness", false);
                return SharedResources.GetBrightness(IsSec);
            }
        }

        /// <summary>
        /// The brightness the device reachs when the ASCOM CalibratorOn is invoked
        /// </summary>
        public int MaxBrightness
        {
            get
            {
                if (!SharedResources.IsGiottoOk(IsSec))        // Check if the Giotto flats box is connected and its supported version
                    throw new PropertyNotImplementedException("MaxBrightness", false);
                return SharedResources.GetMaxBrightness(IsSec);
            }
        }

        /// <summary>
        /// Turn on the calibrator.
        /// "Brightness" is the new brighness/level of the calibrator.
        /// </summary>
        public void CalibratorOn(int Brightness)
        {
            SharedResources.tl.LogMessage(IsSec_str + "Giotto/CalibratorOn", string.Format("ASCOM req to set Giotto ON and brgth to {0}", Brightness));
            if (!SharedResources.IsGiottoOk(IsSec))        // Check if the Giotto flats box is connected and its supported version
                throw new MethodNotImplementedException();
            // The first argument 1 means on. No range check happens here, so Brightness reaches
            // HandleGiottoLeds exactly as the client sent it.
            SharedResources.HandleGiottoLeds(1, Brightness, IsSec);      // Turn ON the leds with the specified brightness            
        }

        /// <summary>
        /// Turn off the calibrator
        /// </summary>
        public void CalibratorOff()
        {
            SharedResources.tl.LogMessage(IsSec_str + "Giotto/CalibratorOff", "ASCOM req to switch off Giotto");
            if (!SharedResources.IsGiottoOk(IsSec))        // Check if the Giotto flats box is connected and its supported version
                throw new MethodNotImplementedException();
            // Off is sent as state 0 with brightness 0.
            SharedResources.HandleGiottoLeds(0, 0, IsSec);        // Turn off all the leds with the brightness at 0
        }

        #endregion

        #region Private properties,methods and classes
        internal void WriteProfile()
        {
            using (Profile driverProfile = new Profile())
            {
                // The device type must be set before any WriteValue, or the values would not be
                // filed under CoverCalibrator devices.
                driverProfile.DeviceType = "CoverCalibrator";
                // Booleans are stored through ToString, so the profile holds "True" or "False".
                driverProfile.WriteValue(driverID, "Trace Enabled", SharedResources.tl.Enabled.ToString());
                driverProfile.WriteValue(driverID, "Giotto is enabled", SharedResources.IsEnGiotto.ToString());
                driverProfile.WriteValue(driverID, "COM Port Giotto", SharedResources.ComGiotto);
                driverProfile.WriteValue(driverID, "Alto is enabled", SharedResources.IsEnAlto.ToString());
                driverProfile.WriteValue(driverID, "COM Port Alto", SharedResources.ComAlto);
            }
        }   
        #endregion
    }
}
