/*
 * Applies brightness, contrast and gamma to one image through a lookup table built by
 * GetLevelsAndValues. For 8-bit palette and 16-bit gray images with OnlyPalette set, only the
 * palette is rewritten. It is rebuilt from a snapshot of the source palette so that repeated
 * applies do not compound. Otherwise any snapshot is restored onto the output, then every pixel in
 * the input rectangle is mapped with an IPP LUT call. A missing output slot makes the work happen
 * on a clone that is copied back into the input and then disposed.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using IPP;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable]
	public class EXamImgFuncBCG : EXamImgFunc, ISerializable
	{
		#region class Parameter

		/// <summary>
		/// Brightness and contrast act as fractions of the value range and Gamma as a power-of-ten
		/// exponent, as GetLevelsAndValues uses them. Only these three are serialized, copied and
		/// cloned; OnlyPalette and ExcludeMinMax are not carried over.
		/// </summary>
		[Serializable]
		new public class Parameter : EXamImgFunc.Parameter, ISerializable
		{
			private double myBrightness;
			private double myContrast;
			private double myGamma;
			private bool myOnlyPalette;
			private bool myExcludeMinMax;
			

			public double Brightness
			{
				get { return myBrightness;}
				set { myBrightness = value;}
			}
			public double Contrast
			{
				get { return myContrast;}
				set { myContrast = value;}
			}
			public double Gamma
			{
				get { return myGamma;}
				set { myGamma = value;}
			}public bool OnlyPalette
			{
				get { return myOnlyPalette;}
				set { myOnlyPalette = value;}
			}
			public bool ExcludeMinMax
			{
				get { return myExcludeMinMax;}
				set { myExcludeMinMax = value;}
			}

			
			public Parameter(){	}
			private Parameter(SerializationInfo info, StreamingContext context)
			{
				myBrightness = info.GetDouble("Brightness");
				myContrast = info.GetDouble("Contrast");
				myGamma = info.GetDouble("Gamma");
			}
			public override void GetObjectData( SerializationInfo info, StreamingContext context )
			{
				info.AddValue("Brightness", myBrightness);
				info.AddValue("Contrast", myContrast);
				info.AddValue("Gamma", myGamma);
			}
			public Parameter(double B, double C, double G)
			{
				myBrightness = B;
				myContrast = C;
				myGamma = G;
			}
			public override void Copy(EXamImgFunc.Parameter From)
			{
				if(From.GetType() != this.GetType())
					return;

				myBrightness = ((EXamImgFuncBCG.Parameter) From).Brightness;
				myContrast = ((EXamImgFuncBCG.Parameter) From).Contrast;
				myGamma = ((EXamImgFuncBCG.Parameter) From).Gamma;
			}
			public override EXamImgFunc.Parameter Clone()
			{
				return new EXamImgFuncBCG.Parameter(myBrightness, myContrast, myGamma);
			}
		};
		#endregion class Parameter
		#region private members
		/// <summary>
		/// Snapshot of the source palette. It is null until palette-only mode first runs, and again
		/// after a pixel apply restores it.
		/// </summary>
		private System.Drawing.Imaging.ColorPalette myPalInput;
		#endregion
		#region overides InputPins / OutputPins
		public override int InputPins	{ get { return 1; } }
		public override int OutputPins	{ get { return 1; } }
		#endregion overides InputPins / OutputPins
		#region construction/destruction
		public EXamImgFuncBCG()
		{
			Param = new EXamImgFuncBCG.Parameter();
		}
		private EXamImgFuncBCG(SerializationInfo info, StreamingContext context) : base(info, context){}
		#endregion construction/destruction
		#region properties
		public EXamImgFuncBCG.Parameter Param 
		{
			get { return myParam as EXamImgFuncBCG.Parameter; }
			set { myParam = value; }
		}
		#endregion
		#region procedures override Apply
		public override unsafe void Apply()
		{
			if (myInputs[0] == null ||
				myInputs[0].image == null ||
				myInputs[0].image.Info == null ||
				myInputs[0].rect.Width == 0 ||
				myInputs[0].rect.Height == 0)
				return;

			EXamImage tempImage = null;
			if (myOutputs[0] == null)
			{
				tempImage = myInputs[0].image.Clone();
				myOutputs[0] = new FuncImageRect(tempImage, myInputs[0].rect);
			}

			// In this branch the pixels stay as they are and only the colour table changes.
			if( Param.OnlyPalette && 
				(myInputs[0].image.Info.Type == EXamImage.ImageType.Pal8Bit || 
				 myInputs[0].image.Info.Type == EXamImage.ImageType.Gray16Bit)
				)
			{
				// The source palette is captured before the first application and again after a
				// pixel apply restored it, so repeated applies start from it instead of compounding.
				if(!Applied || myPalInput == null)
					myPalInput = myInputs[0].image.Info.Colors;
				DoApplyPalOnly();
				// copy to result
				if(tempImage != null)
				{
					myInputs[0].image.Copy(tempImage);
					myOutputs[0].image = null;
					myOutputs[0] = null;
					tempImage.Dispose();
				}
				// base.Apply sets Applied only at the end, so the check above tells whether an
				// earlier apply happened.
				base.Apply();
				return;
			}
			//in case palette only is disbaled
			if(!Param.OnlyPalette && 
				(myInputs[0].image.Info.Type == EXamImage.ImageType.Pal8Bit || 
				 myInputs[0].image.Info.Type == EXamImage.ImageType.Gray16Bit)
				)
			{
				// Leaving palette-only mode puts the unchanged source palette back on the output
				// before the pixels are mapped.
				if(myPalInput != null)
				{
					myOutputs[0].image.SetColorTable(myPalInput);
					myPalInput = null;
				}
			}
			int cMax = 255,
				cMin = 0;
			int iLevels;

			if(myInputs[0].image.Info.Type == EXamImage.ImageType.Gray16Bit)
			{
				cMin = -32768;
				cMax = 32767;
			}
			// The table has one entry per possible value: 256 for 8-bit and 65536 for 16-bit gray.
			iLevels = (cMax-cMin+1);
			int[] pValues = new int[iLevels];
			int[] rValues  = new int[iLevels];
			GetLevelsAndValues(cMin, cMax, iLevels, pValues, rValues);
			EXamImageData sIn = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
			EXamImageData sOut = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);
			IPP.IppiSize roi = new IPP.IppiSize(System.Math.Min(myInputs[0].rect.Width, myOutputs[0].rect.Width),
												System.Math.Min(myInputs[0].rect.Height, myOutputs[0].rect.Height));
			try
			{
				switch(myInputs[0].image.Info.Type)
				{
				case EXamImage.ImageType.Pal8Bit:
					// pValues hold the identity levels and rValues the mapped outputs, as filled
					// by GetLevelsAndValues.
					ippi.ippiLUT_8u_C1R(sIn.DataPtr, sIn.Pitch, 
						sOut.DataPtr, sOut.Pitch, roi,
						rValues, pValues, iLevels);
					break;
				case EXamImage.ImageType.Gray16Bit:
					// The same sign-bit flip as in the levels function lets the signed table apply
					// to unsigned data.
					IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sIn.DataPtr, sIn.Pitch, roi );
					IPP.ippi.ippiLUT_16s_C1R(sIn.DataPtr, sIn.Pitch, 
						sOut.DataPtr, sOut.Pitch, roi,
						rValues, pValues, iLevels);
					IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sIn.DataPtr, sIn.Pitch, roi );
					IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sOut.DataPtr, sOut.Pitch, roi );
						
					break;
				case EXamImage.ImageType.RGB32:
					unsafe
					{
						fixed (int* fixR = &rValues[0], fixP = &pValues[0])
						{
							IntPtr[] dRValues = new IntPtr[] {(IntPtr) fixR, (IntPtr) fixR, (IntPtr) fixR};
							IntPtr[] dPValues = new IntPtr[] {(IntPtr) fixP, (IntPtr) fixP, (IntPtr) fixP};
							int[] dNValues = new int[] {iLevels, iLevels, iLevels};
							ippi.ippiLUT_8u_AC4R(sIn.DataPtr, sIn.Pitch, 
								sOut.DataPtr, sOut.Pitch, roi,
								dRValues, dPValues, dNValues);
						}
					}
					break;
				default:
					break;
				}//switch
			}
			catch(System.Exception)
			{
			}
			finally
			{
				myInputs[0].image.UnlockBits(ref sIn);
				myOutputs[0].image.UnlockBits(ref sOut);
				// copy to result
				if(tempImage != null)
				{
					myInputs[0].image.Copy(tempImage);
					myOutputs[0].image = null;
					myOutputs[0] = null;
					tempImage.Dispose();
				}
			}
			base.Apply();
		}
		#endregion
		#region private procedures
		/// <summary>
		/// Maps the R, G and B of every source palette entry through a 0..255 table, for 16-bit
		/// gray too, and writes the results into the output's palette.
		/// </summary>
		private void DoApplyPalOnly()
		{
			int cMax = 255,
				cMin = 0;
			int iLevels = cMax-cMin+1;
			int[] pValues = new int[iLevels];
			int[] rValues = new int[iLevels];

			GetLevelsAndValues(cMin, cMax, iLevels, pValues, rValues);
			ColorPalette targetPal = myOutputs[0].image.Info.Colors;

			Color pIn;
			bool bExcludeMinMax = Param.ExcludeMinMax;

			for(int i = cMin; i <= cMax; i++)
			{
				pIn = myPalInput.Entries[i];
				// With ExcludeMinMax, the first and last entries keep the output's current
				// colours. Any channel mapped to 0 or 255 takes that channel from those end
				// entries instead.
				if(bExcludeMinMax)
				{
					if( i <= cMin || i >= cMax)
					{
						continue;
					}
					int r = rValues[pIn.R],
						g = rValues[pIn.G],
						b = rValues[pIn.B];
					if(rValues[pIn.R] == 0)
						r = targetPal.Entries[  cMin ].R;
					if(rValues[pIn.R] == cMax)
						r = targetPal.Entries[ cMax ].R;
		
					if(rValues[pIn.G] == 0)
						g = targetPal.Entries[  cMin ].G;
					if(rValues[pIn.G] == cMax)
						g = targetPal.Entries[ cMax ].G;
		
					if(rValues[pIn.B] == 0)
						b = targetPal.Entries[  cMin ].B;
					if(rValues[pIn.B] == cMax)
						b = targetPal.Entries[ cMax ].B;

					targetPal.Entries[ i ] = Color.FromArgb(r, g, b);
				}
				else
				{
					targetPal.Entries[ i ] = Color.FromArgb(rValues[pIn.R], rValues[pIn.G], rValues[pIn.B]);
				}
			}
			myOutputs[0].image.SetColorTable(targetPal);
		}

		/// <summary>
		/// Fills Levels with each value from Min to Max, and Values with its mapped output clamped
		/// to Min..Max. The input span l0..l1 maps linearly onto l2..l3, and Brightness moves l2 up
		/// and l1 down by Brightness*nLevels. For example, Brightness 0.1 on 8-bit shifts every
		/// value up by 25.6. Positive contrast narrows the input span: 0.5 gives l0 63.75, l1
		/// 191.25 and a slope of 2. Negative contrast narrows the output span instead.
		/// </summary>
		private void GetLevelsAndValues(int Min, int Max, int nLevels, int[] Levels, int[] Values)
		{
			//levels
			double l0 = Min,
				l2 = Param.Brightness*nLevels + Min,
				l1 = Max-Param.Brightness*nLevels,
				l3 = Max,
				pt,
				m;

			//control
			if(Param.Contrast > 0)
			{
				pt = 0.5 * (l1-l0) * Param.Contrast;
				l0 = l0 + pt;
				l1 = l1 - pt;
			}
			else
			{
				pt = 0.5*(l3-l2)*Param.Contrast;
				l2 = l2 - pt;
				l3 = l3 + pt;
			}

			//compute intensities
			m = Double.MaxValue;
			if(l1-l0 > 1e-52)
			{
				m = (l3-l2)/(l1-l0);
			}
			
			//adjust for gamma
			double gamma = 1;
			// A Gamma above 0.00001 replaces the brightness and contrast result completely with
			// ((i-Min)/nLevels)^(10^Gamma). For example, Gamma 0.3 on 8-bit sends 128 to about 64.
			// A zero or negative Gamma keeps the linear mapping.
			bool bGammaOnly = (Param.Gamma > 0.00001);
			double gammaMultipl = 10;

			if(bGammaOnly)
				gamma = 1/(Math.Pow(gammaMultipl, Param.Gamma));

			double val = 0;
			for (int i = Min; i < (Max+1); i++)
			{
				// Measured from l0: for a collapsed span, an offset l2-m*l0 would be infinite and give NaN.
				pt = m*(i-l0)+l2;
				if(bGammaOnly)
				{
					val = Math.Pow((double) (i - Min) / nLevels, 1 / gamma);
					pt = (int) (val * nLevels) + Min;
				}
				Levels[i-Min] = i;
				Values[i-Min] = (int) Math.Min(Math.Max(pt, Min), Max);
			}
		}
		#endregion private procedures

	} // EXamImgFuncBCG
}
