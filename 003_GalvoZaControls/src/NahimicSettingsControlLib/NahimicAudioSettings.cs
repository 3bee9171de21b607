/*
 * Declares managed COM interop views of an audio settings server: an enum of numbered settings and
 * interfaces to read and write them. Starting from an INSSimpleControl, a caller calls OpenStore
 * for an INSStore, then OpenSetting with an ENahimicSetting value to get an INSSetting, whose
 * GetBoolSetting and SetBoolSetting read and write one boolean. Profiles are walked with
 * GetProfileCount and GetProfile, or read and switched with OpenCurrentProfile and
 * SetCurrentProfile. Each of these gives or takes an INSProfile, whose name comes from GetName. A
 * caller-implemented INSSimpleNotificationClient, passed to RegisterNotificationClient, receives
 * calls naming the setting or profile GUID involved.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace NahimicSettingsControlLib
{
    /// <summary>
    /// Values run from 0 upward in declaration order. The integer value is what crosses to native
    /// code in OpenSetting and in the notification callbacks. Inserting, removing or reordering a
    /// member therefore shifts every later value, and that value then names a different native
    /// setting. TypeIdentifier with a scope and an identifier marks the enum for type equivalence,
    /// so it matches another declaration that carries the same pair.
    /// </summary>
    [TypeIdentifier("a2b17390-78cf-11e5-a837-0800200c9a66", "NahimicSettingsControlLib.ENahimicSetting")]
    public enum ENahimicSetting
    {
        /// <summary>
        /// Value 0. Each following member adds one, so kNhSet_StreamApplicationName is 2 and
        /// kNhSet_EQState is 88.
        /// </summary>
        kNhSet_RenderBatchWriteState,
        kNhSet_CaptureBatchWriteState,
        kNhSet_StreamApplicationName,
        kNhSet_StreamFullPathFileName,
        kNhSet_StreamNahimicSettingsDevice,
        kNhSet_NahimicDeviceId,
        kNhSet_NahimicRenderManualDeviceState,
        kNhSet_NahimicRenderManualDeviceId,
        kNhSet_NahimicCaptureManualDeviceState,
        kNhSet_NahimicCaptureManualDeviceId,
        kNhSet_NahimicRenderState,
        kNhSet_NahimicCaptureState,
        kNhSet_OptimizationFilterState,
        kNhSet_UseDeviceOptimizationFilter,
        kNhSet_DeviceOptimizationFilterFL,
        kNhSet_DeviceOptimizationFilterFR,
        kNhSet_StreamLimiterState,
        kNhSet_MasterLimiterState,
        kNhSet_CompressorState,
        kNhSet_CompressorLevel,
        kNhSet_CompressorOutputGain,
        kNhSet_CompressorBandNbr,
        kNhSet_CompressorFreq0,
        kNhSet_CompressorFreq1,
        kNhSet_CompressorFreq2,
        kNhSet_CompressorFreq3,
        kNhSet_Compressor1PreGainDB,
        kNhSet_Compressor1AttackSec,
        kNhSet_Compressor1ReleaseSec,
        kNhSet_Compressor1ThresholdDB,
        kNhSet_Compressor1ReferenceDB,
        kNhSet_Compressor1Rate,
        kNhSet_Compressor2PreGainDB,
        kNhSet_Compressor2AttackSec,
        kNhSet_Compressor2ReleaseSec,
        kNhSet_Compressor2ThresholdDB,
        kNhSet_Compressor2ReferenceDB,
        kNhSet_Compressor2Rate,
        kNhSet_Compressor3PreGainDB,
        kNhSet_Compressor3AttackSec,
        kNhSet_Compressor3ReleaseSec,
        kNhSet_Compressor3ThresholdDB,
        kNhSet_Compressor3ReferenceDB,
        kNhSet_Compressor3Rate,
        kNhSet_Compressor4PreGainDB,
        kNhSet_Compressor4AttackSec,
        kNhSet_Compressor4ReleaseSec,
        kNhSet_Compressor4ThresholdDB,
        kNhSet_Compressor4ReferenceDB,
        kNhSet_Compressor4Rate,
        kNhSet_Compressor5PreGainDB,
        kNhSet_Compressor5AttackSec,
        kNhSet_Compressor5ReleaseSec,
        kNhSet_Compressor5ThresholdDB,
        kNhSet_Compressor5ReferenceDB,
        kNhSet_Compressor5Rate,
        kNhSet_BassBoostState,
        kNhSet_BassBoostGainDB,
        kNhSet_BassBoostGainFactor,
        kNhSet_BassBoostFrequencyHz,
        kNhSet_BassBoostBandWidthOctave,
        kNhSet_BassBoostDeboostFactor,
        kNhSet_StreamInputGainDB,
        kNhSet_StreamOutputGainDB,
        kNhSet_MasterInputGainDB,
        kNhSet_MasterOutputGainDB,
        kNhSet_GainDBFrontLeft,
        kNhSet_GainDBFrontRight,
        kNhSet_GainDBCenter,
        kNhSet_GainDBSubwoofer,
        kNhSet_GainDBSideLeft,
        kNhSet_GainDBSideRight,
        kNhSet_GainDBRearLeft,
        kNhSet_GainDBRearRight,
        kNhSet_ClarityState,
        kNhSet_ClarityVoiceGainDB,
        kNhSet_ClarityVoiceGainFactor,
        kNhSet_ClarityPresenceGainDB,
        kNhSet_ClarityPresenceGainFactor,
        kNhSet_ClarityLowFreqHz,
        kNhSet_ClarityHighFreqHz,
        kNhSet_ClarityDeboostFactor,
        kNhSet_VolumeBoostState,
        kNhSet_VolumeBoostGainDB,
        kNhSet_RenderVolumeSupportDB,
        kNhSet_RenderMute,
        kNhSet_CaptureVolumeSupportDB,
        kNhSet_CaptureMute,
        kNhSet_EQState,
        kNhSet_EQ31HzGainDB,
        kNhSet_EQ62HzGainDB,
        kNhSet_EQ125HzGainDB,
        kNhSet_EQ250HzGainDB,
        kNhSet_EQ500HzGainDB,
        kNhSet_EQ1kHzGainDB,
        kNhSet_EQ2kHzGainDB,
        kNhSet_EQ4kHzGainDB,
        kNhSet_EQ8kHzGainDB,
        kNhSet_EQ16kHzGainDB,
        kNhSet_NoiseGateState,
        kNhSet_NoiseGateAutoThreshold,
        kNhSet_NoiseGateOffsetThreshold,
        kNhSet_NoiseGateThresholdDB,
        kNhSet_NoiseGateAttack,
        kNhSet_NoiseGateRelease,
        kNhSet_NoiseGateAttndB,
        kNhSet_AmbientNRState,
        kNhSet_AmbientNRLevel,
        kNhSet_AmbientNRNsyPowAvgTime,
        kNhSet_AmbientNRSNRAvgTime,
        kNhSet_AmbientNRFloor,
        kNhSet_AmbientNROverFactor,
        kNhSet_AmbientNRStatPeriodSeconds,
        kNhSet_AmbientNRDiffNoiseNotif,
        kNhSet_ForceMonoMixState,
        kNhSet_ROGPluginState,
        kNhSet_BeamFormingState,
        kNhSet_ENCState,
        kNhSet_CaptureCompressorState,
        kNhSet_CaptureCompressorLevel,
        kNhSet_CaptureCompressorAttack,
        kNhSet_CaptureCompressorRelease,
        kNhSet_CaptureCompressorThresholddB,
        kNhSet_CaptureCompressorReferencedB,
        kNhSet_SpkVirtualSurroundState,
        kNhSet_HpVirtualSurroundState,
        kNhSet_StereoWideningState,
        kNhSet_UpmixState,
        kNhSet_ReverbState,
        kNhSet_ReverbFilterId,
        kNhSet_ReverbGainDB,
        kNhSet_ReverbGainFactor,
        kNhSet_ReverbDelaySec,
        kNhSet_ReverbFilterLeft,
        kNhSet_ReverbFilterRight,
        kNhSet_ChannelPositionFrontLeft71,
        kNhSet_ChannelPositionFrontRight71,
        kNhSet_ChannelPositionCenter71,
        kNhSet_ChannelPositionSubWoofer71,
        kNhSet_ChannelPositionRearLeft71,
        kNhSet_ChannelPositionRearRight71,
        kNhSet_ChannelPositionSideLeft71,
        kNhSet_ChannelPositionSideRight71,
        kNhSet_Device3DDatabaseId,
        kNhSet_UseDevice3DDatabaseFilter,
        kNhSet_Device3DDatabaseFilter,
        kNhSet_SourceAudioMaskMode,
        kNhSet_SourceAudioMask,
        kNhSet_VUMeterState,
        kNhSet_VUMeterEnergyFL,
        kNhSet_VUMeterEnergyFR,
        kNhSet_VUMeterEnergyFC,
        kNhSet_VUMeterEnergyRL,
        kNhSet_VUMeterEnergyRR,
        kNhSet_VUMeterEnergySL,
        kNhSet_VUMeterEnergySR,
        kNhSet_VUMeterEnergySW,
        kNhSet_CaptureVUMeterState,
        kNhSet_CaptureVUMeterEnergyFL,
        kNhSet_CaptureVUMeterEnergyFR,
        kNhSet_CaptureVUMeterEnergyFC,
        kNhSet_CaptureNoiseLevelFL,
        kNhSet_CaptureNoiseLevelFR,
        kNhSet_DolbyPluginState,
        kNhSet_NahimicRenderCommunicationsState,
        kNhSet_CommunicationStreamInputGainDB,
        kNhSet_CommunicationStreamOutputGainDB,
        kNhSet_CommunicationCompressorState,
        kNhSet_CommunicationCompressorLevel,
        kNhSet_CommunicationCompressorAttack,
        kNhSet_CommunicationCompressorRelease,
        kNhSet_CommunicationCompressorThresholddB,
        kNhSet_CommunicationCompressorReferencedB,
        kNhSet_CommunicationNoiseGateState,
        kNhSet_CommunicationNoiseGateAutoThreshold,
        kNhSet_CommunicationNoiseGateOffsetThreshold,
        kNhSet_CommunicationNoiseGateThresholdDB,
        kNhSet_CommunicationNoiseGateAttack,
        kNhSet_CommunicationNoiseGateRelease,
        kNhSet_CommunicationNoiseGateAttndB,
        kNhSet_CommunicationAmbientNRState,
        kNhSet_CommunicationAmbientNRLevel,
        kNhSet_CommunicationAmbientNRNsyPowAvgTime,
        kNhSet_CommunicationAmbientNRSNRAvgTime,
        kNhSet_CommunicationAmbientNRFloor,
        kNhSet_CommunicationAmbientNROverFactor,
        kNhSet_CommunicationAmbientNRStatPeriodSeconds,
        kNhSet_CommunicationAmbientNRDiffNoiseNotif,
        kNhSet_CommunicationNoiseLevelFL,
        kNhSet_CommunicationNoiseLevelFR,
        kNhSet_CommunicationFilterState,
        kNhSet_CommunicationFilter1State,
        kNhSet_CommunicationFilter1FreqHz,
        kNhSet_CommunicationFilter1Q,
        kNhSet_CommunicationFilter1GainDb,
        kNhSet_CommunicationFilter2State,
        kNhSet_CommunicationFilter2FreqHz,
        kNhSet_CommunicationFilter2Q,
        kNhSet_CommunicationFilter2GainDb,
        kNhSet_CommunicationFilter3State,
        kNhSet_CommunicationFilter3FreqHz,
        kNhSet_CommunicationFilter3Q,
        kNhSet_CommunicationFilter3GainDb,
        kNhSet_CommunicationFilter4State,
        kNhSet_CommunicationFilter4FreqHz,
        kNhSet_CommunicationFilter4Q,
        kNhSet_CommunicationFilter4GainDb,
        kNhSet_CommunicationFilter5State,
        kNhSet_CommunicationFilter5FreqHz,
        kNhSet_CommunicationFilter5Q,
        kNhSet_CommunicationFilter5GainDb,
        kNhSet_AmbientExtractSmoothSec,
        kNhSet_AmbientExtractFactor,
        kNhSet_LowFreqExtractFreqHz,
        kNhSet_CenterExtractSmoothSec,
        kNhSet_CorrectionParametricEqState,
        kNhSet_CorrectionParametricEqFilter1State,
        kNhSet_CorrectionParametricEqFilter1FreqHz,
        kNhSet_CorrectionParametricEqFilter1Q,
        kNhSet_CorrectionParametricEqFilter1GainDb,
        kNhSet_CorrectionParametricEqFilter1Type,
        kNhSet_CorrectionParametricEqFilter2State,
        kNhSet_CorrectionParametricEqFilter2FreqHz,
        kNhSet_CorrectionParametricEqFilter2Q,
        kNhSet_CorrectionParametricEqFilter2GainDb,
        kNhSet_CorrectionParametricEqFilter3State,
        kNhSet_CorrectionParametricEqFilter3FreqHz,
        kNhSet_CorrectionParametricEqFilter3Q,
        kNhSet_CorrectionParametricEqFilter3GainDb,
        kNhSet_CorrectionParametricEqFilter4State,
        kNhSet_CorrectionParametricEqFilter4FreqHz,
        kNhSet_CorrectionParametricEqFilter4Q,
        kNhSet_CorrectionParametricEqFilter4GainDb,
        kNhSet_CorrectionParametricEqFilter5State,
        kNhSet_CorrectionParametricEqFilter5FreqHz,
        kNhSet_CorrectionParametricEqFilter5Q,
        kNhSet_CorrectionParametricEqFilter5GainDb,
        kNhSet_CorrectionParametricEqFilter6State,
        kNhSet_CorrectionParametricEqFilter6FreqHz,
        kNhSet_CorrectionParametricEqFilter6Q,
        kNhSet_CorrectionParametricEqFilter6GainDb,
        kNhSet_CorrectionParametricEqFilter7State,
        kNhSet_CorrectionParametricEqFilter7FreqHz,
        kNhSet_CorrectionParametricEqFilter7Q,
        kNhSet_CorrectionParametricEqFilter7GainDb,
        kNhSet_CorrectionParametricEqFilter8State,
        kNhSet_CorrectionParametricEqFilter8FreqHz,
        kNhSet_CorrectionParametricEqFilter8Q,
        kNhSet_CorrectionParametricEqFilter8GainDb,
        kNhSet_CorrectionParametricEqFilter9State,
        kNhSet_CorrectionParametricEqFilter9FreqHz,
        kNhSet_CorrectionParametricEqFilter9Q,
        kNhSet_CorrectionParametricEqFilter9GainDb,
        kNhSet_CorrectionParametricEqFilter10State,
        kNhSet_CorrectionParametricEqFilter10FreqHz,
        kNhSet_CorrectionParametricEqFilter10Q,
        kNhSet_CorrectionParametricEqFilter10GainDb,
        kNhSet_CorrectionParametricEqFilter10Type,
        kNhSet_CorrectionState,
        kNhSet_CorrectionStateDependsOnRenderState,
        kNhSet_TrebleBoostState,
        kNhSet_TrebleBoostGainDB,
        kNhSet_TrebleBoostGainFactor,
        kNhSet_TrebleBoostFrequencyHz,
        kNhSet_TrebleBoostBandWidthOctave,
        kNhSet_TrebleBoostDeboostFactor,
        kNhSet_CaptureEQState,
        kNhSet_CaptureEQ31HzGainDB,
        kNhSet_CaptureEQ62HzGainDB,
        kNhSet_CaptureEQ125HzGainDB,
        kNhSet_CaptureEQ250HzGainDB,
        kNhSet_CaptureEQ500HzGainDB,
        kNhSet_CaptureEQ1kHzGainDB,
        kNhSet_CaptureEQ2kHzGainDB,
        kNhSet_CaptureEQ4kHzGainDB,
        kNhSet_CaptureEQ8kHzGainDB,
        kNhSet_CaptureEQ16kHzGainDB,
        kNhSet_AmbientNRCompensationGainDB,
        kNhSet_CommunicationAmbientNRCompensationGainDB,

        /// <summary>
        /// Not a setting. As the last member it equals the number of members above it: 279, one
        /// past kNhSet_CommunicationAmbientNRCompensationGainDB at 278.
        /// </summary>
        kNhSet_NumSettings
    };

    /// <summary>
    /// Handle to one setting, obtained from INSStore.OpenSetting. With no InterfaceType attribute
    /// the default dual layout applies, so the declared methods follow the IUnknown and IDispatch
    /// slots. Having no placeholders, GetBoolSetting and SetBoolSetting take the first two slots
    /// after those.
    /// </summary>
    [TypeIdentifier]
    [Guid("A108D082-10D7-11E4-9191-0800200C9A66")]
    [ComImport]
    public interface INSSetting
    {
        /// <summary>
        /// VariantBool marshals the native VARIANT_BOOL, where 0 is false and -1 is true. Because
        /// the method returns void, a failing HRESULT from the native call surfaces as an exception
        /// rather than as a return code.
        /// </summary>
        void GetBoolSetting
        (
            [Out] [MarshalAs(UnmanagedType.VariantBool)] out bool pvbValue
        );

        /// <summary>
        /// Marshaled the same way in the other direction, so true goes out as -1 and false as 0.
        /// </summary>
        void SetBoolSetting
        (
            [In] [MarshalAs(UnmanagedType.VariantBool)] bool bValue
        );
    }

    /// <summary>
    /// Turns ENahimicSetting values into INSSetting handles.
    /// </summary>
    [TypeIdentifier]
    [Guid("1191FCBC-AD6E-4991-992C-CA966DF163BC")]
    [ComImport]


    public interface INSStore
    {
        /// <summary>
        /// The two placeholders fill offsets 0 and 1, so OpenSetting, at offset 2, lands in the
        /// third slot. Removing either one would send OpenSetting calls to a different native
        /// method.
        /// </summary>
        void _VtblGap1_1();
        void _VtblGap2_1();

        /// <summary>
        /// eSetting crosses as its integer value; for example, kNhSet_RenderMute goes out as 85.
        /// </summary>
        [DispId(0x60020000 + 2)]
        void OpenSetting
        (
            [In] ENahimicSetting eSetting,
            [Out] [MarshalAs(UnmanagedType.Interface)] out INSSetting ppSetting
        );
    };

    /// <summary>
    /// One profile, obtained from GetProfile or OpenCurrentProfile and accepted back by
    /// SetCurrentProfile. Only its name is reachable through this declaration.
    /// </summary>
    [TypeIdentifier]
    [Guid("A108D080-10D7-11E4-9191-0800200C9A66")]
    [ComImport]
    public interface INSProfile
    {
        /// <summary>
        /// Fills offset 0 so that GetName stays at offset 1.
        /// </summary>
        void _VtblGap1_1();

        /// <summary>
        /// The marshaler copies the returned BSTR into a managed string and frees the native one.
        /// </summary>
        [DispId(0x60020000 + 1)]
        void GetName
        (
            [Out] [MarshalAs(UnmanagedType.BStr)] out string pszName
        );
    }

    /// <summary>
    /// Calls through this interface go to vtable slots in the order the methods are declared here.
    /// Each DispId is 0x60020000 plus the method's place in the control's interface, so every gap
    /// in them is a method of the control held here by a _VtblGap placeholder, which keeps each
    /// declared method in its own slot.
    /// </summary>
    [TypeIdentifier]
    [Guid("E5B1C2D0-798D-11E5-A837-0800200C9A66")]
    [ComImport]
    public interface INSSimpleControl
    {
        /// <summary>
        /// Fills offset 0, since GetProfileCount is declared at offset 1.
        /// </summary>
        void _VtblGap1_1();

        /// <summary>
        /// Pair with GetProfile to enumerate profiles by index.
        /// </summary>
        [DispId(0x60020000 + 1)]
        void GetProfileCount
        (
            [Out] out int pnCount
        );

        /// <summary>
        /// nIndex crosses as a plain 32-bit integer; the native side decides which values are
        /// valid.
        /// </summary>
        [DispId(0x60020000 + 2)]
        void GetProfile
        (
            [In] int nIndex,
            [Out] [MarshalAs(UnmanagedType.Interface)] out INSProfile ppProfile
        );

        /// <summary>
        /// Placeholders for offsets 3 through 6: four native methods between GetProfile at 2 and
        /// OpenCurrentProfile at 7. All four must stay for the later methods to keep their slots.
        /// </summary>
        void _VtblGap2_1();
        void _VtblGap3_1();
        void _VtblGap4_1();
        void _VtblGap5_1();

        /// <summary>
        /// Returns the active profile as an INSProfile.
        /// </summary>
        [DispId(0x60020000 + 7)]
        void OpenCurrentProfile
        (
            [Out] [MarshalAs(UnmanagedType.Interface)] out INSProfile ppProfile
        );

        /// <summary>
        /// Takes an INSProfile, such as one returned by GetProfile, and passes it to native code as
        /// an interface pointer.
        /// </summary>
        [DispId(0x60020000 + 8)]
        void SetCurrentProfile
        (
            [In] [MarshalAs(UnmanagedType.Interface)] INSProfile pProfile
        );

        /// <summary>
        /// Entry point to per-setting access. OpenSetting on the INSStore returned here turns an
        /// ENahimicSetting into an INSSetting.
        /// </summary>
        [DispId(0x60020000 + 9)]
        void OpenStore
        (
            [Out] [MarshalAs(UnmanagedType.Interface)] out INSStore ppStore
        );

        /// <summary>
        /// Placeholders for offsets 10 through 13, between OpenStore at 9 and
        /// RegisterNotificationClient at 14.
        /// </summary>
        void _VtblGap6_1();
        void _VtblGap7_1();
        void _VtblGap8_1();
        void _VtblGap9_1();

        /// <summary>
        /// The parameter is ref, so the client reference is passed in and whatever the native side
        /// writes back replaces the caller's variable. A managed implementation reaches native code
        /// through a COM callable wrapper.
        /// </summary>
        [DispId(0x60020000 + 14)]
        void RegisterNotificationClient
        (
            [In] [Out] [MarshalAs(UnmanagedType.Interface)]
            ref INSSimpleNotificationClient ppNotificationClient
        );
    }

    /// <summary>
    /// Unlike the other interfaces, this one is IUnknown-based: its methods start right after
    /// QueryInterface, AddRef and Release, with no IDispatch slots and no placeholders. Declaration
    /// order must match the native callback table exactly, because the caller implements this
    /// interface and the native side calls it by slot.
    /// </summary>
    [TypeIdentifier]
    [Guid("0994BE0F-0A48-4B54-993F-7F24B81D9034")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INSSimpleNotificationClient
    {
        /// <summary>
        /// Reports a setting by its ENahimicSetting value with no profile attached, unlike
        /// ProfileSettingChanged.
        /// </summary>
        void GlobalSettingChanged
        (
            [In] ENahimicSetting eSetting
        );

        /// <summary>
        /// Profile events name a profile only by GUID, while INSProfile here exposes only a name. A
        /// handler therefore cannot match the GUID to an INSProfile through these declarations
        /// alone.
        /// </summary>
        void CurrentProfileChanged
        (
            [In] Guid profileId
        );

        void ProfileAdded
        (
            [In] Guid profileId
        );

        void ProfileRemoved
        (
            [In] Guid profileId
        );

        void ProfileChanged
        (
            [In] Guid profileId
        );

        /// <summary>
        /// Carries both the profile GUID and the setting value. This lets a handler tell a
        /// per-profile change apart from a global one reported through GlobalSettingChanged.
        /// </summary>
        void ProfileSettingChanged
        (
            [In] Guid profileId,
            [In] ENahimicSetting eSetting
        );
    }
}
