/*
 * Measures the sum, mean, standard deviation, minimum and maximum of the input rectangle and
 * stores them in the Parameter, where callers read them after Apply. The function has no output
 * pins and writes no image. 8-bit data is measured directly, and 16-bit data is first converted
 * into a temporary float buffer. For RGB32, sum, minimum and maximum are per-channel results
 * averaged over three channels, while mean and deviation come from a gray conversion. The results
 * are neither serialized nor restored.
 */
using System;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	/// <summary>
	/// Summary description for EXamImgFuncStatistics.
	/// </summary>
	[Serializable()]
	public class EXamImgFuncStatistics : EXamImgFunc, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public EXamImgFuncStatistics ()
		{
			Param = new Parameter();
		}
		private EXamImgFuncStatistics(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		public Parameter Param
		{
			get
			{
				return myParam as Parameter;
			}
			set
			{
				myParam = value;
			}
		}

		/// <summary>
		/// Zero output pins make this a sink; Apply reads only myInputs.
		/// </summary>
		public override int OutputPins
		{
			get
			{
				return 0;
			}
		}

		#region Apply
		public override unsafe void Apply()
		{
			base.Apply ();
			// Without a usable input, Param keeps its previous results.
			if (myInputs[0] == null || myInputs[0].image == null || myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0) 
				return;

			EXamImageData src= myInputs[0].image.LockBits (EXamImage.LockMode.Read, myInputs[0].rect);
			IPP.IppiSize srcRoiSize = new IPP.IppiSize(myInputs[0].rect.Width, myInputs[0].rect.Height);

			try 
			{
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
					{
						//Sum
						IPP.ippi.ippiSum_8u_C1R(src.DataPtr, src.Pitch, srcRoiSize, ref Param.mySum);
						//Mean, StdDev 
						IPP.ippi.ippiMean_StdDev_8u_C1R (src.DataPtr, src.Pitch, srcRoiSize, ref Param.myMean, ref Param.myStdDev);
						//Min & Max
						byte tmp = 0;
						// One byte variable serves for the minimum and then the maximum; each
						// value is copied out before the next call.
						IPP.ippi.ippiMin_8u_C1R(src.DataPtr, src.Pitch, srcRoiSize, ref tmp);
						Param.myMin = tmp;
						IPP.ippi.ippiMax_8u_C1R(src.DataPtr, src.Pitch, srcRoiSize, ref tmp);
						Param.myMax = tmp;
						break;
					}

					case EXamImage.ImageType.Gray16Bit:
					{
						//First we need to convert to 32f
						int tmpStep = 0;
						unsafe
						{
							// tmpStep receives the row step of the float buffer. The buffer is freed
							// at the end of this block, after the last statistic.
							float* tmp = IPP.ippi.ippiMalloc_32f_C1(myInputs[0].rect.Width, myInputs[0].rect.Height, ref(tmpStep));
							// Only the ROI is converted, so tmp holds exactly Width x Height
							// floats.
							IPP.ippi.ippiConvert_16u32f_C1R (src.DataPtr, src.Pitch, tmp, tmpStep, srcRoiSize);
							//Sum
							IPP.ippi.ippiSum_32f_C1R ((void*)tmp, tmpStep, srcRoiSize, ref Param.mySum);
							//Mean, StdDev 
							IPP.ippi.ippiMean_StdDev_32f_C1R ((void*)tmp, tmpStep, srcRoiSize, ref Param.myMean, ref Param.myStdDev);
							//Min & Max
							float tmp2 = 0;
							IPP.ippi.ippiMin_32f_C1R((void*)tmp, tmpStep, srcRoiSize, ref tmp2);
							Param.myMin = tmp2;
							IPP.ippi.ippiMax_32f_C1R((void*)tmp, tmpStep, srcRoiSize, ref tmp2);
							Param.myMax = tmp2;
							IPP.ippi.ippiFree((void*)tmp);
						}
						break;
					}
					case EXamImage.ImageType.RGB32:
					{
						//Sum
						double[] adSum = new double[3];
						IPP.ippi.ippiSum_8u_AC4R (src.DataPtr, src.Pitch,srcRoiSize, adSum);
						// The three channel sums are averaged; for example, 300, 600 and 900 give
						// 600.
						Param.mySum = (adSum[0]+adSum[1]+adSum[2])/3;
						//Mean, StdDev on the grayscale conversion
						int tmpStep2 = 0;
						unsafe
						{
							byte* tmp2 = IPP.ippi.ippiMalloc_8u_C1 (src.Width, src.Height, ref(tmpStep2));
							// The weights are the common luma coefficients listed blue first, so
							// channel 0 is weighted as blue.
							IPP.ippi.ippiColorToGray_8u_AC4C1R (src.DataPtr, src.Pitch, tmp2, tmpStep2, srcRoiSize, new float[] {0.114f, 0.587f, 0.299f});
							IPP.ippi.ippiMean_StdDev_8u_C1R ((void*)tmp2, tmpStep2, srcRoiSize, ref Param.myMean, ref Param.myStdDev);
							IPP.ippi.ippiFree((void*)tmp2);
						}
						//Min & Max
						byte[] tmp3 = new byte[3];
						IPP.ippi.ippiMin_8u_AC4R(src.DataPtr, src.Pitch, srcRoiSize, tmp3);
						// The byte sum is divided as an integer, so minimums of 10, 20 and 31 give
						// 61/3 = 20.
						Param.myMin = (tmp3[0]+tmp3[1]+tmp3[2])/3;
						IPP.ippi.ippiMax_8u_AC4R(src.DataPtr, src.Pitch, srcRoiSize, tmp3);
						Param.myMax = (tmp3[0]+tmp3[1]+tmp3[2])/3;
						break;
					}
				}
			}
			catch (Exception ex) {}
			// Unlocking follows the caught exception as well, so the source is always released.
			myInputs[0].image.UnlockBits (ref src);

		}
		#endregion
    
    
		#region EXamImgFuncStatistics.Parameter
		/// <summary>
		/// The constructor, GetObjectData and the serialization constructor carry no data, so a
		/// deserialized instance reports all zeros until Apply runs again.
		/// </summary>
		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter, System.Runtime.Serialization.ISerializable
		{
			/// <summary>
			/// All five fields stay 0 until a successful Apply writes them.
			/// </summary>
			internal double mySum = 0;
			internal double myMean = 0;
			internal double myStdDev = 0;
			internal double myMin = 0;
			internal double myMax = 0;

			#region Public Properties
			public double Sum
			{
				get	{return mySum;}
			}
			public double Mean
			{
				get	{return myMean;}
			}
			public double StdDev
			{
				get	{return myStdDev;}
			}
			public double Min
			{
				get	{return myMin;}
			}
			public double Max
			{
				get	{return myMax;}
			}
			#endregion
			#region Constructor
			public Parameter ()
			{
			}

			private Parameter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{}
			#endregion

			#region GetObjectData

			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
			}

			#endregion

			#region Copy
			public override void Copy(EXamImgFunc.Parameter From)
			{
				// Copy accepts only the exact same runtime type; a match copies all five results,
				// so a clone carries the latest statistics.
				if (From.GetType() != this.GetType()) 
					return;
				EXamImgFuncStatistics.Parameter FromParam = From as EXamImgFuncStatistics.Parameter;
				mySum = FromParam.mySum;
				myMean = FromParam.myMean;
				myStdDev = FromParam.myStdDev;
				myMin = FromParam.myMin;
				myMax = FromParam.myMax;
			}
			#endregion
			public override EXamImgFunc.Parameter Clone()
			{
				EXamImgFuncStatistics.Parameter newParam = new EXamImgFuncStatistics.Parameter();
				newParam.Copy (this);
				return newParam;
			}

		}
		#endregion
	}
}
