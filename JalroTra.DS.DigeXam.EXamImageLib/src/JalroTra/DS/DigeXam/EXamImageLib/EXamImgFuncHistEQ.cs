/*
 * Equalises an image's histogram. Apply runs EXamImgFuncHistogram over the input, sums its bin
 * values into a cumulative table, and scales that table to the level range. The result is a lookup
 * table that IPP applies to 8-bit grey, signed-flipped 16-bit grey, or the three colour channels
 * of RGB32. When no output is set, the work goes into a clone of the input, which is then handed
 * back to the input image's Copy.
 */
using System;
using System.Runtime.Serialization;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
    #region - EXamImgFuncHistEQ -

    [Serializable]
    public class EXamImgFuncHistEQ : EXamImgFunc
    {
        public EXamImgFuncHistEQ()
        {
        }


        #region - ISerializable Members

        private EXamImgFuncHistEQ(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #endregion

        /// <summary>
        /// Returns without doing anything when the input, its image or its rect is empty.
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

            if (myOutputs[0] == null)
            {
                Clone = myInputs[0].image.Clone();
                myOutputs[0] = new FuncImageRect(Clone, myInputs[0].rect);
            }

            // 16-bit samples are handled as signed after the XOR below, so Levels is 65536. For
            // 8-bit data, Levels is 256.
            int MaxVal = 255;
            // The range is 0..255 by default and -32768..32767 for Gray16Bit, which matches the
            // signed form used by the 16-bit LUT.
            int MinVal = 0;
            if (myInputs[0].image.Info.Type == EXamImage.ImageType.Gray16Bit)
            {
                MinVal = -32768;
                MaxVal = 32767;
            }
            int Levels = MaxVal - MinVal + 1;

            // One bin per level, and with ExcludeMinMax false the extreme bins are counted too.
            EXamImgFuncHistogram Hist = new EXamImgFuncHistogram();
            Hist.Param.Levels = Levels;
            Hist.Param.ExcludeMinMax = false;
            Hist.SetInput(0, myInputs[0].image);
            Hist.Apply();

            // CMF[i] holds the sum of bins 0 through i, so bin values of 0.25, 0.25 and 0.5 give
            // 0.25, 0.5 and 1.0.
            double[] CMF = new double[Levels];
            CMF[0] = Hist.Param.Values[0];
            for (int index = 1; index < Levels; index++)
            {
                CMF[index] = CMF[index - 1] + Hist.Param.Values[index];
            }
            Hist = null;

            // LevelsIn lists every level in order, so each input value matches its own entry and
            // maps exactly to the LevelsOut value at the same index.
            int[] LevelsIn = new int[Levels];
            int[] LevelsOut = new int[Levels];
            // The last index Levels-1 holds MaxVal.
            for (int index = MinVal; index <= MaxVal; index++)
            {
                LevelsIn[index - MinVal] = index;
                // The output level is CMF * Levels + MinVal, clamped to the range. For 8-bit data,
                // a CMF of 0.5 gives 128.
                LevelsOut[index - MinVal] = (int)Math.Min(Math.Max(CMF[index - MinVal] * Levels + MinVal, MinVal), MaxVal);
            }
            CMF = null;

            EXamImageData SI = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
            EXamImageData DI = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);

            // The LUT covers only the overlap of the input and output rects.
            IPP.IppiSize ROI = new IPP.IppiSize(
                Math.Min(myInputs[0].rect.Width, myOutputs[0].rect.Width),
                       Math.Min(myInputs[0].rect.Height, myOutputs[0].rect.Height));

            try
            {
                switch (myInputs[0].image.Info.Type)
                {
                    case EXamImage.ImageType.Pal8Bit:
                        IPP.ippi.ippiLUT_8u_C1R((byte*)SI.DataPtr, SI.Pitch, (byte*)DI.DataPtr, DI.Pitch, ROI, LevelsOut, LevelsIn, Levels);
                        break;
                    case EXamImage.ImageType.Gray16Bit:
                        // The input is flipped to signed in place for the 16s LUT and flipped back
                        // afterwards, and then the output is flipped into unsigned form.
                        IPP.ippi.ippiXorC_16u_C1IR(32768, SI.DataPtr, SI.Pitch, ROI);
                        IPP.ippi.ippiLUT_16s_C1R(SI.DataPtr, SI.Pitch, DI.DataPtr, DI.Pitch, ROI, LevelsOut, LevelsIn, Levels);
                        IPP.ippi.ippiXorC_16u_C1IR(32768, SI.DataPtr, SI.Pitch, ROI);
                        IPP.ippi.ippiXorC_16u_C1IR(32768, DI.DataPtr, DI.Pitch, ROI);
                        break;
                    case EXamImage.ImageType.RGB32:
                        // The same table is used for all three colour channels; AC4 leaves alpha
                        // untouched.
                        fixed (int* LUTOut = &LevelsOut[0])
                        {
                            IntPtr[] LutOutArray = new IntPtr[] { (IntPtr)LUTOut, (IntPtr)LUTOut, (IntPtr)LUTOut };

                            fixed (int* LUTIn = &LevelsIn[0])
                            {
                                IntPtr[] LutInArray = new IntPtr[] { (IntPtr)LUTIn, (IntPtr)LUTIn, (IntPtr)LUTIn };

                                int[] LevelsArray = new int[] { Levels, Levels, Levels };
                                IPP.ippi.ippiLUT_8u_AC4R((byte*)SI.DataPtr, SI.Pitch, (byte*)DI.DataPtr, DI.Pitch, ROI, LutOutArray, LutInArray, LevelsArray);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }

            // Both images are unlocked after the try block, so they are released whether or not
            // the LUT call threw.
            myInputs[0].image.UnlockBits(ref SI);
            myOutputs[0].image.UnlockBits(ref DI);

            // In the clone case, the clone is passed to the input image's Copy, and the output
            // slot is reset to null.
            if (Clone != null)
            {
                myInputs[0].image.Copy(Clone);
                myOutputs[0] = null;
            }
        }
    }

    #endregion
}
