/*
 * Blurs an image region with either a box (uniform) kernel or a Gaussian kernel built by
 * genGaussFilter. Apply builds the kernel first, then picks the method by size. Kernels up to 7
 * use IPP's direct spatial filter, with the work rect clamped so the window stays inside the
 * image. Kernels of 9 and up are convolved in the frequency domain by multiplying zero-padded FFT
 * or DFT spectra. The Parameter inner class carries the blur type and an odd kernel size and can
 * be serialized, copied and cloned. When no output is set, Apply blurs into a clone of the input
 * and then hands that clone to the input image's Copy.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Imaging;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
    #region - EXamImgFuncBlur -

    [Serializable]
    public partial class EXamImgFuncBlur : EXamImgFunc
    {
        #region Inner Types

        /// <summary>
        /// Chooses the kernel in Apply: Uniform gives equal weights, and Gauss, which is also the
        /// fallback for any other value, uses genGaussFilter.
        /// </summary>
        public enum BlurType
        {
            Uniform,
            Gauss,
        }
        #endregion

        /// <summary>
        /// Sets a fresh Parameter so Param is never null after construction; the defaults are a
        /// Gaussian blur of size 3.
        /// </summary>
        public EXamImgFuncBlur()
        {
            Param = new Parameter();
        }


        #region - ISerializable Members

        /// <summary>
        /// Deserialization constructor; all restoring is left to the base constructor, and nothing
        /// is added here.
        /// </summary>
        private EXamImgFuncBlur(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #endregion

        [Serializable]
        public class Parameter : EXamImgFunc.Parameter, ISerializable
        {
            #region Attributes

            /// <summary>
            /// Blur type chosen by Apply's switch.
            /// </summary>
            private BlurType myType;
            /// <summary>
            /// Kernel edge length, kept odd by the KernelSize setter so the kernel has a centre
            /// pixel.
            /// </summary>
            private int myKernelSize;
            #endregion
            #region Properties

            public BlurType Type
            {
                get
                {
                    return myType;
                }
                set
                {
                    myType = value;
                }
            }
            public int KernelSize
            {
                get
                {
                    return myKernelSize;
                }
                set
                {
                    // An even value is lowered by one, so 4 becomes 3 and 6 becomes 5, while 7
                    // stays 7.
                    myKernelSize = (value % 2 > 0) ? value : value - 1;
                }
            }

            #endregion

            /// <summary>
            /// Defaults to a Gaussian blur with a 3x3 kernel.
            /// </summary>
            public Parameter()
            {
                myType = BlurType.Gauss;
                myKernelSize = 3;
            }

            #region - ISerializable Members

            /// <summary>
            /// Reads the stored fields directly, so a serialized size is not passed through the
            /// odd-rounding setter.
            /// </summary>
            private Parameter(SerializationInfo info, StreamingContext context)
            {
                myType = (BlurType)info.GetInt32("Type");
                myKernelSize = info.GetInt32("KernelSize");
            }

            /// <summary>
            /// Writes both fields under the same keys the deserialization constructor reads; the
            /// enum is stored as its value and read back as an Int32.
            /// </summary>
            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Type", myType);
                info.AddValue("KernelSize", myKernelSize);
            }


            #endregion

            public override void Copy(EXamImgFunc.Parameter From)
            {
                // Only an exact type match is copied, so a subclass instance is also ignored and
                // leaves this object unchanged.
                if (From.GetType() != this.GetType())
                {
                    return;
                }

                Parameter FromParam = From as Parameter;

                myType = FromParam.Type;
                myKernelSize = FromParam.KernelSize;
            }

            /// <summary>
            /// Builds a default Parameter and overwrites both fields through Copy, giving an
            /// independent object of the same type and values.
            /// </summary>
            public override EXamImgFunc.Parameter Clone()
            {
                Parameter Clone = new Parameter();
                Clone.Copy(this);

                return Clone;
            }
        }

        public Parameter Param
        {
            get
            {
                // Returns null if myParam holds some other Parameter type, because of the as cast.
                return myParam as Parameter;
            }
            set
            {
                myParam = value;
            }
        }

        /// <summary>
        /// Needs an input with an image and a non-empty rect, and otherwise returns without doing
        /// anything. The output is written in place through locked bits, and the input is only
        /// read, except for the temporary sign flip in the 16-bit direct path.
        /// </summary>
        public override unsafe void Apply()
        {
            base.Apply();

            if (myInputs[0] == null
                || myInputs[0].image == null
                || myInputs[0].rect.Width == 0
                || myInputs[0].rect.Height == 0)
            {
                return;
            }

            EXamImage Clone = null;

            // With no output slot, the blur goes into a clone covering the same rect, and the
            // clone is handed back to the input at the end.
            if (myOutputs[0] == null)
            {
                Clone = myInputs[0].image.Clone();
                myOutputs[0] = new FuncImageRect(Clone, myInputs[0].rect);
            }

            // Every branch below replaces this placeholder, and it also supplies kernelSize and
            // anchor for the rest of the method.
            float[] KernelFilter = new float[1];
            IPP.IppiSize kernelSize;
            IPP.IppiPoint anchor;
            switch (Param.Type)
            {
                case BlurType.Uniform:
                    {
                        KernelFilter = genUniformFilter(Param.KernelSize, out kernelSize, out anchor);

                        break;
                    }
                case BlurType.Gauss:
                default:
                    {
                        // The Gaussian sigma is a quarter of the kernel size, so size 9 gives
                        // 2.25. KernelLen is passed by ref, but it is not read afterwards, and the
                        // size comes back through kernelSize.
                        int KernelLen = Param.KernelSize;
                        KernelFilter = genGaussFilter(KernelLen / 4.0f, ref KernelLen, out kernelSize, out anchor);

                        break;
                    }
            }

            // KernelSize is odd, so 9 is the smallest size that takes the frequency-domain path;
            // 3, 5 and 7 use the direct filter.
            if (Param.KernelSize > 8)    // use fft algorithm
            {
                #region FFT
                bool bFFT = false;
                int wlog2 = -1, hlog2 = -1;
                // Each loop counts right shifts until the value is zero, minus one, which is
                // floor(log2). A width of 512 shifts 10 times and gives wlog2 = 9.
                int w = myInputs[0].rect.Width; while (w != 0) { w >>= 1; wlog2++; }
                int h = myInputs[0].rect.Height; while (h != 0) { h >>= 1; hlog2++; }

                // The rect is padded by the kernel size with zeros, so the circular convolution of
                // the transform does not wrap the image's far edge onto its near edge.
                IPP.IppiSize srcSize = new IPP.IppiSize(myInputs[0].rect.Width + kernelSize.width,
                                                           myInputs[0].rect.Height + kernelSize.height);
                // Only the rect's own pixels are converted into the padded buffer; the rest stays
                // zero.
                IPP.IppiSize ConvSize = new IPP.IppiSize(myInputs[0].rect.Width,
                                                           myInputs[0].rect.Height);
                // The result is written over the part of ConvSize that the output rect holds.
                IPP.IppiSize OutSize = new IPP.IppiSize(Math.Min(ConvSize.width, myOutputs[0].rect.Width), Math.Min(ConvSize.height, myOutputs[0].rect.Height));
                EXamImageData SI = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
                EXamImageData DI = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);

                try
                {
                    IntPtr pFFTSpec = IntPtr.Zero;
                    IntPtr pDFTSpec = IntPtr.Zero;
                    void* pBuffer = null;

                    int bufSize = 0;
                    // The fast power-of-two FFT is used only when both padded dimensions equal 2
                    // raised to the floor log2 of the rect's dimensions; any other size uses the
                    // general DFT.
                    if (srcSize.width == (1 << wlog2) && srcSize.height == (1 << hlog2))
                    {
                        bFFT = true;
                        // With IPP_FFT_DIV_INV_BY_N the inverse transform divides by the element
                        // count, so forward then inverse returns the original scale without extra
                        // normalising.
                        IPP.ippi.ippiFFTInitAlloc_R_32f(out pFFTSpec, wlog2, hlog2, IPP.IppFFTFlag.IPP_FFT_DIV_INV_BY_N, IPP.IppHintAlgorithm.ippAlgHintFast);
                        IPP.ippi.ippiFFTGetBufSize_R_32f(pFFTSpec, ref bufSize);
                    }
                    else
                    {
                        IPP.ippi.ippiDFTInitAlloc_R_32f(out pDFTSpec, srcSize, IPP.IppFFTFlag.IPP_FFT_DIV_INV_BY_N, IPP.IppHintAlgorithm.ippAlgHintFast);
                        IPP.ippi.ippiDFTGetBufSize_R_32f(pDFTSpec, ref bufSize);
                    }

                    // The transform's work buffer is allocated as a byte block of bufSize, and it
                    // is shared by every forward and inverse call below.
                    if (bufSize > 0)
                    {
                        int dummy = 0;
                        pBuffer = IPP.ippi.ippiMalloc_8u_C1(bufSize, 1, ref dummy);
                    }

                    if (myInputs[0].image.Info.Type == EXamImage.ImageType.Pal8Bit
                        || myInputs[0].image.Info.Type == EXamImage.ImageType.Gray16Bit)
                    {
                        // Pitch is overwritten by each allocation; all four buffers have the same
                        // size, and one Pitch is used for all of them.
                        int Pitch = 0;
                        float* pMData = IPP.ippi.ippiMalloc_32f_C1(srcSize.width, srcSize.height, ref Pitch);
                        float* pMDataInput = IPP.ippi.ippiMalloc_32f_C1(srcSize.width, srcSize.height, ref Pitch);
                        float* pMFilter = IPP.ippi.ippiMalloc_32f_C1(srcSize.width, srcSize.height, ref Pitch);
                        float* pMFilterInput = IPP.ippi.ippiMalloc_32f_C1(srcSize.width, srcSize.height, ref Pitch);

                        // The padding must be zero for the convolution, so every buffer is cleared
                        // before data or kernel are copied in.
                        IPP.ippi.ippiSet_32f_C1R(0.0f, pMData, Pitch, srcSize);
                        IPP.ippi.ippiSet_32f_C1R(0.0f, pMDataInput, Pitch, srcSize);
                        IPP.ippi.ippiSet_32f_C1R(0.0f, pMFilter, Pitch, srcSize);
                        IPP.ippi.ippiSet_32f_C1R(0.0f, pMFilterInput, Pitch, srcSize);

                        switch (myInputs[0].image.Info.Type)
                        {
                            case EXamImage.ImageType.Pal8Bit:
                                IPP.ippi.ippiConvert_8u32f_C1R((byte*)SI.DataPtr, SI.Pitch, pMData, Pitch, ConvSize);
                                break;
                            case EXamImage.ImageType.Gray16Bit:
                                IPP.ippi.ippiConvert_16u32f_C1R(SI.DataPtr, SI.Pitch, pMData, Pitch, ConvSize);
                                break;
                        }

                        if (bFFT)
                        {
                            IPP.ippi.ippiFFTFwd_RToPack_32f_C1R(pMData, Pitch, pMDataInput, Pitch, pFFTSpec, pBuffer);
                        }
                        else
                        {
                            IPP.ippi.ippiDFTFwd_RToPack_32f_C1R(pMData, Pitch, pMDataInput, Pitch, pDFTSpec, pBuffer);
                        }

                        // The kernel is copied into the top-left corner of a zero buffer of the
                        // padded size, so it can be transformed to the same spectrum size as the
                        // image.
                        fixed (float* pKernelFilter = &KernelFilter[0])
                        {
                            IPP.ippi.ippiCopy_32f_C1R(pKernelFilter, kernelSize.width * sizeof(float), pMFilter, Pitch, kernelSize);
                            if (bFFT)
                            {
                                IPP.ippi.ippiFFTFwd_RToPack_32f_C1R(pMFilter, Pitch, pMFilterInput, Pitch, pFFTSpec, pBuffer);
                            }
                            else
                            {
                                IPP.ippi.ippiDFTFwd_RToPack_32f_C1R(pMFilter, Pitch, pMFilterInput, Pitch, pDFTSpec, pBuffer);
                            }
                        }

                        // Multiplying the packed spectra element by element is the same as
                        // convolving the image with the kernel; the product goes into pMFilter,
                        // which is free after its transform.
                        IPP.ippi.ippiMulPack_32f_C1R(pMDataInput, Pitch, pMFilterInput, Pitch, pMFilter, Pitch, srcSize);

                        if (bFFT)
                        {
                            IPP.ippi.ippiFFTInv_PackToR_32f_C1R(pMFilter, Pitch, pMData, Pitch, pFFTSpec, pBuffer);
                        }
                        else
                        {
                            IPP.ippi.ippiDFTInv_PackToR_32f_C1R(pMFilter, Pitch, pMData, Pitch, pDFTSpec, pBuffer);
                        }

                        // The convolution result is shifted down and right by the anchor, and
                        // stepping in by anchor columns and rows lines each output pixel up with
                        // the kernel centre.
                        byte* DataPtr = (byte*)pMData;
                        DataPtr += anchor.x * sizeof(float) + anchor.y * Pitch;

                        switch (myInputs[0].image.Info.Type)
                        {
                            case EXamImage.ImageType.Pal8Bit:
                                // ippRndNear rounds to the nearest integer when converting back to
                                // the output's sample type.
                                IPP.ippi.ippiConvert_32f8u_C1R((float*)DataPtr, Pitch, DI.DataPtr, DI.Pitch, OutSize, IPP.IppRoundMode.ippRndNear);
                                break;
                            case EXamImage.ImageType.Gray16Bit:
                                IPP.ippi.ippiConvert_32f16u_C1R((float*)DataPtr, Pitch, DI.DataPtr, DI.Pitch, OutSize, IPP.IppRoundMode.ippRndNear);
                                break;
                        }

                        IPP.ippi.ippiFree((void*)pMData);
                        IPP.ippi.ippiFree((void*)pMDataInput);
                        IPP.ippi.ippiFree((void*)pMFilter);
                        IPP.ippi.ippiFree((void*)pMFilterInput);

                        if (bFFT)
                        {
                            IPP.ippi.ippiFFTFree_R_32f(pFFTSpec);
                        }
                        else
                        {
                            IPP.ippi.ippiDFTFree_R_32f(pDFTSpec);
                        }
                    }
                    else
                    {
                        // Every other image type is treated as four 8-bit channels with the alpha
                        // channel skipped (AC4), and the float buffers hold four floats per pixel.
                        int Pitch = 0;
                        float* pMData = IPP.ippi.ippiMalloc_32f_AC4(srcSize.width, srcSize.height, ref Pitch);
                        float* pMDataInput = IPP.ippi.ippiMalloc_32f_AC4(srcSize.width, srcSize.height, ref Pitch);
                        float* pMFilter = IPP.ippi.ippiMalloc_32f_AC4(srcSize.width, srcSize.height, ref Pitch);
                        float* pMFilterInput = IPP.ippi.ippiMalloc_32f_AC4(srcSize.width, srcSize.height, ref Pitch);

                        // The AC4 set takes three values, one per colour channel; the fourth
                        // channel is left alone.
                        float[] Zeros = new float[] { 0.0f, 0.0f, 0.0f };
                        IPP.ippi.ippiSet_32f_AC4R(Zeros, pMData, Pitch, srcSize);
                        IPP.ippi.ippiSet_32f_AC4R(Zeros, pMDataInput, Pitch, srcSize);
                        IPP.ippi.ippiSet_32f_AC4R(Zeros, pMFilter, Pitch, srcSize);
                        IPP.ippi.ippiSet_32f_AC4R(Zeros, pMFilterInput, Pitch, srcSize);

                        IPP.ippi.ippiConvert_8u32f_AC4R(SI.DataPtr, SI.Pitch, pMData, Pitch, ConvSize);

                        if (bFFT)
                        {
                            IPP.ippi.ippiFFTFwd_RToPack_32f_AC4R(pMData, Pitch, pMDataInput, Pitch, pFFTSpec, pBuffer);
                        }
                        else
                        {
                            IPP.ippi.ippiDFTFwd_RToPack_32f_AC4R(pMData, Pitch, pMDataInput, Pitch, pDFTSpec, pBuffer);
                        }

                        fixed (float* pKernelFilter = &KernelFilter[0])
                        {
                            // The same single-channel kernel is copied into the float channels at
                            // byte offsets 0, 4 and 8, so each colour channel is convolved with
                            // the same weights.
                            IPP.ippi.ippiCopy_32f_C1C4R(pKernelFilter, kernelSize.width * sizeof(float), pMFilter, Pitch, kernelSize);
                            IPP.ippi.ippiCopy_32f_C1C4R(pKernelFilter, kernelSize.width * sizeof(float), (float*)((byte*)pMFilter + 4), Pitch, kernelSize);
                            IPP.ippi.ippiCopy_32f_C1C4R(pKernelFilter, kernelSize.width * sizeof(float), (float*)((byte*)pMFilter + 8), Pitch, kernelSize);

                            if (bFFT)
                            {
                                IPP.ippi.ippiFFTFwd_RToPack_32f_AC4R(pMFilter, Pitch, pMFilterInput, Pitch, pFFTSpec, pBuffer);
                            }
                            else
                            {
                                IPP.ippi.ippiDFTFwd_RToPack_32f_AC4R(pMFilter, Pitch, pMFilterInput, Pitch, pDFTSpec, pBuffer);
                            }
                        }

                        IPP.ippi.ippiMulPack_32f_AC4R(pMDataInput, Pitch, pMFilterInput, Pitch, pMFilter, Pitch, srcSize);

                        if (bFFT)
                        {
                            IPP.ippi.ippiFFTInv_PackToR_32f_AC4R(pMFilter, Pitch, pMData, Pitch, pFFTSpec, pBuffer);
                        }
                        else
                        {
                            IPP.ippi.ippiDFTInv_PackToR_32f_AC4R(pMFilter, Pitch, pMData, Pitch, pDFTSpec, pBuffer);
                        }

                        byte* DataPtr = (byte*)pMData;
                        // An AC4 pixel spans four floats, so the anchor column offset is scaled by
                        // 4 as well as by sizeof(float).
                        DataPtr += anchor.x * sizeof(float) * 4 + anchor.y * Pitch;

                        IPP.ippi.ippiConvert_32f8u_AC4R((float*)DataPtr, Pitch, DI.DataPtr, DI.Pitch, OutSize, IPP.IppRoundMode.ippRndNear);

                        IPP.ippi.ippiFree((void*)pMData);
                        IPP.ippi.ippiFree((void*)pMDataInput);
                        IPP.ippi.ippiFree((void*)pMFilter);
                        IPP.ippi.ippiFree((void*)pMFilterInput);

                        if (bFFT)
                        {
                            IPP.ippi.ippiFFTFree_R_32f(pFFTSpec);
                        }
                        else
                        {
                            IPP.ippi.ippiDFTFree_R_32f(pDFTSpec);
                        }
                    }

                    // The shared work buffer is freed only after both image branches have finished
                    // with it.
                    if (pBuffer != null)
                    {
                        IPP.ippi.ippiFree(pBuffer);
                    }
                }
                catch
                {
                }

                // Both images are unlocked after the try block, so they are released whether or
                // not a call inside it threw.
                myInputs[0].image.UnlockBits(ref SI);
                myOutputs[0].image.UnlockBits(ref DI);
                #endregion
            }
            else
            {
                #region Filter
                // The direct filter reads a full kernel window around each output pixel. The rects
                // are clamped so the window stays inside the image: X is at least anchor.x, and
                // the right edge leaves kernelSize.width - anchor.x - 1 columns. For example, a
                // 512-wide image with kernel 5 and anchor 2 computes X from 2 up to 509. Pixels
                // outside the clamped rect are not written.
                Rectangle ComputeInRect = myInputs[0].rect;
                Rectangle ComputeOutRect = myOutputs[0].rect;
                ComputeInRect.X = Math.Max(anchor.x, ComputeInRect.X);
                ComputeInRect.Width = Math.Min(myInputs[0].image.Info.Width - (kernelSize.width - anchor.x - 1), myInputs[0].rect.Right) - ComputeInRect.X;
                ComputeInRect.Y = Math.Max(anchor.y, ComputeInRect.Y);
                ComputeInRect.Height = Math.Min(myInputs[0].image.Info.Height - (kernelSize.height - anchor.y - 1), myInputs[0].rect.Bottom) - ComputeInRect.Y;

                ComputeOutRect.X = Math.Max(anchor.x, ComputeOutRect.X);
                ComputeOutRect.Width = Math.Min(myOutputs[0].image.Info.Width - (kernelSize.width - anchor.x - 1), myOutputs[0].rect.Right) - ComputeOutRect.X;
                ComputeOutRect.Y = Math.Max(anchor.y, ComputeOutRect.Y);
                ComputeOutRect.Height = Math.Min(myOutputs[0].image.Info.Height - (kernelSize.height - anchor.y - 1), myOutputs[0].rect.Bottom) - ComputeOutRect.Y;

                EXamImageData SI = myInputs[0].image.LockBits(EXamImage.LockMode.Read, ComputeInRect);
                EXamImageData DI = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, ComputeOutRect);

                // The filter runs over the overlap of the clamped input and output rects, so
                // neither locked area is overrun.
                IPP.IppiSize DstSize = new IPP.IppiSize(Math.Min(ComputeInRect.Width, ComputeOutRect.Width), Math.Min(ComputeInRect.Height, ComputeOutRect.Height));

                try
                {
                    switch (myInputs[0].image.Info.Type)
                    {
                        case EXamImage.ImageType.Pal8Bit:
                            IPP.ippi.ippiFilter32f_8u_C1R((byte*)SI.DataPtr, SI.Pitch, (byte*)DI.DataPtr, DI.Pitch, DstSize, KernelFilter, kernelSize, anchor);
                            break;
                        case EXamImage.ImageType.Gray16Bit:
                            // ippiFilter32f_16s works on signed 16-bit samples. XOR with 32768
                            // flips the top bit, which maps unsigned 0..65535 onto signed
                            // -32768..32767 in the same order. The source is flipped, filtered and
                            // flipped back, and the result is flipped into unsigned form. The
                            // source is flipped with the kernel's border around DstSize, which the
                            // filter reads too.
                            byte* Border = SI.DataPtr == null ? null : (byte*)SI.DataPtr - anchor.y * SI.Pitch - anchor.x * 2;
                            // The flipped area is the destination plus the kernel's border: a
                            // 100x100 DstSize with a 5x5 kernel flips 104x104 samples.
                            IPP.IppiSize BorderSize = new IPP.IppiSize(DstSize.width + kernelSize.width - 1, DstSize.height + kernelSize.height - 1);
                            IPP.ippi.ippiXorC_16u_C1IR(32768, (void*)Border, SI.Pitch, BorderSize);
                            IPP.ippi.ippiFilter32f_16s_C1R(SI.DataPtr, SI.Pitch, DI.DataPtr, DI.Pitch, DstSize, KernelFilter, kernelSize, anchor);
                            IPP.ippi.ippiXorC_16u_C1IR(32768, (void*)Border, SI.Pitch, BorderSize);
                            IPP.ippi.ippiXorC_16u_C1IR(32768, DI.DataPtr, DI.Pitch, DstSize);
                            break;
                        // RGB32 is filtered per colour channel with alpha skipped; an image type
                        // not listed in this switch is left unchanged.
                        case EXamImage.ImageType.RGB32:
                            IPP.ippi.ippiFilter32f_8u_AC4R((byte*)SI.DataPtr, SI.Pitch, (byte*)DI.DataPtr, DI.Pitch, DstSize, KernelFilter, kernelSize, anchor);
                            break;
                    }
                }
                catch (Exception e)
                {
                    String Dummy = e.Message;
                }

                myInputs[0].image.UnlockBits(ref SI);
                myOutputs[0].image.UnlockBits(ref DI);
                #endregion
            }

            // In the clone case, the blurred clone is passed to the input image's Copy, and the
            // output slot is reset so later calls clone again.
            if (Clone != null)
            {
                myInputs[0].image.Copy(Clone);
                myOutputs[0] = null;
            }
        }

        /// <summary>
        /// Builds a square KernelLen x KernelLen box kernel whose anchor is the centre. For
        /// KernelLen 3, size is 3x3, the anchor is (1,1), and each of the 9 weights is 1/9. The
        /// weights sum to 1, so overall brightness is kept.
        /// </summary>
        private float[] genUniformFilter(int KernelLen, out IPP.IppiSize size, out IPP.IppiPoint anchor)
        {
            size.width = size.height = KernelLen;
            anchor.x = anchor.y = (KernelLen - 1) / 2;

            float[] uni;
            int I = 0;
            int Len = KernelLen * KernelLen;
            uni = new float[Len];
            for (I = 0; I < KernelLen * KernelLen; I++)
            {
                uni[I] = 1.0f / Len;
            }
            return uni;
        }
    }

    #endregion
}
