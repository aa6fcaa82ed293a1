/*
 * Applies a median filter to a region of a 16-bit gray, 8-bit palette or 32-bit RGB image through
 * IPP. The nested Parameter holds the kernel size, kept odd by its setters, and is serialized,
 * copied and cloned. Apply shrinks the input and output rects by the kernel's half-size so the
 * mask stays inside the image, locks both, runs the filter for the pixel format and unlocks. With
 * no output set, the filter writes into a clone of the input, which is then copied back into the
 * input.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

using IPP;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable()]
	public class EXamImgFuncMedian : EXamImgFunc, ISerializable
	{
		#region class Parameter

		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter
		{
			#region class fields & properties

			private int myKernelWidth;
			public int KernelWidth {
				get { 
					return myKernelWidth; }
				set { 
					// An even size drops by one so the mask has a center pixel: 6 becomes 5.
					myKernelWidth = (value%2>0?value:value-1); }
			}
			private int myKernelHeight;
			public int KernelHeight {
				get { 
					return myKernelHeight; }
				set { 
					myKernelHeight = (value%2>0?value:value-1); }
			}
			#endregion class fields & properties

			#region constructors and destructor
			public Parameter() : base()
			{
				myKernelWidth = 3;
				myKernelHeight = 3;
			}
			
			/// <summary>
			/// Sets the fields directly, so stored values skip the setters' rounding.
			/// </summary>
			private Parameter(SerializationInfo info, StreamingContext context) : base ()				
			{
				myKernelWidth = info.GetInt32("KernelWidth");
				myKernelHeight = info.GetInt32("KernelHeight");
			}
		#endregion constructors and destructor

			#region class methods

			public override void GetObjectData(SerializationInfo info, StreamingContext context) 
			{
				info.AddValue("KernelWidth", myKernelWidth);
				info.AddValue("KernelHeight", myKernelHeight);
			}

			/// <summary>
			/// A parameter of another type is ignored.
			/// </summary>
			public override void Copy(EXamImgFunc.Parameter From) {
				if (From.GetType() != GetType())
					return;
				EXamImgFuncMedian.Parameter _From = From as EXamImgFuncMedian.Parameter;

				KernelWidth = _From.KernelWidth;
				KernelHeight = _From.KernelHeight;
			}

			public override EXamImgFunc.Parameter Clone() {
				EXamImgFuncMedian.Parameter _Temp = new EXamImgFuncMedian.Parameter ();
				_Temp.Copy (this);
				return (_Temp);
			}
			#endregion class methods
		}
		#endregion class Parameter

		public EXamImgFuncMedian() : base()
		{
			Param = new Parameter();
		}

		private EXamImgFuncMedian(SerializationInfo info, StreamingContext context) : base (info,context) {}


		#region properties

		public new Parameter Param {
			get { return myParam as Parameter; }
			set { myParam = value; }
		}

		#endregion properties

		#region class methods

		public override unsafe void Apply()
		{
			base.Apply ();

			if ((myInputs[0] == null) || (myInputs[0].image == null) || (myInputs[0].rect.Width==0) || (myInputs[0].rect.Height==0))
				return;

			EXamImage _Temp = null;
			if (myOutputs[0]==null)
			{
				_Temp = myInputs[0].image.Clone();
				myOutputs[0] = new FuncImageRect (_Temp, myInputs[0].rect);
			}

			IppiSize _MaskSize = new IppiSize (Param.KernelWidth,Param.KernelHeight);

			Rectangle rectIn = myInputs[0].rect;
			Rectangle rectOut = myOutputs[0].rect;

			//center point of filter
			IppiPoint _Center = new IppiPoint (_MaskSize.width/2,_MaskSize.height/2);

			//adjust ImageData-rect to prohibit access beyond image buffer range
			rectIn.X = Math.Max (_Center.x, rectIn.X);
			rectIn.Width = Math.Min(myInputs[0].image.Info.Width-_Center.x, myInputs[0].rect.Right)-rectIn.X;
			rectIn.Y = Math.Max (_Center.y, rectIn.Y);
			// For a 5x5 mask (center 2,2) on a 64-row image with rect Y 0 and Height 64, Y becomes
			// 2 and Height becomes min(62, 64) - 2 = 60. That leaves two rows on each side for the
			// mask to read.
			rectIn.Height = Math.Min(myInputs[0].image.Info.Height-_Center.y, myInputs[0].rect.Bottom)-rectIn.Y;

			//adjust OutData-rect to fit to ImageData-rect
			rectOut.X = Math.Max (_Center.x, rectOut.X);
			rectOut.Width = Math.Min(myOutputs[0].image.Info.Width-_Center.x, myOutputs[0].rect.Right)-rectOut.X;
			rectOut.Y = Math.Max (_Center.y, rectOut.Y);
			rectOut.Height = Math.Min(myOutputs[0].image.Info.Height-_Center.y, myOutputs[0].rect.Bottom)-rectOut.Y;

			EXamImageData ImageData = myInputs[0].image.LockBits (EXamImage.LockMode.Read, rectIn);
			EXamImageData OutData = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, rectOut);

			// The smaller of the two rects sets the size. In the in-place path, both start from the
			// same rectangle.
			IppiSize _Size = new IppiSize (Math.Min (rectIn.Width, rectOut.Width), Math.Min (rectIn.Height, rectOut.Height));

			try 
			{	
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Gray16Bit:
						unsafe
						{						
							// Bit 15 is flipped so the signed 16s filter orders unsigned pixels
							// correctly, over the mask's border around _Size too. Afterwards the
							// input is restored and the output is flipped back.
							byte* _Border = ImageData.DataPtr == null ? null : (byte*)ImageData.DataPtr - _Center.y * ImageData.Pitch - _Center.x * 2;
							// A 98x98 size with a 3x3 mask flips a 100x100 block that starts one
							// row and one column before the region.
							IppiSize _BorderSize = new IppiSize (_Size.width + _MaskSize.width - 1, _Size.height + _MaskSize.height - 1);
							IPP.ippi.ippiXorC_16u_C1IR (32768, _Border, ImageData.Pitch, _BorderSize);
							IPP.ippi.ippiFilterMedian_16s_C1R 
								(ImageData.DataPtr, ImageData.Pitch, OutData.DataPtr, OutData.Pitch, _Size,
								_MaskSize, _Center);	
							IPP.ippi.ippiXorC_16u_C1IR (32768, _Border, ImageData.Pitch, _BorderSize);
							IPP.ippi.ippiXorC_16u_C1IR (32768, OutData.DataPtr, OutData.Pitch, _Size);
						}
						break;
					case EXamImage.ImageType.Pal8Bit:
						unsafe
						{
							// The 8u routine reads pixels as unsigned, so no bit flip is needed
							// here.
							IPP.ippi.ippiFilterMedian_8u_C1R
								(ImageData.DataPtr, ImageData.Pitch, OutData.DataPtr, OutData.Pitch, _Size,
								_MaskSize, _Center);
						}
						break;
					case EXamImage.ImageType.RGB32:
						// The color median always uses a 3x3 mask, whatever KernelWidth and
						// KernelHeight hold. The AC4 routine leaves the alpha byte out of the
						// filtering.
						IPP.ippi.ippiFilterMedianColor_8u_AC4R (ImageData.DataPtr, ImageData.Pitch,
							OutData.DataPtr, OutData.Pitch, _Size, IppiMaskSize.ippMskSize3x3);
						break;
				}
			}
			catch (Exception exc)
			{
				// The message is only held in a local. Both regions are unlocked and the copy-back
				// runs either way.
				String nice = exc.Message;
			}
			myInputs[0].image.UnlockBits (ref ImageData);
			myOutputs[0].image.UnlockBits (ref OutData);
			
			if (_Temp!=null)
			{
				myInputs[0].image.Copy (_Temp);
				myOutputs[0] = null;
			}
		}

		#endregion class methods
	}
}
