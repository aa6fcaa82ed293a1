/*
 * Sharpens an image region by unsharp masking. Apply runs a Gaussian blur of the input into a
 * cloned mask image. It then locks the input, mask and output, and converts 8-bit palette, 16-bit
 * gray or RGB32 pixels to float scratch planes with IPP. It combines them as source + Amount ×
 * (source − blur) and converts the result back into the output. With no output set, the work is
 * done on a clone of the input and copied back into the input afterwards.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable]
	public class EXamImgFuncUnsharpenMask : EXamImgFunc, ISerializable
	{
		[Serializable]
		public class Parameter : EXamImgFunc.Parameter, ISerializable
		{
			/// <summary>
			/// Blur kernel size; the setter keeps set values odd.
			/// </summary>
			private int			myRadius;
			private double		myAmount;
	
			public int Radius
			{
				get 
				{
					return myRadius;
				}
				set 
				{
					// value % 2 > 0 holds only for positive odd values, so 9 stays 9, 10 becomes
					// 9, and zero or a negative value drops by one.
					myRadius =	value % 2 > 0 ? value : value - 1;
				}
			}
			public double Amount
			{
				get 
				{
					return myAmount;
				}
				set 
				{
					myAmount = value;
				}
			}

			public Parameter() 
			{
				// Written to the field directly, so the default 10 does not pass through the
				// Radius setter's rounding.
				myRadius = 10;
				myAmount = 1;
			}
			/// <summary>
			/// Reads back the same keys GetObjectData writes.
			/// </summary>
			private Parameter(SerializationInfo info, StreamingContext context)
			{
				this.myRadius = info.GetInt32("Radius");
				this.myAmount = info.GetDouble("Amount");
			}
			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				info.AddValue("Radius",myRadius);
				info.AddValue("Amount",myAmount);
			}
			public override void Copy(EXamImgFunc.Parameter From)
			{
				// A parameter of another type is ignored without error; the fields are copied
				// directly, again bypassing the Radius setter.
				if(From.GetType() != this.GetType())
					return;
				EXamImgFuncUnsharpenMask.Parameter Param = From as EXamImgFuncUnsharpenMask.Parameter;
				myRadius = Param.Radius;
				myAmount = Param.Amount;
			}
			public override EXamImgFunc.Parameter Clone()
			{
				EXamImgFuncUnsharpenMask.Parameter Param = new EXamImgFuncUnsharpenMask.Parameter();
				Param.Copy(this);
				return Param;
			}
		}
		//***************************************************************
		public EXamImgFuncUnsharpenMask() 
		{
			Param = new EXamImgFuncUnsharpenMask.Parameter();
		}
		private EXamImgFuncUnsharpenMask(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		/// <summary>
		/// The getter returns null when the stored parameter is not of this class's Parameter type.
		/// </summary>
		public new EXamImgFuncUnsharpenMask.Parameter Param
		{
			set 
			{
				myParam = value;
			}
			get
			{
				return myParam as EXamImgFuncUnsharpenMask.Parameter;
			}
		}
		public override unsafe void Apply()
		{
			base.Apply();
			if (	null == myInputs[0] 
				||	null == myInputs[0].image
				||	0 == myInputs[0].rect.Width
				||	0 == myInputs[0].rect.Height)
			{
				return;
			}
			EXamImage	Clone = null;
			// With no output, the filter runs in place: the result goes to a clone, which is
			// copied back into the input at the end.
			if (null == myOutputs[0])
			{
				Clone = myInputs[0].image.Clone();
				myOutputs[0] = new FuncImageRect(Clone, myInputs[0].rect);
			}
			// The blur goes to a separate image because the unblurred source is still needed for
			// the difference.
			EXamImage mask = myInputs[0].image.Clone();
			EXamImgFuncBlur blur = new EXamImgFuncBlur();
			blur.Param.Type = EXamImgFuncBlur.BlurType.Gauss;
			blur.Param.KernelSize = Param.Radius;
			blur.SetInput(0, myInputs[0].image, myInputs[0].rect);
			blur.SetOutput(0, mask, myInputs[0].rect);
			blur.Apply();
			blur = null;
				
			// The ROI takes the input rectangle's size, cut to the output rectangle's when that is
			// smaller.
			EXamImageData SourData = myInputs[0].image.LockBits(
				EXamImage.LockMode.Read,
				myInputs[0].rect
				);
			EXamImageData MaskData = mask.LockBits(
				EXamImage.LockMode.ReadWrite,
				myInputs[0].rect );
			EXamImageData DestData = myOutputs[0].image.LockBits(
				EXamImage.LockMode.Write,
				myOutputs[0].rect
				);
			IPP.IppiSize roi = new IPP.IppiSize(Math.Min(myInputs[0].rect.Width, myOutputs[0].rect.Width), Math.Min(myInputs[0].rect.Height, myOutputs[0].rect.Height));
			try 
			{
				// Image types not listed below fall through and no output pixels are written.
				switch(myInputs[0].image.Info.Type)
				{
					#region 8位位图转8位位图
				case EXamImage.ImageType.Pal8Bit:
					int		Src32fStep = 0;
					unsafe
					{
						// Scratch float planes are sized to the input rectangle; IPP returns each
						// plane's row step by reference.
						float	*pSrc32f = IPP.ippi.ippiMalloc_32f_C1(myInputs[0].rect.Width, myInputs[0].rect.Height, ref Src32fStep);
						int		Mask32fStep = 0;
						float	*pMask32f = IPP.ippi.ippiMalloc_32f_C1(myInputs[0].rect.Width, myInputs[0].rect.Height, ref Mask32fStep);
						IPP.ippi.ippiConvert_8u32f_C1R(SourData.DataPtr, SourData.Pitch,pSrc32f,Src32fStep,roi);
						IPP.ippi.ippiConvert_8u32f_C1R(MaskData.DataPtr, MaskData.Pitch,pMask32f,Mask32fStep,roi);
				
						float	minval = 0,maxval= 0;
						
						// The in-place subtraction takes its second buffer as the destination, so
						// the mask becomes blur − source.
						IPP.ippi.ippiSub_32f_C1IR(pSrc32f,Src32fStep,pMask32f,Mask32fStep,roi);
						IPP.ippi.ippiMulC_32f_C1IR((float)Param.Amount,pMask32f,Mask32fStep,roi);
						IPP.ippi.ippiMinMax_32f_C1R(pSrc32f,Src32fStep,roi,ref minval, ref maxval);
						// Leaves source − Amount × (blur − source) in the source plane; source
						// 100, blur 80 and Amount 1 give a mask of −20 and a result of 120.
						IPP.ippi.ippiSub_32f_C1IR(pMask32f,Mask32fStep,pSrc32f,Src32fStep,roi);
						// Maps the 0..255 float range onto 8-bit, with values outside it clipped
						// to the ends.
						IPP.ippi.ippiScale_32f8u_C1R(pSrc32f,Src32fStep,DestData.DataPtr, DestData.Pitch,roi,0,255);
						
						IPP.ippi.ippiFree(pSrc32f);
						IPP.ippi.ippiFree(pMask32f);
					}
					break;
					#endregion
					#region 16位灰度转16位灰度
				case EXamImage.ImageType.Gray16Bit:
					int		M_Src32fStep = 0;
					unsafe
					{
						float	*pSrc32f = IPP.ippi.ippiMalloc_32f_C1(myInputs[0].rect.Width, myInputs[0].rect.Height, ref M_Src32fStep);
						int		Mask32fStep = 0;
						float	*pMask32f = IPP.ippi.ippiMalloc_32f_C1(myInputs[0].rect.Width, myInputs[0].rect.Height, ref Mask32fStep);
						IPP.ippi.ippiConvert_16u32f_C1R(SourData.DataPtr, SourData.Pitch,pSrc32f,M_Src32fStep,roi);
						IPP.ippi.ippiConvert_16u32f_C1R(MaskData.DataPtr, MaskData.Pitch,pMask32f,Mask32fStep,roi);
				
						// Same formula, rearranged as (Amount + 1) × source − Amount × blur;
						// source 1000, blur 900 and Amount 1 give 2000 − 900 = 1100.
						IPP.ippi.ippiMulC_32f_C1IR((float)(Param.Amount + 1),pSrc32f,M_Src32fStep,roi);
						IPP.ippi.ippiMulC_32f_C1IR((float)Param.Amount,pMask32f,Mask32fStep,roi);
						IPP.ippi.ippiSub_32f_C1IR(pMask32f,Mask32fStep,pSrc32f,M_Src32fStep,roi);
						// Rounds to the nearest value on the way back to 16-bit.
						IPP.ippi.ippiConvert_32f16u_C1R(pSrc32f, M_Src32fStep,DestData.DataPtr, DestData.Pitch,roi,IPP.IppRoundMode.ippRndNear);
						
						IPP.ippi.ippiFree(pSrc32f);
						IPP.ippi.ippiFree(pMask32f);
					}
					break;
					#endregion
					#region 24位RGB转24位RGB
				case EXamImage.ImageType.RGB32:
					int		M_Src32fStep4 = 0;
					unsafe
					{
						// AC4 routines work on the three color channels and leave the fourth
						// untouched, so each per-channel constant below has three entries.
						float	*pSrc32f = IPP.ippi.ippiMalloc_32f_AC4(myInputs[0].rect.Width, myInputs[0].rect.Height, ref M_Src32fStep4);
						int		Mask32fStep4 = 0;
						float	*pMask32f = IPP.ippi.ippiMalloc_32f_AC4(myInputs[0].rect.Width, myInputs[0].rect.Height, ref Mask32fStep4);
						IPP.ippi.ippiConvert_8u32f_AC4R(SourData.DataPtr, SourData.Pitch,pSrc32f,M_Src32fStep4,roi);
						IPP.ippi.ippiConvert_8u32f_AC4R(MaskData.DataPtr, MaskData.Pitch,pMask32f,Mask32fStep4,roi);
				
						float[]	amout1 = new float[]{(float)(Param.Amount + 1),(float)(Param.Amount + 1),(float)(Param.Amount + 1)};
						float[]	amout2 = new float[]{(float)Param.Amount,(float)Param.Amount,(float)Param.Amount};
						IPP.ippi.ippiMulC_32f_AC4IR(amout1,pSrc32f,M_Src32fStep4,roi);
						IPP.ippi.ippiMulC_32f_AC4IR(amout2,pMask32f,Mask32fStep4,roi);
						IPP.ippi.ippiSub_32f_AC4IR(pMask32f,Mask32fStep4,pSrc32f,M_Src32fStep4,roi);
						IPP.ippi.ippiConvert_32f8u_AC4R(pSrc32f, M_Src32fStep4,DestData.DataPtr, DestData.Pitch,roi,IPP.IppRoundMode.ippRndNear);

						IPP.ippi.ippiFree(pSrc32f);
						IPP.ippi.ippiFree(pMask32f);
					}
					break;
					#endregion
				}
			}
			catch(System.Exception ex)
			{
				// Failures are only written to debug output; the bits are still unlocked below.
				System.Diagnostics.Debug.WriteLine(ex.Message);
			}

			myInputs[0].image.UnlockBits(ref SourData);
			myOutputs[0].image.UnlockBits(ref DestData);
			mask.UnlockBits(ref MaskData);
			mask = null;
			
			// In the in-place case the input receives the sharpened clone and the output slot is
			// cleared again, so the next call clones afresh.
			if (Clone != null)
			{
				myInputs[0].image.Copy(Clone);
				myOutputs[0] = null;
			}
		}
	}
}
