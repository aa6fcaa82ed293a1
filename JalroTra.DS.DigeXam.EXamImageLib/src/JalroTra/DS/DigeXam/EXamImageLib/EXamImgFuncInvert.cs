/*
 * Inverts the pixel values of the input rectangle, either in place or into the output rectangle
 * when an output image is set. 8-bit and RGB32 data use a bitwise NOT, with the AC4 variant
 * leaving alpha untouched, and 16-bit data is XORed with 0xffff. Image types not listed are left
 * as they are.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using IPP;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable()]
	public class EXamImgFuncInvert : EXamImgFunc, ISerializable
	{
		public EXamImgFuncInvert()
		{}

		private EXamImgFuncInvert(SerializationInfo info, StreamingContext context) : base(info, context)
		{}
		
		//--- Methods ---

		public override unsafe void Apply()
		{
			base.Apply ();

			if (myInputs[0] == null ||
				myInputs[0].image == null ||
				myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0)
				return;

			// In place needs a ReadWrite lock on the source. An output slot without an image is no
			// output.
			bool DoInPlace = myOutputs[0] == null || myOutputs[0].image == null;
			// dataDst stays null for in-place work and is only locked and unlocked when there is
			// an output.
			EXamImageData dataSrc, dataDst = null;
			IppiSize roiSize;

			dataSrc = myInputs[0].image.LockBits(DoInPlace ? EXamImage.LockMode.ReadWrite :
														EXamImage.LockMode.Read,
												 myInputs[0].rect);
			
			// The output is locked for writing only, since its old contents are fully replaced.
			if (!DoInPlace)
				dataDst = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);

			// The smaller of both rects bounds the work, so neither locked area is overrun.
			roiSize.width  = DoInPlace ? myInputs[0].rect.Width : Math.Min(myInputs[0].rect.Width, myOutputs[0].rect.Width);
			roiSize.height = DoInPlace ? myInputs[0].rect.Height : Math.Min(myInputs[0].rect.Height, myOutputs[0].rect.Height);

			try
			{
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
						if (DoInPlace)
							ippi.ippiNot_8u_C1IR(dataSrc.DataPtr, dataSrc.Pitch,
												 roiSize);
						else
							ippi.ippiNot_8u_C1R(dataSrc.DataPtr, dataSrc.Pitch,
												dataDst.DataPtr, dataDst.Pitch,
												roiSize);
						break;
					case EXamImage.ImageType.Gray16Bit:
						// XOR with 0xffff equals 65535 minus the value, e.g. 0 becomes 65535 and
						// 1000 becomes 64535.
						if (DoInPlace)
							ippi.ippiXorC_16u_C1IR(0xffff, dataSrc.DataPtr, dataSrc.Pitch,
												   roiSize);
						else
							ippi.ippiXorC_16u_C1R(dataSrc.DataPtr, dataSrc.Pitch, 0xffff,
												  dataDst.DataPtr, dataDst.Pitch,
												  roiSize);
						break;
					case EXamImage.ImageType.RGB32:
						if (DoInPlace)
							ippi.ippiNot_8u_AC4IR(dataSrc.DataPtr, dataSrc.Pitch,
												  roiSize);
						else
							ippi.ippiNot_8u_AC4R(dataSrc.DataPtr, dataSrc.Pitch,
												 dataDst.DataPtr, dataDst.Pitch,
												 roiSize);
						break;
				}
			}
			catch (System.Exception)
			{}

			// Locks are released after the switch, including when an exception was caught.
			myInputs[0].image.UnlockBits (ref dataSrc);
			if (!DoInPlace)
				myOutputs[0].image.UnlockBits (ref dataDst);
		}
	}
}
