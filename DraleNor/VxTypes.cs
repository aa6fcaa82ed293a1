/*
 * Declares the shared value sets for image kind, capture source, file format, projection and
 * patient gender, plus three callback delegate shapes for info, error and image notifications.
 * Every enum member has an explicit number, so casting an integer back gives the same member only
 * while those numbers stay as written.
 */
namespace DraleNor
{
    #region enums

    public enum VxImageType
    {
        /// <summary>
        /// Unknown is -1 rather than 0, so default(VxImageType), and any field never set, reads as
        /// Unassigned, not Unknown.
        /// </summary>
        Unknown				= -1,
        Unassigned			= 0,
        Unassigned_XRay		= 1,
        Unassigned_Color	= 2,
        Intraoral			= 3,
        Panoramic			= 4,
        Ceph				= 5,
    }

    public enum VxImageSource
    {
        /// <summary>
        /// Same -1 convention as the image type, so default(VxImageSource) is the member valued 0.
        /// </summary>
        Unknown = -1,
        Visualix_CCDS2 = 0,
        Visualix_CCDS3 = 1,
        Visualix_CCDSL3 = 2,
        Visualix_CCDS3b = 3,
        Visualix_CCDSL3b = 4,

        Visualix_CCDL3_HDI = 5,
        Visualix_CCDLL3_HDI = 6,
        Visualix_CCDL3b_HDI = 7,
        Visualix_CCDLL3b_HDI = 8,

        Visualix_CCDH3_HDI = 21,
        Visualix_CCDHL3_HDI = 22,
        Visualix_CCDH3b_HDI = 23,
        Visualix_CCDHL3b_HDI = 24,

        Visualix_NoSensor = 255,
        Visualix_FG = 512,
        Orthoralix_DPI = 1024,

        Orthoralix_DDE = 1536,
        /// <summary>
        /// Derived values are 1536 + 1 = 1537 and 1536 + 2 = 1538, both below 1545, so this block
        /// cannot overlap the next one.
        /// </summary>
        Orthoralix_DDE_2_Tiles = Orthoralix_DDE + 1,  // currently MiniVision
        Orthoralix_DDE_3_Tiles = Orthoralix_DDE + 2,  // Standard field on Orthoralix

        Denoptix = 1545,

        /// <summary>
        /// Offsets start at 7, giving 1552 through 1561 down to the last member of this block; 1546
        /// to 1551 have no member.
        /// </summary>
        Denoptix_Intraoral_0 = Denoptix + 7,
        Denoptix_Intraoral_1 = Denoptix + 8,
        Denoptix_Intraoral_2 = Denoptix + 9,
        Denoptix_Intraoral_3 = Denoptix + 10,
        Denoptix_Intraoral_4 = Denoptix + 11,
        Denopix_Pano = Denoptix + 12,
        Denoptix_Ceph_178x238 = Denoptix + 13,
        Denoptix_Ceph_8x10 = Denoptix + 14,

        Denoptix_Intraoral = Denoptix + 15,
        Denoptix_Ceph = Denoptix + 16,

        Visualix_eHD = 1792,
 
        DenoptixQS = 2048,
        DenoptixQS_Intraoral = DenoptixQS + 1, // 0x801
        DenoptixQS_Pan = DenoptixQS + 2, // 0x802
        DenoptixQS_Ceph = DenoptixQS + 3, // 0x803

        DigeXam = 4096,
        ScaneXam = 4112,

        CaldavoCamera = 4352,

        Twain = 4608,
        GXS700 = 4864,
        GXDP300 = 5120,
        GXPS500 = 5376,
        GXDP700 = 5632,
        GXDP700_3D = 5648,
        GXDP700_SCOUT = 5664,

        INSTRUMENTARIUM_EXPRESS = 5888, 
    }                        

    public enum VxFileFormat
    {
        /// <summary>
        /// Unlike the image enums, Unknown here is 0, so default(VxFileFormat) is Unknown.
        /// </summary>
        Unknown = 0,
        TIF = 1,
        TIFcompressed = 2,
        JFIF100 = 3,
        JFIF75 = 4,
        JFIF50 = 5,
        JPG100 = 6,
        JPG75 = 7,
        JPG50 = 8
    }; 

    public enum VxProjection
    {
        /// <summary>
        /// Values 0 to 37 run without gaps and Unknown sits apart at 999, so default(VxProjection)
        /// is RR_Posterior, not Unknown.
        /// </summary>
        RR_Posterior = 0,
        RR_Incisor = 1,
        LL_Incisor = 2,
        LL_Posterior = 3,
        Frontal_TMJ = 4,
        Lat_TMJ_Central = 5,
        Stnd_Panoramic = 6,
        Child_Panoramic = 7,
        Orth_Dentition = 8,
        Front_Dentition = 9,
        Right_Jaw = 10,
        Left_Jaw = 11,
        Half_Orthogon_RR = 12,
        Half_orthogon_LL = 13,
        Frontal_Sinus = 14,
        Right_Lat_Sinus = 15,
        Left_Lat_Sinus = 16,
        Density_Test = 17,
        Limit_Edge_Path = 18,
        Ceph_APPA_V = 19,
        Ceph_APPA_Max = 20,
        /// <summary>
        /// These members come in triples (Max, H, plain) for F0 to F4, so the triple for index n
        /// starts at 21 + 3n; for example, F2 starts at 27.
        /// </summary>
        Ceph_LL_Max_F0 = 21,
        Ceph_LL_H_F0 = 22,
        Ceph_LL_F0 = 23,
        Ceph_LL_Max_F1 = 24,
        Ceph_LL_H_F1 = 25,
        Ceph_LL_F1 = 26,
        Ceph_LL_Max_F2 = 27,
        Ceph_LL_H_F2 = 28,
        Ceph_LL_F2 = 29,
        Ceph_LL_Max_F3 = 30,
        Ceph_LL_H_F3 = 31,
        Ceph_LL_F3 = 32,
        Ceph_LL_Max_F4 = 33,
        Ceph_LL_H_F4 = 34,
        Ceph_LL_F4 = 35,
        XRay_Alignment = 36,
        CARPO = 37,
        Unknown = 999
    };

    public enum PatientGender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }


    #endregion

    #region Delegates

    /// <summary>
    /// Takes no arguments, so a call tells subscribers only that the event happened.
    /// </summary>
    public delegate void VxInfoEventHandler();

    /// <summary>
    /// Error Event Handler delegate
    /// </summary>
    public delegate void VxErrorEventHandler(VxErrorEventArgs e);
    /// <summary>
    /// ImageData Event Handler delegate
    /// </summary>
    public delegate void VxImageEventHandler(VxEventArgs e);

    #endregion
}
