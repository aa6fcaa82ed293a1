/*
 * Runs an IPP Wiener filter over a region of the input image and writes the result to the output
 * region, for 8-bit palette, 16-bit gray and RGB32 images. Apply shrinks the input and output
 * rectangles so the whole kernel around each pixel stays inside its image, then locks both. It
 * filters the smaller of the two areas using a scratch buffer whose size IPP reports. For 16-bit
 * data it calls the signed filter and maps the values around that call. A missing output makes the
 * work run on a clone that is copied back into the input.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable]
	public class EXamImgFuncWiener : EXamImgFunc, ISerializable
	{
		[Serializable]
		public class Parameter : EXamImgFunc.Parameter
		{
			/// <summary>
			/// Kernel size in pixels; the constructor sets 11 × 11.
			/// </summary>
			private	int			myKernelWidth;
			private	int			myKernelHeight;
			private float		myNoise;

			public int			KernelWidth
			{
				set 
				{
					myKernelWidth = value;
				}
				get
				{
					return myKernelWidth;
				}
			}
			public int			KernelHeight
			{
				set 
				{
					myKernelHeight = value;
				}
				get
				{
					return myKernelHeight;
				}
			}

			public float		Noise
			{
				set 
				{
					myNoise = value;
				}
				get
				{
					return myNoise;
				}
			}

			public Parameter() 
			{
				myKernelWidth = 11;
				myKernelHeight = 11;
				myNoise = 0;
			}
			private Parameter(SerializationInfo info, StreamingContext context)
			{
				this.myKernelWidth = info.GetInt32("KernelWidth");
				this.myKernelHeight = info.GetInt32("KernelHeight");
				this.myNoise = (float)info.GetDouble("Noise");
			}
			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				info.AddValue("KernelWidth",myKernelWidth);
				info.AddValue("KernelHeight",myKernelHeight);
				info.AddValue("Noise", myNoise);
			}
			public override void Copy(EXamImgFunc.Parameter From)
			{
				// A parameter of another type is ignored without error.
				if(From.GetType() != this.GetType())
					return;
				EXamImgFuncWiener.Parameter Param = From as EXamImgFuncWiener.Parameter;
				KernelWidth = Param.KernelWidth;
				KernelHeight = Param.KernelHeight;
				Noise = Param.Noise;
			}
			public override EXamImgFunc.Parameter Clone()
			{
				EXamImgFuncWiener.Parameter Param = new EXamImgFuncWiener.Parameter();
				Param.Copy(this);
				return Param;
			}
		}
		//***************************************************************
		public EXamImgFuncWiener() 
		{
			Param = new EXamImgFuncWiener.Parameter();
		}
		private EXamImgFuncWiener(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		/// <summary>
		/// The getter returns null when the stored parameter is not of this class's Parameter type.
		/// </summary>
		public new EXamImgFuncWiener.Parameter Param
		{
			set 
			{
				myParam = value;
			}
			get
			{
				return myParam as EXamImgFuncWiener.Parameter;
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
			// With no output, the result goes to a clone of the input that is copied back at the
			// end.
			if (null == myOutputs[0])
			{
				Clone = myInputs[0].image.Clone();
				myOutputs[0] = new FuncImageRect(Clone, myInputs[0].rect);
			}
			IPP.IppiSize kernelSize = new IPP.IppiSize(Param.KernelWidth, Param.KernelHeight);
			Rectangle		rectInput = myInputs[0].rect;
			Rectangle		rectOutput = myOutputs[0].rect;
			// The anchor sits at the kernel centre; a size of 11 gives 5, and so does 10.
			IPP.IppiPoint anchor = new IPP.IppiPoint(kernelSize.width / 2, kernelSize.height / 2);
			// Clips the rectangle so the whole kernel lies inside the image. With width 100 and
			// kernel 11, X ≥ 5 and Right ≤ 100 − 5 = 95, so a full-width rectangle becomes X 5,
			// Width 90.
			rectInput.X = Math.Max(anchor.x, rectInput.X);
			// For an even kernel the two margins differ: width 10 has anchor 5, leaving 5 pixels
			// on the left and 10 − 5 − 1 = 4 on the right.
			rectInput.Width = Math.Min(myInputs[0].image.Info.Width - (kernelSize.width  - anchor.x - 1), myInputs[0].rect.Right) - rectInput.X;
			rectInput.Y = Math.Max(anchor.y, rectInput.Y);
			rectInput.Height = Math.Min(myInputs[0].image.Info.Height - (kernelSize.height - anchor.y - 1), myInputs[0].rect.Bottom) - rectInput.Y;
			// The output is clipped by its own image size, so the ROI is the smaller of the two
			// clipped rectangles.
			rectOutput.X = Math.Max(anchor.x, rectOutput.X);
			rectOutput.Width = Math.Min(myOutputs[0].image.Info.Width - (kernelSize.width  - anchor.x - 1), myOutputs[0].rect.Right) - rectOutput.X;
			rectOutput.Y = Math.Max(anchor.y, rectOutput.Y);
			rectOutput.Height = Math.Min(myOutputs[0].image.Info.Height - (kernelSize.height - anchor.y - 1), myOutputs[0].rect.Bottom) - rectOutput.Y;
		
			// Locking the clipped rectangle puts DataPtr at its origin; the filter also reads up
			// to the anchor distance before it and the remaining kernel width after it, which the
			// clipping keeps inside the image.
			EXamImageData SourData = myInputs[0].image.LockBits(
				EXamImage.LockMode.Read,
				rectInput
				);
			EXamImageData DestData = myOutputs[0].image.LockBits(
				EXamImage.LockMode.Write,
				rectOutput
				);
			IPP.IppiSize roi = new IPP.IppiSize(Math.Min(rectInput.Width, rectOutput.Width), Math.Min(rectInput.Height, rectOutput.Height));
			try 
			{
				int		bufSize = 0;
				
				switch(myInputs[0].image.Info.Type)
				{
					#region 8位位图转8位位图
				case EXamImage.ImageType.Pal8Bit:
					// The buffer size depends on the ROI, the kernel and the channel count, 1 here
					// and 4 for RGB32.
					IPP.ippi.ippiFilterWienerGetBufferSize(roi,kernelSize,1,ref bufSize);
					unsafe
					{
						byte[]	buffer = new byte[bufSize];
						float[]	noise = new float[1]{Param.Noise};
						// The managed buffer stays pinned only for the duration of the IPP call.
						fixed (byte* ptrBuf = &(buffer[0]))
						{
							IPP.ippi.ippiFilterWiener_8u_C1R(SourData.DataPtr, SourData.Pitch
								,DestData.DataPtr, DestData.Pitch
								,roi,kernelSize,anchor,noise,ptrBuf);
						}
					}
					break;
					#endregion
					#region 16位灰度转16位灰度
				case EXamImage.ImageType.Gray16Bit:
					// Flipping the top bit maps unsigned 0..65535 to signed −32768..32767 in the
					// same order, so the 16s filter can be used. 0 becomes −32768 and 65535
					// becomes 32767. The kernel's border around the ROI is read too, so it is
					// flipped as well.
					byte*			border = SourData.DataPtr == null ? null : (byte*)SourData.DataPtr - anchor.y * SourData.Pitch - anchor.x * 2;
					// With a 90 × 90 ROI and an 11 × 11 kernel the flipped area is 100 × 100.
					IPP.IppiSize	borderSize = new IPP.IppiSize(roi.width + kernelSize.width - 1, roi.height + kernelSize.height - 1);
					IPP.ippi.ippiXorC_16u_C1IR(0x8000,border, SourData.Pitch,borderSize);
					IPP.ippi.ippiFilterWienerGetBufferSize(roi,kernelSize,1,ref bufSize);
					unsafe
					{
						// Twice the queried size is allocated for the 16-bit call.
						byte[]	buffer = new byte[bufSize * 2];
						float[]	noise = new float[1]{Param.Noise};
						fixed (byte* ptrBuf = &(buffer[0]))
						{
							IPP.ippi.ippiFilterWiener_16s_C1R(SourData.DataPtr, SourData.Pitch
								,DestData.DataPtr, DestData.Pitch
								,roi,kernelSize,anchor,noise,ptrBuf);
						}
					}
					// Flipping again restores the source's unsigned values; the next line turns
					// the signed output back into unsigned.
					IPP.ippi.ippiXorC_16u_C1IR(0x8000,border, SourData.Pitch, borderSize);
					IPP.ippi.ippiXorC_16u_C1IR(0x8000,DestData.DataPtr, DestData.Pitch, roi);
					break;
					#endregion
					#region 24位RGB转24位RGB
				case EXamImage.ImageType.RGB32:
					IPP.ippi.ippiFilterWienerGetBufferSize(roi,kernelSize,4,ref bufSize);
					unsafe
					{
						byte[]	buffer = new byte[bufSize];
						// One noise value for each color channel; the AC4 filter leaves the fourth
						// channel alone.
						float[]	noise = new float[3]{Param.Noise,Param.Noise,Param.Noise};
						fixed (byte* ptrBuf = &(buffer[0]))
						{
							IPP.ippi.ippiFilterWiener_8u_AC4R(SourData.DataPtr, SourData.Pitch
								,DestData.DataPtr, DestData.Pitch
								,roi,kernelSize,anchor,noise,ptrBuf);
						}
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

			// In the in-place case the input receives the filtered clone and the output slot is
			// cleared again.
			if (Clone != null)
			{
				myInputs[0].image.Copy(Clone);
				myOutputs[0] = null;
			}
		}
	}
}
