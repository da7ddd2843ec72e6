/*
 * Shared enumerations for the wizard: EAP and security types, message box buttons and kinds,
 * ordinal option and index names, key names, and the band and cipher selections, each of which
 * starts with a Select placeholder at 0.
 */
namespace RenteVik
{
    #region Enum EAPTypes
    /// <summary>
    /// Represents the enum of EAP types
    /// </summary>
    public enum EAPTypes
    {
        EAP_TTLS,
        EAP_TLS,
        Peapv0
    }
    #endregion

    #region Enum SecuirityTypes
    /// <summary>
    /// Represents the enum of supported security types
    /// </summary>
    public enum SecuirityTypes
    {
        WPA2_Personal,
        WPA2_Enterprise,
        WPA3_SAE,
        WPA3_Enterprise,
        WPA3_Enterprise_192bit,
    }
    #endregion

    #region Enum messagebox button types
    public enum MessageButtons
    {
        OkCancel,
        YesNo,
        Ok
    }
    #endregion

    #region Enum messagebox types
    public enum MessageType
    {
        Info,
        Confirmation,
        Success,
        Warning,
        Error
    }
    #endregion

    #region Enum SecuirityOptions
    internal enum Secuirityoption
    {
        /// <summary>
        /// Starts at 1, so Sixth is 6, while Index below starts at 0.
        /// </summary>
        First = 1,
        Secand,
        Thired,
        Fourth,
        Fifth,
        Sixth
    }
    #endregion

    #region Enum Index Options
    internal enum Index
    {
        First,
        Secand,
        Thired,
        Fourth
    }
    #endregion

    #region Enum KeyValues
    internal enum KeyValues
    {
        /// <summary>
        /// Names are lowercase, so ToString yields pairwise, openssl_ciphers and phase1 exactly.
        /// </summary>
        pairwise, openssl_ciphers, phase1        
    }
    #endregion

    #region Enum bandTypes
    public enum bandTypes
    {
        SelectBand, All, _2GHZ, _5GHZ, _6GHZ
    }
    #endregion

    #region Enum pairwiseTypes
    public enum pairwiseTypes
    {
        /// <summary>
        /// Values match groupMgmtTypes, so a cipher has the same number in all three lists; 4 and 6
        /// are skipped because in groupMgmtTypes they are BIP_CMAC_128 and BIP_GMAC_256.
        /// </summary>
        SelectPairwise, CCMP, TKIP, CCMP_TKIP, GCMP_256 = 5, GCMP_CCMP = 7, BIP_GMAC_CMAC = 8
    }
    #endregion

    #region Enum groupwiseTypes
    public enum groupwiseTypes
    {
        SelectGroupwise, CCMP, TKIP, CCMP_TKIP, GCMP_256 = 5, GCMP_CCMP = 7, BIP_GMAC_CMAC = 8
    }
    #endregion

    #region Enum HelpIdDefines
    /// <summary>
    /// Help topics that UtilityRepository.ShowHTMLHelpTopic opens.
    /// </summary>
    public enum HelpIdDefines
    {
        BID_settings,
        BID_result
    }
    #endregion

    #region Enum groupMgmtTypes
    public enum groupMgmtTypes
    {
        SelectGroupMgmt, CCMP, TKIP, CCMP_TKIP, BIP_CMAC_128, GCMP_256, BIP_GMAC_256, GCMP_CCMP, BIP_GMAC_CMAC
    }
    #endregion
}
