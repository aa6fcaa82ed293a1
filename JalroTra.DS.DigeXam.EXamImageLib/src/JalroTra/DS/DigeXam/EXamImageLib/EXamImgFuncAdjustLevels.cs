/*
 * Stretches or reshapes the tonal range of one image through a lookup table built from lower,
 * middle and upper levels. Apply first takes a histogram of the input rectangle with
 * EXamImgFuncHistogram. With AutoAdjust, it derives the levels from that histogram and writes them
 * back into the parameter. It then uses ApplyLinear for a piecewise-linear stretch, ApplyCubic for
 * a cubic curve through five points, or builds a per-bin gamma table itself, and applies the table
 * with IPP LUT calls on 8-bit palette, 16-bit gray or RGB32 data. Without an output slot, the work
 * is done on a clone that is copied back into the input afterwards.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using IPP;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable]
	public class EXamImgFuncAdjustLevels : EXamImgFunc, ISerializable
	{
		#region enum EnumCalculationType
		/// <summary>
		/// Selects how the levels become a curve: straight segments, a power curve bent by
		/// MidLevel, or a cubic curve through the levels.
		/// </summary>
		public enum CalculationType
		{
			Linear	= 0,
			Gamma	= 1,
			Polynom	= 2,
		};
		#endregion enum EnumCalculationType 
		#region class Parameter

		[Serializable]
		new public class Parameter : EXamImgFunc.Parameter, ISerializable
		{
			/// <summary>
			/// Levels are stored as offsets from the lowest pixel value, which is 0 for 8-bit and
			/// -32768 for 16-bit gray. ApplyLinear and ApplyCubic add that minimum back.
			/// </summary>
			private int myLowerLevel;
			private int myUpperLevel;
			private int myMidLevel;
			private CalculationType myMode;
			private bool myAutoAdjust;
			/// <summary>
			/// Number of histogram bins; 0 means one bin per possible pixel value.
			/// </summary>
			private int myLevels;
			
			public int LowerLevel
			{
				get { return myLowerLevel;}
				set { myLowerLevel = value;}
			}
			public int UpperLevel
			{
				get { return myUpperLevel;}
				set { myUpperLevel = value;}
			}
			public int MidLevel
			{
				get { return myMidLevel;}
				set { myMidLevel = value;}
			}
			public bool AutoAdjust
			{
				get { return myAutoAdjust;}
				set { myAutoAdjust = value;}
			}
			public int Levels
			{
				get { return myLevels; }
				set { myLevels = value; }
			}
			public CalculationType Type
			{
				get { return myMode;}
				set { myMode = value;}
			}
			
			public Parameter()
			{
				myLevels = 0;
			}
			private Parameter(SerializationInfo info, StreamingContext context)
			{
				myLowerLevel = info.GetInt32("LowerLevel");
				myUpperLevel = info.GetInt32("UpperLevel");
				myMidLevel = info.GetInt32("MidLevel");
				myMode = (CalculationType) info.GetInt32("Type");
				myAutoAdjust = info.GetBoolean("AutoAdjust");
				myLevels = info.GetInt32("Levels");
			}
			public override void GetObjectData( SerializationInfo info, StreamingContext context )
			{
				info.AddValue("LowerLevel", myLowerLevel);
				info.AddValue("UpperLevel", myUpperLevel);
				info.AddValue("MidLevel", myMidLevel);
				info.AddValue("Type", myMode);
				info.AddValue("AutoAdjust", myAutoAdjust);
				info.AddValue("Levels", myLevels);
			}
			/// <summary>
			/// Copies only from another AdjustLevels parameter; any other type is ignored.
			/// </summary>
			public override void Copy(EXamImgFunc.Parameter From)
			{
				if(From.GetType() != this.GetType())
					return;

				EXamImgFuncAdjustLevels.Parameter allFrom = From as EXamImgFuncAdjustLevels.Parameter;
				
				myLowerLevel = allFrom.LowerLevel;
				myUpperLevel = allFrom.UpperLevel;
				myMidLevel = allFrom.MidLevel;
				myAutoAdjust = allFrom.AutoAdjust;
				myMode = allFrom.Type;
				myLevels = allFrom.Levels;
			
			}
			public override EXamImgFunc.Parameter Clone()
			{
				EXamImgFuncAdjustLevels.Parameter result = new EXamImgFuncAdjustLevels.Parameter() ;
				result.Copy(this);
				return result;
			}
		};
		#endregion class Parameter
		#region construction/destruction
		public EXamImgFuncAdjustLevels()
		{
			Param = new EXamImgFuncAdjustLevels.Parameter();
		}
		private EXamImgFuncAdjustLevels(SerializationInfo info, StreamingContext context) : base(info, context){}
		#endregion construction/destruction
		#region properties

		public EXamImgFuncAdjustLevels.Parameter Param 
		{
			get { return myParam as EXamImgFuncAdjustLevels.Parameter; }
			set { myParam = value; }
		}

		#endregion properties 
		#region public procedures Apply()
		public override unsafe void Apply()
		{
			// Marks the function applied before any check, so Applied is true even when nothing
			// gets processed.
			base.Apply();

			if (myInputs[0] == null ||
				myInputs[0].image == null ||
				myInputs[0].rect.Width == 0 ||
				myInputs[0].rect.Height == 0 ||
				myInputs[0].image.Info == null)
				return;

			EXamImage tempImage = null;
			// With no output slot, the input is processed into a clone. The clone is later copied
			// back into the input and the slot cleared again, so the next call also works in
			// place.
			if (myOutputs[0] == null)
			{
				tempImage = myInputs[0].image.Clone();
				myOutputs[0] = new FuncImageRect(tempImage,myInputs[0].rect);
			}
			if (myOutputs[0].image.Info == null)
				return;


			int cMax = 255,
				cMin = 0;

			// The pixel range is 0..255 by default and -32768..32767 for 16-bit gray; every other
			// type keeps the 8-bit range.
			if(myInputs[0].image.Info.Type == EXamImage.ImageType.Gray16Bit)
			{
				cMin = -32768;
				cMax = 32767;
			}
			int nLevels = Param.Levels;
			// For example, Levels 0 gives 256 bins for 8-bit data and 65536 bins for 16-bit gray.
			if (nLevels == 0)
				nLevels = cMax - cMin + 1;

			//compute and get histogram output
			EXamImgFuncHistogram myHist = new EXamImgFuncHistogram();

			// ExcludeMinMax is off, so the extreme bins count in the histogram too.
			myHist.Param.Levels = nLevels;
			myHist.Param.ExcludeMinMax = false;
			myHist.SetInput(0, myInputs[0].image, myInputs[0].rect);

			myHist.Apply();

			if(myHist.Param.Values == null || myHist.Param.Values.Length <= 0)
			{
				return ;
			}

			//compute auto-adjust levels
			double[] myVal = new double[nLevels];
			// Bin 0 is not copied and stays zero in myVal.
			int cnt = 1;
			for(;cnt<nLevels;cnt++)
			{
				myVal[cnt] = myHist.Param.Values[cnt];
			}
			int lMin = Param.LowerLevel;
			int lMax = Param.UpperLevel;
			double sum = 0;


			if (Param.AutoAdjust)
			{
				switch(Param.Type)
				{
					// Linear auto-adjust sets lMin to the first bin at which the running sum from
					// the bottom passes 0.001, and lMax to the matching bin from the top. If the
					// two cross, the whole range is used.
					case CalculationType.Linear :
					{
						cnt = 0;
						for(;cnt<nLevels;cnt++)
						{
							sum += myVal[cnt];
							if(sum>0.001)
								break;
						}
						lMin = cnt;

						cnt = nLevels - 1;
						sum = 0;
						for(;cnt >= 0;cnt--)
						{
							sum += myVal[cnt];
							if(sum>0.001)
								break;
						}

						lMax = cnt;

						if(lMin > lMax)
						{
							lMin = 0;
							lMax = nLevels - 1;
						}
						// Bin indexes become level offsets through the integer bin width. For
						// example, 16-bit gray with Levels 256 has width 65536/256 = 256, so bin
						// 10 becomes 2560.
						lMin *= (cMax-cMin+1)/nLevels;
						lMax *= (cMax-cMin+1)/nLevels;


						Param.LowerLevel = lMin;
						Param.UpperLevel = lMax;
						// MidLevel is set halfway between the two levels; for example, levels 20
						// and 220 give 120.
						Param.MidLevel = Param.LowerLevel + (Param.UpperLevel - Param.LowerLevel) / 2;
					}
					break;
					case CalculationType.Polynom :
					case CalculationType.Gamma :
					{
						//find bounds
						double maxLevel = 0,
							Delta = 0;
						// Gamma and polynom auto-adjust start lMin above lMax so that a search
						// finding no bin can be detected below.
						lMax = 0;
						lMin = nLevels;

						//find max first
						for(cnt=1; cnt<nLevels-1;cnt++)
						{
							if(myVal[cnt] > maxLevel)
								maxLevel = myVal[cnt];
							else if (myVal[cnt] > Delta && myVal[cnt] < maxLevel)
							{
								Delta = myVal[cnt];
							}
						}
						maxLevel = Delta;
						for(cnt=1; cnt<nLevels-1;cnt++)
						{
							if(myVal[cnt]/maxLevel > 0.0025)
							{
								lMin = cnt;
								break;
							}
						}
						// Scanning down from the second-to-last bin, lMax becomes the highest bin
						// above the threshold.
						for(cnt=nLevels-2; cnt>=0;cnt--)
						{
							if(myVal[cnt]/maxLevel > 0.0025)
							{
								lMax = cnt;
								break;
							}
						}
						// If no bin passed, lMin is still nLevels and lMax is 0, so the inner bins
						// 1..nLevels-2 are used.
						if(lMin > lMax)
						{
							lMin = 1;
							lMax = nLevels-2;

						}

						//compute mean
						Delta = 0;
						maxLevel = 0;
						// MidLevel becomes the histogram-weighted mean bin between the bounds,
						// then is scaled like the bounds and clamped into them. For example, equal
						// counts in bins 40 and 60 give 50.
						for(cnt=lMin; cnt<=lMax; cnt++)
						{
							Delta += myVal[cnt]*cnt;
							maxLevel += myVal[cnt];
						}
						int mV = (int) (Delta/maxLevel);
						mV *= (cMax-cMin + 1) / nLevels;//back to nLevels
						lMin *=(cMax-cMin + 1) / nLevels;//back to nLevels
						lMax *=(cMax-cMin + 1) / nLevels;//back to nLevels
						//correct mean if neccessary
						mV = Math.Max(Math.Min(mV, lMax), lMin);

						Param.LowerLevel = lMin;
						Param.UpperLevel = lMax;
						Param.MidLevel = mV;
					};
					break;
					default:
						break;
				}
			}
			// A zero span would divide by zero in the gamma table, so it is widened by one. This
			// changes only the local copy, not Param.
			if(lMin == lMax)
				lMax++;

			//adjust according parameter-mode and set to output image
			//compute output values and make input/output image adjustment
			if (Param.Type == CalculationType.Polynom)
			{
				ApplyCubic();
				if(tempImage != null)
				{
					myInputs[0].image.Copy(tempImage);
					myOutputs[0] = null;
				}
				return;
			}
			if (Param.Type == CalculationType.Linear)
			{
				ApplyLinear();
				if(tempImage != null)
				{
					myInputs[0].image.Copy(tempImage);
					myOutputs[0] = null;
				}
				return;
			}
			//calculate gamma
			double s = (lMax - lMin) / 2.0;
			if(s == 0)
				s = 1;

			double m = lMin + s;
			double newM = ((double) Param.MidLevel - m) / s;
			
			double gamma = 1/Math.Pow(10, newM),
				dVal = 0,
				dIndex = 0;

			int intVal = 0,
				intIndex = 0;

			int[] levelr =  new int[nLevels];
			int[] levelp =  new int[nLevels];

			// levelr holds each bin's starting input value and levelp the output for that bin.
			// Bins whose level is below lMin map to cMin and those above lMax map to cMax.
			for(cnt=0; cnt< nLevels; cnt++)
			{
				if((double)cnt * (cMax-cMin+1) / nLevels < lMin)
				{
					levelp[cnt] = cMin;
				}
				else if((double)cnt * (cMax-cMin+1) / nLevels > lMax)
				{
					levelp[cnt] = cMax;
				}
				else
				{
					// Position within the span, from 0 at lMin to 1 at lMax. For example, 8-bit
					// with 256 bins and levels 20 and 220 maps bin 120 to 0.5 and an output of
					// 128.
					dVal = (cnt * (double)(cMax-cMin+1) / nLevels - lMin) / (lMax - lMin);
					if(gamma != 1 && gamma != 0)
						dVal = Math.Pow(dVal, 1 / gamma);

					// The mapped output is clamped to cMin..cMax-1.
					intVal = (int) Math.Min(Math.Max(dVal * (cMax-cMin+1) + cMin, cMin), cMax-1);
					levelp[cnt] = intVal;
				}

				dIndex = cnt * (double)(cMax-cMin + 1) / nLevels + cMin;
				intIndex = (int) dIndex;
				levelr[cnt] = intIndex;
			}

			//cleanup histo
			myHist = null;
			myVal = null;


			EXamImageData sIn = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
			EXamImageData sOut = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);


			// The region is the smaller of the two rectangles, so it fits inside both locked
			// buffers.
			IPP.IppiSize roi = new IPP.IppiSize(System.Math.Min(myInputs[0].rect.Width, myOutputs[0].rect.Width),
												System.Math.Min(myInputs[0].rect.Height, myOutputs[0].rect.Height));

			try
			{
				switch(myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
						ippi.ippiLUT_8u_C1R(sIn.DataPtr, sIn.Pitch, 
							sOut.DataPtr, sOut.Pitch, roi,
							levelp, levelr, nLevels);
						break;
					case EXamImage.ImageType.Gray16Bit:
						// The 16-bit data is stored unsigned, and flipping the top bit shifts it
						// into the signed range used by the 16s LUT and the -32768..32767 levels.
						// The input is flipped back afterwards, and the output is flipped into
						// unsigned form.
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sIn.DataPtr, sIn.Pitch, roi );
						IPP.ippi.ippiLUT_16s_C1R(sIn.DataPtr, sIn.Pitch, 
							sOut.DataPtr, sOut.Pitch, roi,
							levelp, levelr, nLevels);
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sIn.DataPtr, sIn.Pitch, roi );
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sOut.DataPtr, sOut.Pitch, roi );
							
						break;
					case EXamImage.ImageType.RGB32:
						unsafe
						{
							// The tables are pinned so their addresses stay valid during the
							// native call. The same table serves all three colour channels, and
							// the AC4 variant leaves the fourth channel untouched.
							fixed (int* fixP = &levelp[0], fixR = &levelr[0])
							{
								IntPtr[] pValues = new IntPtr[] {(IntPtr) fixP, (IntPtr) fixP, (IntPtr) fixP};
								IntPtr[] rValues = new IntPtr[] {(IntPtr) fixR, (IntPtr) fixR, (IntPtr) fixR};
								int[] ns = new int[] {nLevels, nLevels, nLevels};

								ippi.ippiLUT_8u_AC4R(sIn.DataPtr, sIn.Pitch, 
									sOut.DataPtr, sOut.Pitch, roi,
									pValues, rValues, ns);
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
				// Unlocking runs in finally, so both images are released even if the native call
				// throws.
				myInputs[0].image.UnlockBits(ref sIn);
				myOutputs[0].image.UnlockBits(ref sOut);
				if(tempImage != null)
				{
					// copy to result
					myInputs[0].image.Copy(tempImage);
					myOutputs[0] = null;
				}
			}

		}
		#endregion procedures Apply()
		#region private procedures ApplyCubic / ApplyLinear
		/// <summary>
		/// Called only from Apply after the slots are checked and filled. It builds a cubic curve
		/// that passes through five points: inputs cMin, LowerLevel, MidLevel, UpperLevel and cMax
		/// map to cMin, cMin, the range centre, cMax-1 and cMax.
		/// </summary>
		private unsafe void ApplyCubic()
		{
			int numGrayLevels = 5;
			int cMax = 255,
				cMin = 0;

			if(myInputs[0].image.Info.Type == EXamImage.ImageType.Gray16Bit)
				{
				cMin = -32768;
				cMax = 32767;
				}

			int[] levelp =  new int[numGrayLevels];
			int[] levelr =  new int[numGrayLevels];

			levelp[0] = cMin;
			levelr[0] = cMin;
			levelp[1] = Param.LowerLevel + cMin;
			levelr[1] = cMin;
			levelp[2] = Param.MidLevel + cMin;
			levelr[2] = (cMax - cMin) / 2 + cMin;
			levelp[3] = Param.UpperLevel + cMin;;
			levelr[3] = cMax - 1;
			levelp[4] = cMax;
			levelr[4] = cMax;

			EXamImageData sIn = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
			EXamImageData sOut = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);

			IPP.IppiSize roi = new IPP.IppiSize(System.Math.Min(myInputs[0].rect.Width, myOutputs[0].rect.Width),
												System.Math.Min(myInputs[0].rect.Height, myOutputs[0].rect.Height));

			
			try
			{
				switch(myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
						// The arrays are passed in the opposite order from the gamma path in
						// Apply, so here levelp supplies the input points and levelr their
						// outputs.
						ippi.ippiLUT_Cubic_8u_C1R(sIn.DataPtr, sIn.Pitch, 
							sOut.DataPtr, sOut.Pitch, roi,
							levelr, levelp, numGrayLevels);
						break;
					case EXamImage.ImageType.Gray16Bit:
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sIn.DataPtr, sIn.Pitch, roi );
						IPP.ippi.ippiLUT_Cubic_16s_C1R(sIn.DataPtr, sIn.Pitch, 
							sOut.DataPtr, sOut.Pitch, roi,
							levelr, levelp, numGrayLevels);
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sIn.DataPtr, sIn.Pitch, roi );
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sOut.DataPtr, sOut.Pitch, roi );
							
						break;
					case EXamImage.ImageType.RGB32:
						unsafe
						{
							fixed (int* fixP = &levelr[0], fixR = &levelp[0])
							{
									IntPtr[] pValues = new IntPtr[] {(IntPtr) fixP, (IntPtr) fixP, (IntPtr) fixP};
								IntPtr[] rValues = new IntPtr[] {(IntPtr) fixR, (IntPtr) fixR, (IntPtr) fixR};
								int[] ns = new int[] {numGrayLevels, numGrayLevels, numGrayLevels};

								ippi.ippiLUT_Cubic_8u_AC4R(sIn.DataPtr, sIn.Pitch, 
									sOut.DataPtr, sOut.Pitch, roi,
									pValues, rValues, ns);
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
			}
			
		}
		/// <summary>
		/// Called only from Apply after the slots are checked and filled. It does a four-point
		/// piecewise-linear stretch: cMin and LowerLevel map to cMin, UpperLevel and cMax map to
		/// cMax, and values in between are stretched. For example, 8-bit with levels 50 and 200
		/// sends pixel 125 to about (125-50)/150*255 ≈ 127.
		/// </summary>
		private unsafe void ApplyLinear()
		{
			int numGrayLevels = 4;
			int cMax = 255,
				cMin = 0;
			if(myInputs[0].image.Info.Type == EXamImage.ImageType.Gray16Bit)
				{
				cMin = -32768;
				cMax = 32767;
				}

			int[] levelp =  new int[numGrayLevels];
			int[] levelr =  new int[numGrayLevels];

			levelp[0] = cMin;
			levelr[0] = cMin;
			levelp[1] = Param.LowerLevel + cMin;
			levelr[1] = cMin;
			levelp[2] = Param.UpperLevel + cMin;
			levelr[2] = cMax;
			levelp[3] = cMax;
			levelr[3] = cMax;

			EXamImageData sIn = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
			EXamImageData sOut = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);

			IPP.IppiSize roi = new IPP.IppiSize(System.Math.Min(myInputs[0].rect.Width, myOutputs[0].rect.Width),
												System.Math.Min(myInputs[0].rect.Height, myOutputs[0].rect.Height));
			
			try
			{
				switch(myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
						ippi.ippiLUT_Linear_8u_C1R(sIn.DataPtr, sIn.Pitch, 
							sOut.DataPtr, sOut.Pitch, roi,
							levelr, levelp, numGrayLevels);
						break;
					case EXamImage.ImageType.Gray16Bit:
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sIn.DataPtr, sIn.Pitch, roi );
						IPP.ippi.ippiLUT_Linear_16s_C1R(sIn.DataPtr, sIn.Pitch, 
							sOut.DataPtr, sOut.Pitch, roi,
							levelr, levelp, numGrayLevels);
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sIn.DataPtr, sIn.Pitch, roi );
						IPP.ippi.ippiXorC_16u_C1IR( 0x8000, sOut.DataPtr, sOut.Pitch, roi );
							
						break;
					case EXamImage.ImageType.RGB32:
						unsafe
						{
							fixed (int* fixP = &levelr[0], fixR = &levelp[0])
							{
								IntPtr[] pValues = new IntPtr[] {(IntPtr) fixP, (IntPtr) fixP, (IntPtr) fixP};
								IntPtr[] rValues = new IntPtr[] {(IntPtr) fixR, (IntPtr) fixR, (IntPtr) fixR};
								int[] ns = new int[] {numGrayLevels, numGrayLevels, numGrayLevels};

								ippi.ippiLUT_Linear_8u_AC4R(sIn.DataPtr, sIn.Pitch, 
									sOut.DataPtr, sOut.Pitch, roi,
									pValues, rValues, ns);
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
			}
			
		}
		#endregion private procedures ApplyCubic / ApplyLinear
	}
}
