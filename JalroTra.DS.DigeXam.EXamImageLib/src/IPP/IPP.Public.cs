namespace IPP {
    using System.Security;


    #region enum IppStatus
    /// <summary>
    /// Intel(R) IPP functions status codes
    /// </summary>
    internal enum IppStatus {
        /// <summary>
        /// Zero is the only status code declared, so a native call succeeded exactly when its
        /// returned status equals this member; every other value is a warning or error.
        /// </summary>
        ippStsNoErr = 0,
    }
    #endregion

    #region enum IppHintAlgorithm
    /// <summary>
    /// Define some algorithms performance
    /// </summary>
    internal enum IppHintAlgorithm {
        /// <summary>undefined</summary>
        ippAlgHintNone = 0,
        /// <summary>trade off quality for speed</summary>
        ippAlgHintFast,
        /// <summary>trade off speed for accuracy</summary>
        ippAlgHintAccurate
    }
    #endregion

    #region enum IppRoundMode
    /// <summary>
    /// Define the rounding mode supported in some IPP primitives
    /// </summary>
    internal enum IppRoundMode {
        /// <summary>toward zero</summary>
        ippRndZero = 0,
        /// <summary>to the nearest</summary>
        ippRndNear = 1
    }
    #endregion

    #region enum IppiMaskSize
    /// <summary>
    /// Kernel size identifiers
    /// </summary>
    internal enum IppiMaskSize {
        /// <summary>mask 1x3</summary>
        ippMskSize1x3 = 13,
        /// <summary>mask 1x5</summary>
        ippMskSize1x5 = 15,
        /// <summary>mask 3x1</summary>
        ippMskSize3x1 = 31,
        /// <summary>mask 3x3</summary>
        ippMskSize3x3 = 33,
        /// <summary>mask 5x1</summary>
        ippMskSize5x1 = 51,
        /// <summary>mask 5x5</summary>
        ippMskSize5x5 = 55
    }
    #endregion

    #region enum IppiAxis
    /// <summary>
    /// Kind of flip
    /// </summary>
    internal enum IppiAxis {
        /// <summary>flip rows</summary>
        ippAxsHorizontal = 0,
        /// <summary>flip columns</summary>
        ippAxsVertical = 1,
        /// <summary>flip both rows and columns</summary>
        ippAxsBoth = 2
    }
    #endregion

    #region enum IppFFTFlag
    /// <summary>
    /// Flag to specify the division needs to be done during FFT transform
    /// </summary>
    internal enum IppFFTFlag {
        /// <summary>division by 1/n performed in FFT forward transform</summary>
        IPP_FFT_DIV_FWD_BY_N = 1,
        /// <summary>division by 1/n performed in FFT backward transform</summary>
        IPP_FFT_DIV_INV_BY_N = 2,
        /// <summary>division by 1/sqrt(n) performed in both FFT transform</summary>
        IPP_FFT_DIV_BY_SQRTN = 4,
        /// <summary>no division in for both FFT transform</summary>
        IPP_FFT_NODIV_BY_ANY = 8
    }
    #endregion

    #region enum IppDitherType
    /// <summary>
    /// Dithering mode
    /// </summary>
    internal enum IppiDitherType {
        /// <summary>No diffusion</summary>
        ippDitherNone = 0,
        /// <summary>Floyd-Stainberg diffusion</summary>
        ippDitherFS = 1,
        /// <summary>Jarvis, Judice, Ninke diffusion</summary>
        ippDitherJJN = 2,
        /// <summary>Stucki diffusion</summary>
        ippDitherStucki = 3,
        /// <summary>ordered dithering (Bayer-type)</summary>
        ippDitherBayer = 4
    }
    #endregion

    #region enum IppiInterpolationType
    /// <summary>
    /// Interpolation type
    /// </summary>
    internal enum IppiInterpolType {
        /// <summary>nearest neigbor interpolation</summary>
        IPPI_INTER_NN = 1,
        /// <summary>linear interpolation</summary>
        IPPI_INTER_LINEAR = 2,
        /// <summary>cubic interpolation</summary>
        IPPI_INTER_CUBIC = 4,
        /// <summary>super sampling interpolation</summary>
        IPPI_INTER_SUPER = 8,
        /// <summary>Besides interpolation, it also indicates the way the coordinates</summary>
        IPPI_SMOOTH_EDGE = unchecked((int)0x80000000)
    }
    #endregion

}
