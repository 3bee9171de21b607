using System;
using System.Runtime.InteropServices;
using GalvoZa.Libraries;
using NahimicSettingsControlLib;

namespace GalvoZa.Controls.TuneMgr
{
    /// <summary>
    /// The Nahimic VR audio setting: the engine's headphone virtual-surround state, reached through
    /// the COM control that "ActiveX.exe true" registers (NAHIMICV3NSControl.dll).
    /// </summary>
    public class NahimicVRSetting
    {
        private const string ProgId = "NahimicSettingsControlLib.NSSimpleControl";

        /// <summary>
        /// False when the control is not registered on this machine.
        /// </summary>
        public bool IsEngineAvailable
        {
            get { return Type.GetTypeFromProgID(ProgId) != null; }
        }

        public bool NahimicVR_ON_OFF
        {
            set
            {
                try
                {
                    var control = (INSSimpleControl)Activator.CreateInstance(Type.GetTypeFromProgID(ProgId, true));
                    INSStore store;
                    control.OpenStore(out store);
                    INSSetting setting;
                    store.OpenSetting(ENahimicSetting.kNhSet_HpVirtualSurroundState, out setting);
                    setting.SetBoolSetting(value);
                }
                catch (Exception ex) when (ex is COMException || ex is TypeLoadException || ex is InvalidCastException)
                {
                    Helpers.Log("Nahimic VR setting failed. " + ex.Message);
                }
            }
        }
    }
}
