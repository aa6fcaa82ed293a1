using System;
using System.Runtime.InteropServices;

namespace IPP
{
    //
    // IPP Image Processing wrapper
    //

    class ippi
    {
        /// <summary>
        /// Native library for the general image functions. DllImport resolves it by name on the
        /// first call of a method that uses it, so a missing DLL surfaces as DllNotFoundException
        /// at that call, not when the class loads.
        /// </summary>
        internal const string LibI = "ippi20.dll";
        /// <summary>
        /// Separate native library holding the mean and standard-deviation exports further down; it
        /// must also be on the native search path at run time.
        /// </summary>
        internal const string LibCV = "ippcv20.dll";

        /// <summary>
        /// Allocates a one-byte-per-pixel image with aligned rows. StepBytes receives the row
        /// stride, which may exceed widthPixels because of padding, so address pixel (x, y) as base
        /// + y*StepBytes + x and pass the same StepBytes to every later call on this buffer.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern byte* ippiMalloc_8u_C1(int widthPixels, int heightPixels, ref int StepBytes);
        /// <summary>
        /// Two bytes per pixel: for width 100 the step is at least 200 bytes, and pixel (x, y) sits
        /// at (byte*)p + y*StepBytes + 2*x.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern ushort* ippiMalloc_16u_C1(int widthPixels, int heightPixels, ref int StepBytes);
        /// <summary>
        /// Four bytes per pixel, so the step covers at least 4*widthPixels bytes; the fourth byte
        /// of each pixel is the one AC4 routines leave untouched.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern byte* ippiMalloc_8u_AC4(int widthPixels, int heightPixels, ref int StepBytes);

        /// <summary>
        /// The step is still given in bytes, not floats, so index a float* row with StepBytes/4 or
        /// do the row arithmetic on a byte*.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern float* ippiMalloc_32f_C1(int widthPixels, int heightPixels, ref int StepBytes);
        /// <summary>
        /// Sixteen bytes per pixel: three float colour channels plus a fourth that AC4 routines do
        /// not process.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern float* ippiMalloc_32f_AC4(int widthPixels, int heightPixels, ref int StepBytes);

        /// <summary>
        /// Releases memory from any ippiMalloc variant above; such memory must not go to
        /// Marshal.FreeHGlobal or similar, and each pointer is released once.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern void ippiFree(void* ptr);

        // IPP bit depth reduction

        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiReduceBits_8u_AC4R(void* pSrc, int srcStep, void* pDst, int DstStep, IppiSize roiSize, int noise, IppiDitherType dtype, int levels);

        /// <summary>
        /// Reduces 16-bit samples to 8-bit output using the given number of levels and dither type;
        /// the source and destination steps are independent because the sample sizes differ.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiReduceBits_16u8u_C1R(void* pSrc, int srcStep, void* pDst, int DstStep, IppiSize roiSize, int noise, IppiDitherType dtype, int levels);

        // IPP Filters 
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilter32f_8u_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize dstRoiSize, float[] pKernel, IppiSize kernelSize, IppiPoint anchor);
        /// <summary>
        /// Float-kernel convolution that writes dstRoiSize pixels. pSrc points at the first pixel
        /// of the region, and the routine reads beyond it without padding. A 3x3 kernel with anchor
        /// (1, 1) therefore needs one readable pixel on every side. Results are rounded and
        /// saturated to the destination type.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilter32f_16s_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize dstRoiSize, float[] pKernel, IppiSize kernelSize, IppiPoint anchor);

        /// <summary>
        /// Filters the three colour channels with the same float kernel; the destination alpha byte
        /// is not written.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilter32f_8u_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize dstRoiSize, float[] pKernel, IppiSize kernelSize, IppiPoint anchor);


        // Image reduction 
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiResize_8u_C1R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiSize dstRoiSize, double xFactor, double yFactor, IppiInterpolType interpolation);

        /// <summary>
        /// Resize reads srcROI out of an image of srcSize and writes dstRoiSize pixels scaled by
        /// xFactor and yFactor. For example, a 640x480 ROI with both factors 0.5 fills 320x240.
        /// Only dstRoiSize pixels are written, so it should agree with the factors.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiResize_16u_C1R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiSize dstRoiSize, double xFactor, double yFactor, IppiInterpolType interpolation);

        /// <summary>
        /// AC4 resize scales the colour channels only; destination alpha keeps its previous
        /// contents.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiResize_8u_AC4R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiSize dstRoiSize, double xFactor, double yFactor, IppiInterpolType interpolation);

        /// <summary>
        /// C4 resize treats all four bytes, alpha included, as image data.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiResize_8u_C4R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiSize dstRoiSize, double xFactor, double yFactor, IppiInterpolType interpolation);


        // IPP funktions for test image generation

        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiImageJaehne_8u_C1R(void* pDst, int DstStep, IppiSize roiSize);

        /// <summary>
        /// Fills the region with a synthetic test pattern; nothing is read, so only the destination
        /// pointer, step and size matter.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiImageJaehne_16u_C1R(void* pDst, int DstStep, IppiSize roiSize);

        /// <summary>
        /// Writes the pattern into the colour channels of a four-byte-per-pixel image.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiImageJaehne_8u_AC4R(void* pDst, int DstStep, IppiSize roiSize);

        // IPP Copy functions
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiCopy_8u_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Copies all four bytes of each pixel, alpha included, unlike the AC4 copy below, which
        /// leaves destination alpha as it was.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiCopy_8u_C4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// roiSize counts pixels while both steps count bytes, so a 100-pixel-wide float row needs
        /// steps of at least 400.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiCopy_32f_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Copies a one-channel float image into one channel of a four-channel image. pDst points
        /// at that channel's sample in the first pixel (base + 4 bytes for the second channel), and
        /// dstStep is the row step of the four-channel buffer.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiCopy_32f_C1C4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Copies the three colour channels only, keeping whatever alpha the destination already
        /// holds.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiCopy_8u_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Signed 16-bit copy; rows are 2*width bytes of data plus any padding the step includes.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiCopy_16s_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);


        // IPP Convert functions
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiConvert_16u8u_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// The 16u-to-8u conversion above saturates, so 300 becomes 255 rather than wrapping. This
        /// 8u-to-float conversion keeps values unscaled, with 255 becoming 255.0.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiConvert_8u32f_C1R(void* pSrc, int srcStep, float* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Unscaled widening: 65535 becomes 65535.0, so later float arithmetic keeps the 16-bit
        /// value range.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiConvert_16u32f_C1R(void* pSrc, int srcStep, float* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Converts the colour channels of four-byte pixels into float AC4 layout, which is sixteen
        /// bytes per pixel.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiConvert_8u32f_AC4R(void* pSrc, int srcStep, float* pDst, int dstStep, IppiSize roiSize);

        // IPP Convert functions
        // Image conversions
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiConvert_32f8u_C1R(float* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, IppRoundMode Mode);

        /// <summary>
        /// Float-to-integer conversions round with Mode and saturate at the type limits. With
        /// rounding to nearest, 70000.4f becomes 65535 and -3.0f becomes 0.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiConvert_32f16u_C1R(float* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, IppRoundMode Mode);

        /// <summary>
        /// Same rounding and saturation per colour channel; destination alpha is not written.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiConvert_32f8u_AC4R(float* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, IppRoundMode Mode);

        /// <summary>
        /// Stretches 8-bit values linearly over the full 16-bit range instead of copying them, so 0
        /// stays 0 and 255 becomes 65535, a factor of 257.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiScale_8u16u_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// The reverse mapping applied to all four channels; Hint chooses between the faster and
        /// the more accurate computation.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiScale_16u8u_C4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, IppHintAlgorithm Hint);

        /// <summary>
        /// Maps the float range [vMin, vMax] linearly onto 0..255 and saturates values outside it.
        /// With vMin 0 and vMax 2, a sample of 1.0 lands at about 128. vMax must exceed vMin.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiScale_32f8u_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, float vMin, float vMax);


        // IPP Set functions
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSet_8u_C1R(byte Value, void* pDst, int dstStep, IppiSize roiSize);


        /// <summary>
        /// C4CR writes Value into a single channel of a four-channel image. pDst points at that
        /// channel's byte in the first pixel, and the other three bytes stay unchanged.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSet_8u_C4CR(byte Value, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Fills every float sample of the region with Value; the step is still in bytes.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSet_32f_C1R(float Value, void* pDst, int dstStep, IppiSize roiSize);

        /// <summary>
        /// Value holds three fill values, one per colour channel in memory order; alpha keeps its
        /// old contents.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSet_32f_AC4R([MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] float[] Value, void* pDst, int dstStep, IppiSize roiSize);

        // IPP LUT functions
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_8u_C1R(void* pSrc,Int32 srcStep,void* pDst, Int32 dstStep, IppiSize roiSize, Int32[] pValues, Int32[]pLevels, Int32 nLevels);
        
        /// <summary>
        /// As for the 8u LUT above, pLevels and pValues each hold nLevels entries, and a pixel in
        /// [pLevels[k], pLevels[k+1]) becomes pValues[k]. With levels {0, 128, 256} and values {0,
        /// 255, 255}, the image becomes a 0/255 threshold at 128.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_16s_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize, Int32[] pValues, Int32[] pLevels, Int32 nLevels);
        
        /// <summary>
        /// nLevels holds a separate count for each colour channel, so the three channels' tables
        /// may differ in length.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_8u_AC4R(void* pSrc,Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] Values, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] Levels, Int32[] nLevels);


        /// <summary>
        /// Binds the same native ippiLUT_8u_AC4R export as the declaration above, under a different
        /// managed name. Values and Levels hold the address of one pinned table per colour channel
        /// (the marshaller cannot pass jagged arrays). The three elements match the three colour
        /// channels of an AC4 image.
        /// </summary>
        [DllImport(LibI, EntryPoint = "ippiLUT_8u_AC4R")]
        unsafe public static extern IppStatus XippiLUT_8u_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] Values, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] Levels, Int32[] nLevels);

        /// <summary>
        /// Cubic and Linear variants take the same tables but interpolate between entries instead
        /// of stepping, so the levels act as knots of a curve rather than bin edges.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_Cubic_8u_C1R(void* pSrc,Int32 srcStep, void* pDst,Int32 dstStep, IppiSize roiSize, Int32[] pValues, Int32[] pLevels, Int32 nLevels);

        /// <summary>
        /// Signed 16-bit cubic variant using the same single-channel table layout.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_Cubic_16s_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize, Int32[] pValues, Int32[] pLevels, Int32 nLevels);
        

        /// <summary>
        /// Per-channel cubic tables, passed as three addresses each, as in the AC4 LUT above.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_Cubic_8u_AC4R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] Values, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] Levels, Int32[] nLevels);

        /// <summary>
        /// Linear interpolation between knots: levels {0, 255} with values {255, 0} inverts an
        /// 8-bit image.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_Linear_8u_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize, Int32[] pValues, Int32[] pLevels, Int32 nLevels);

        /// <summary>
        /// Signed 16-bit linear variant; levels and values are given in the signed range.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_Linear_16s_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize, Int32[] pValues, Int32[] pLevels, Int32 nLevels);
        
        /// <summary>
        /// Per-channel linear tables, passed as three addresses each with three counts.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiLUT_Linear_8u_AC4R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] Values, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] Levels, Int32[] nLevels);

        // Histogram
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiHistogramEven_8u_C1R(void* pSrc, Int32 srcStep, IppiSize roiSize, Int32[] pHist, Int32[] pLevels, Int32 nLevels, Int32 lowerLevel, Int32 UpperLevel);

        /// <summary>
        /// pLevels receives nLevels boundaries spaced evenly from lowerLevel to UpperLevel, and
        /// pHist receives nLevels-1 counts, so the caller allocates both arrays at those lengths.
        /// nLevels 257 with bounds 0 and 256 gives one bin per 8-bit value.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiHistogramEven_16s_C1R(void* pSrc, Int32 srcStep, IppiSize roiSize, Int32[] pHist, Int32[] pLevels, Int32 nLevels, Int32 lowerLevel, Int32 UpperLevel);

        /// <summary>
        /// Per-channel histograms: pHist and pLevels carry three addresses of caller-owned arrays,
        /// and nLevels, LowerLevel and UpperLevel each give three per-channel values.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiHistogramEven_8u_AC4R(void* pSrc, Int32 srcStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] pHist, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] IntPtr[] pLevels, Int32[] nLevels, Int32[] LowerLevel, Int32[] UpperLevel);

        // Median 
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilterMedian_8u_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize dstRoiSize, IppiSize mask, IppiPoint anchor);

        /// <summary>
        /// Median filters need the same readable border as the convolutions: a 5x5 mask with anchor
        /// (2, 2) reads two pixels beyond each edge of dstRoiSize.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilterMedian_16s_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize dstRoiSize, IppiSize mask, IppiPoint anchor);

        /// <summary>
        /// Treats the three channels together, so each output colour is one of the input colours
        /// under the mask rather than a per-channel median; mask is chosen from the fixed
        /// IppiMaskSize values.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilterMedianColor_8u_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize dstRoiSize, IppiMaskSize mask);

        // Color convertion
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiRGBToGray_8u_AC4C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize);
        /// <summary>
        /// Grey = coeffs[0]*c0 + coeffs[1]*c1 + coeffs[2]*c2 in the channel order of memory, so
        /// for GDI+ pixels (B, G, R, A) the weights are given in B, G, R order.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiColorToGray_8u_AC4C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] float[] coeffs);


        // Filters
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilter_8u_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize dstRoiSize, Int32[] pKernel, IppiSize kernelSize,IppiPoint anchor, Int32 divisor);
               
        /// <summary>
        /// Integer-kernel convolution: the weighted sum is divided by divisor, then saturated. A
        /// 3x3 kernel of ones with divisor 9 gives a box mean, so nine pixels of 90 give 810 / 9 =
        /// 90. The divisor must not be zero.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilter_16s_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize dstRoiSize, Int32[] pKernel, IppiSize kernelSize, IppiPoint anchor, Int32 divisor);

        /// <summary>
        /// Applies the same integer kernel and divisor to each colour channel and leaves alpha
        /// alone.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilter_8u_AC4R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize dstRoiSize, Int32[] pKernel, IppiSize kernelSize, IppiPoint anchor, Int32 divisor);

        // Arithmetics
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMul_32f_C1IR(void* pSrc, Int32 srcStep, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Mul above multiplies the in-place image by pSrc pixel by pixel; MulC multiplies every
        /// pixel by one constant.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMulC_32f_C1IR(float value, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Three constants, one per colour channel, multiply the float AC4 image in place.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMulC_32f_AC4IR([MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] float[] value, float* pSrcDst, Int32 srcDstStep, IppiSize roiSize);


        // Arithmetics
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSub_32f_C1IR(float* pSrc, Int32 srcStep, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// In-place subtraction: pSrcDst becomes pSrcDst minus pSrc, pixel by pixel; the AC4 form
        /// does this for each colour channel.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSub_32f_AC4IR(float* pSrc, Int32 srcStep, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// The result is pSrc2 minus pSrc1, so swapping the two pointers negates the output.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSub_32f_C1R(void* pSrc1, Int32 src1Step, void* pSrc2, Int32 src2Step, void* pDst, Int32 dstStep, IppiSize roiSize);

        /// <summary>
        /// Writes pSrc minus the constant SubC into pDst, leaving the source unchanged.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSubC_32f_C1R(void* pSrc, Int32 srcStep, float SubC, void* pDst, Int32 dstStep, IppiSize roiSize);

        /// <summary>
        /// Adds two float images pixel by pixel into a third buffer; all three steps are in bytes.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiAdd_32f_C1R(void* pSrc1, Int32 src1Step, void* pSrc2, Int32 src2Step, void* pDst, Int32 dstStep, IppiSize roiSize);

        /// <summary>
        /// In-place addition: pSrcDst becomes pSrcDst plus pSrc.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiAdd_32f_C1IR(void* pSrc, Int32 srcStep, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Adds one constant to every float pixel in place.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiAddC_32f_C1IR(float AddC, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Divides every float pixel in place by DivC.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiDivC_32f_C1IR(float DivC, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        // Logical
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiNot_8u_C1R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize);

        /// <summary>
        /// Bitwise inversion, so each byte becomes 255 minus itself; the AC4 form leaves alpha as
        /// it was.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiNot_8u_AC4R(void* pSrc, Int32 srcStep, void* pDst, Int32 dstStep, IppiSize roiSize);

        /// <summary>
        /// Inverts a single-channel image inside its own buffer.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiNot_8u_C1IR(void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Inverts the colour channels in place, keeping alpha.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiNot_8u_AC4IR(void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// XOR with one byte: 0xFF inverts the image like Not, and 0 leaves it unchanged.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiXorC_8u_C1R(void* pSrc, Int32 srcStep, Byte value, void* pDst, Int32 dstStep, IppiSize roiSize);

        /// <summary>
        /// Same XOR applied to the buffer itself.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiXorC_8u_C1IR(Byte value, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        /// <summary>
        /// Sixteen-bit XOR, where 0xFFFF inverts every sample.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiXorC_16u_C1R(void* pSrc, Int32 srcStep, UInt16 value, void* pDst, Int32 dstStep, IppiSize roiSize);

        /// <summary>
        /// In-place form of the 16-bit XOR.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiXorC_16u_C1IR(UInt16 value, void* pSrcDst, Int32 srcDstStep, IppiSize roiSize);

        // Rotate & mirror functions
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMirror_8u_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, IppiAxis flip);
        /// <summary>
        /// flip selects horizontal, vertical or both axes through IppiAxis; the IR forms reflect
        /// the buffer onto itself.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMirror_8u_C1IR(void* pSrcDst, int srcDstStep, IppiSize roiSize, IppiAxis flip);
        /// <summary>
        /// Sixteen-bit mirror into a separate destination.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMirror_16u_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, IppiAxis flip);
        /// <summary>
        /// Sixteen-bit mirror within one buffer.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMirror_16u_C1IR(void* pSrcDst, int srcDstStep, IppiSize roiSize, IppiAxis flip);

        /// <summary>
        /// Mirrors four-byte pixels, processing the colour channels only.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMirror_8u_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize roiSize, IppiAxis flip);
        /// <summary>
        /// In-place AC4 mirror.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMirror_8u_AC4IR(void* pSrcDst, int srcDstStep, IppiSize roiSize, IppiAxis flip);

        /// <summary>
        /// Adds the shift that a rotation about (xCenter, yCenter) needs to the values already in
        /// xShift and yShift, so it can be combined with an existing translation;
        /// ippiGetRotateShift below overwrites them instead.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiAddRotateShift(double xCenter, double yCenter, double angle, ref double xShift, ref double yShift);

        /// <summary>
        /// Pass the returned xShift and yShift, together with the same angle, to ippiRotate to turn
        /// the image about the given centre.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiGetRotateShift(double xCenter, double yCenter, double angle, ref double xShift, ref double yShift);

        /// <summary>
        /// Rotates about (xCenter, yCenter) in one call. Destination pixels that map from outside
        /// srcROI are not written, so dstROI should be cleared first if a background value matters.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiRotateCenter_8u_C1R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiRect dstROI, double angle, double xCenter, double yCenter, IppiInterpolType interpolation);

        /// <summary>
        /// Sixteen-bit form of the centred rotation.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiRotateCenter_16u_C1R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiRect dstROI, double angle, double xCenter, double yCenter, IppiInterpolType interpolation);

        /// <summary>
        /// Rotates the colour channels of four-byte pixels about the given centre.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiRotateCenter_8u_AC4R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiRect dstROI, double angle, double xCenter, double yCenter, IppiInterpolType interpolation);

        /// <summary>
        /// Rotates about the origin and then moves the result by xShift and yShift; output lands
        /// only inside dstROI, which is given in destination coordinates.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiRotate_8u_C1R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiRect dstROI, double angle, double xShift, double yShift, IppiInterpolType interpolation);

        /// <summary>
        /// Sixteen-bit rotation with an explicit shift.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiRotate_16u_C1R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiRect dstROI, double angle, double xShift, double yShift, IppiInterpolType interpolation);

        /// <summary>
        /// AC4 rotation with an explicit shift.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiRotate_8u_AC4R(void* pSrc, IppiSize srcSize, int srcStep, IppiRect srcROI, void* pDst, int dstStep, IppiRect dstROI, double angle, double xShift, double yShift, IppiInterpolType interpolation);


        // Calculations
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSum_8u_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref double pSum);

        /// <summary>
        /// The sum comes back as a double through ref, so 8-bit sums of large images do not
        /// overflow. A 4000x4000 image of 255s totals 4.08e9, which exceeds Int32.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSum_32f_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref double pSum);

        /// <summary>
        /// Writes three sums, one per colour channel, into the caller's array.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiSum_8u_AC4R(void* pSrc, int srcStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] double[] sum);


        // statistics
        [DllImport(LibCV)]
        unsafe public static extern IppStatus ippiMean_StdDev_8u_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref double mean, ref double stddev);

        /// <summary>
        /// Both statistics come from the separate library named by LibCV and are written through
        /// the ref parameters.
        /// </summary>
        [DllImport(LibCV)]
        unsafe public static extern IppStatus ippiMean_StdDev_32f_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref double pMean, ref double pStdDev);

        // min & max
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMin_8u_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref byte pMin);

        /// <summary>
        /// Min and Max return the extreme sample through a ref parameter of the image's own type.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMin_32f_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref float pMin);

        /// <summary>
        /// Finds both extremes in one call; a typical use is feeding them to ippiScale_32f8u_C1R as
        /// vMin and vMax.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMinMax_32f_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref float pMin, ref float pMax);

        /// <summary>
        /// Eight-bit form returning both extremes as bytes.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMinMax_8u_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref byte pMin, ref byte pMax);

        /// <summary>
        /// Writes the smallest value of each colour channel into the three-element array.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMin_8u_AC4R(void* pSrc, int srcStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] byte[] min);

        // min & max
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMax_8u_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref byte pMax);

        /// <summary>
        /// Largest float sample, returned through ref.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMax_32f_C1R(void* pSrc, int srcStep, IppiSize roiSize, ref float pMax);

        /// <summary>
        /// Writes the largest value of each colour channel into the three-element array.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMax_8u_AC4R(void* pSrc, int srcStep, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] byte[] max);


        // Image index 
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiQualityIndex_8u32f_C1R(void* pSrc1, Int32 src1Step, void* pSrc2, Int32 src2Step, IppiSize roiSize, ref float pQualityIndex);

        /// <summary>
        /// Compares two equally sized regions and writes a single index, where 1.0 means the
        /// regions are identical.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiQualityIndex_32f_C1R(void* pSrc1, Int32 src1Step, void* pSrc2, Int32 src2Step, IppiSize roiSize, ref float pQualityIndex);
      
        /// <summary>
        /// Writes one index per colour channel into the three-element array.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiQualityIndex_8u32f_AC4R(void* pSrc, Int32 srcStep, void* pSrc2, Int32 src2Step, IppiSize roiSize, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] float[] pQualityIndex);




        // Wiener Filters
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilterWienerGetBufferSize(IppiSize dstRoiSize, IppiSize maskSize, int channels, ref int pBufferSize);

        /// <summary>
        /// Call ippiFilterWienerGetBufferSize first with the same dstRoiSize, maskSize and channel
        /// count (1 here, 3 for AC4). Allocate that many bytes and pass the result as pBuffer.
        /// noise holds one value for C1, and the source needs a border like the other filters.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilterWiener_8u_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize dstRoiSize, IppiSize maskSize, IppiPoint anchor, [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] float[] noise, void* pBuffer);
        
        /// <summary>
        /// Signed 16-bit Wiener filter; it uses the same buffer sizing with channel count 1.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilterWiener_16s_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize dstRoiSize, IppiSize maskSize, IppiPoint  anchor, [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] float[] noise, void* pBuffer);
        
        /// <summary>
        /// Three noise values, one per colour channel, and a buffer sized with channel count 3.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFilterWiener_8u_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IppiSize dstRoiSize, IppiSize maskSize, IppiPoint anchor, [MarshalAs(UnmanagedType.LPArray, SizeConst = 3)] float[] noise, void* pBuffer);

        // FFT
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFFTInitAlloc_R_32f(out IntPtr pFFTSpec, int orderX, int orderY, IppFFTFlag flag, IppHintAlgorithm hint);

        /// <summary>
        /// FFT sequence: ippiFFTInitAlloc_R_32f creates a spec for 2^orderX by 2^orderY images
        /// (orders 9 and 8 give 512x256). ippiFFTGetBufSize_R_32f gives the scratch size, the Fwd
        /// and Inv calls run with that spec and buffer, and this call releases the spec, which must
        /// not be used afterwards.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFFTFree_R_32f(IntPtr pFFTSpec);

        /// <summary>
        /// size receives the scratch byte count needed by the transforms that use this spec.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFFTGetBufSize_R_32f (IntPtr pFFTSpec, ref int size);

        /// <summary>
        /// Produces the real-to-complex spectrum in the library's packed layout, which has the same
        /// dimensions as the real input, so pDst can be a float image of equal size.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFFTFwd_RToPack_32f_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IntPtr pFFTSpec, void* pBuffer);

        /// <summary>
        /// Transforms each colour channel of a float AC4 image separately.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFFTFwd_RToPack_32f_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IntPtr pFFTSpec, void* pBuffer);

        /// <summary>
        /// Rebuilds real samples from the packed spectrum; normalisation follows the IppFFTFlag
        /// chosen at InitAlloc, for example dividing by width*height on the inverse.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFFTInv_PackToR_32f_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IntPtr pFFTSpec, void* pBuffer);

        /// <summary>
        /// Inverse transform per colour channel.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiFFTInv_PackToR_32f_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IntPtr pFFTSpec, void* pBuffer);
        
        // real input and output by DFT
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiDFTInitAlloc_R_32f(out IntPtr pFFTSpec, IppiSize roi, IppFFTFlag flag, IppHintAlgorithm hint);

        /// <summary>
        /// DFT counterparts accept any roi size, not just powers of two, and follow the same init,
        /// buffer and free sequence as the FFT.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiDFTFree_R_32f(IntPtr pFFTSpec);

        /// <summary>
        /// Scratch size for the DFT spec, in bytes.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiDFTGetBufSize_R_32f(IntPtr pFFTSpec, ref int size);

        /// <summary>
        /// Forward DFT into the same packed layout as the FFT, so MulPack works on both.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiDFTFwd_RToPack_32f_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IntPtr pFFTSpec, void* pBuffer);

        /// <summary>
        /// Forward DFT per colour channel.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiDFTFwd_RToPack_32f_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IntPtr pFFTSpec, void* pBuffer);

        /// <summary>
        /// Inverse DFT, normalised according to the flag given at InitAlloc.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiDFTInv_PackToR_32f_C1R(void* pSrc, int srcStep, void* pDst, int dstStep, IntPtr pFFTSpec, void* pBuffer);

        /// <summary>
        /// Inverse DFT per colour channel.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiDFTInv_PackToR_32f_AC4R(void* pSrc, int srcStep, void* pDst, int dstStep, IntPtr pFFTSpec, void* pBuffer);

        /// <summary>
        /// Multiplies two packed spectra as complex numbers, element by element. Running Fwd on two
        /// images, then MulPack, then Inv convolves them; roiSize is the full packed size.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMulPack_32f_C1R(void* pSrc1, Int32 src1Step, void* pSrc2, Int32 src2Step, void* pDst, Int32 dstStep, IppiSize roiSize);

        /// <summary>
        /// Packed spectrum multiplication per colour channel.
        /// </summary>
        [DllImport(LibI)]
        unsafe public static extern IppStatus ippiMulPack_32f_AC4R(void* pSrc1, Int32 src1Step, void* pSrc2, Int32 src2Step, void* pDst, Int32 dstStep, IppiSize roiSize);

    }
}
