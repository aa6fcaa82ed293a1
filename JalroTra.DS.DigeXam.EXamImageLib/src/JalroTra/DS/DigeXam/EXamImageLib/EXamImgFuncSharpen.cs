/*
 * Sharpens the input rectangle with a fixed integer convolution kernel chosen by the Parameter's
 * SharpenType. The result goes into the output rectangle or, when no output is connected, into a
 * clone that is copied back into the input. Apply picks the kernel, its size and its anchor, trims
 * both rectangles so the kernel stays inside its image, locks them and calls the filter for the
 * pixel type. For 16-bit gray, the data is moved into the signed range around the filter call and
 * moved back afterwards.
 */
using System;
using System.Drawing;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	/// <summary>
	/// Summary description for EXamImgFuncSharpen.
	/// </summary>
	[Serializable()]
	public class EXamImgFuncSharpen : EXamImgFunc, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// The numeric values are stored by Parameter and read back with GetInt32.
		/// </summary>
		public enum SharpenType
		{
			Laplace3x3_1	=	0,
			Laplace3x3_2	=	1,
			Sharpen3x3_1	=	2,
			Sharpen3x3_2	=	3,
			Sharpen5x5		=	4
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public EXamImgFuncSharpen ()
		{
			Param = new Parameter();
		}
		private EXamImgFuncSharpen(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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

		#region Apply
		public override unsafe void Apply()
		{
			base.Apply ();
			if (myInputs[0] == null || myInputs[0].image == null || myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0) 
				return;

			EXamImage img = null;
			if (myOutputs[0] == null)
			{
				img = myInputs[0].image.Clone();
				myOutputs[0] = new EXamImgFunc.FuncImageRect (img, myInputs[0].rect);
			}

			int[] iKernel = {0};
			// Every 3x3 kernel is anchored at its centre (1,1); the 5x5 case changes the size and
			// moves the anchor to (2,2).
			IPP.IppiSize KSsize = new IPP.IppiSize (3, 3);
			IPP.IppiPoint kAnchor = new IPP.IppiPoint (1, 1);
			// The divisor stays 1 because every kernel below already sums to 1. For example,
			// Sharpen3x3_2 gives 13 - 12 = 1, and the 5x5 rows sum to 1 + 2 - 5 + 2 + 1 = 1, so a
			// flat area keeps its value.
			int divisor = 1;
			switch (this.Param.Type)
			{
				case SharpenType.Laplace3x3_1:
   						int[] Laplace_3x3_1 = {0, -1, 0, -1, 5, -1, 0, -1, 0};
						iKernel = Laplace_3x3_1;
					break;
				case SharpenType.Laplace3x3_2:
					int[] Laplace_3x3_2 = {-1, -1, -1, -1, 9, -1, -1, -1, -1};
						iKernel = Laplace_3x3_2;
					break;
				case SharpenType.Sharpen3x3_1:
					int[] Sharpen_3x3_1 = {1, -2, 1, -2, 5, -2, 1, -2, 1};
						iKernel = Sharpen_3x3_1;
					break;
				case SharpenType.Sharpen3x3_2:
					int[] Sharpen_3x3_2 = {-1, -2, -1, -2, 13, -2, -1, -2, -1};
						iKernel = Sharpen_3x3_2;
					break;
				case SharpenType.Sharpen5x5:
					int[] Sharpen_5x5 = {0, 1, -1, 1, 0,
						1, -2, 4, -2, 1,
						-1, 4, -11, 4, -1,
						1, -2, 4, -2, 1,
						0, 1, -1, 1, 0};
						iKernel = Sharpen_5x5;
						kAnchor.x = 2; kAnchor.y = 2;
						KSsize.width = 5; KSsize.height = 5;
					break;
			}
			Rectangle rectIn = myInputs[0].rect;
			Rectangle rectOut = myOutputs[0].rect;

			//rect correction if needed (not in X and Y position kAnchor)
			rectIn.X = Math.Max(kAnchor.x, rectIn.X);
			// Example: a 640-wide image with X=0 and Width=640 and a 3x3 kernel gives X=1 and
			// Width=min(639,640)-1=638, covering columns 1..638. A 5x5 kernel gives X=2 and
			// Width=636.
			rectIn.Width = Math.Min (myInputs[0].image.Info.Width - kAnchor.x, myInputs[0].rect.Right) - rectIn.X;
			rectIn.Y = Math.Max(kAnchor.y, rectIn.Y);
			rectIn.Height = Math.Min (myInputs[0].image.Info.Height - kAnchor.y, myInputs[0].rect.Bottom) - rectIn.Y;

			// The output is clipped the same way. The filter reads the source over dstRoiSize, the
			// smaller of both clipped rectangles.
			rectOut.X = Math.Max(kAnchor.x, rectOut.X);
			rectOut.Width = Math.Min (myOutputs[0].image.Info.Width - kAnchor.x, myOutputs[0].rect.Right) - rectOut.X;
			rectOut.Y = Math.Max(kAnchor.y, rectOut.Y);
			rectOut.Height = Math.Min (myOutputs[0].image.Info.Height - kAnchor.y, myOutputs[0].rect.Bottom) - rectOut.Y;
			// Both locks use the trimmed rectangles, so each pointer is at the first filtered
			// pixel. The kernel reads up to kAnchor pixels before that point, and the trimming
			// keeps those reads inside the image.
			EXamImageData src = myInputs[0].image.LockBits (EXamImage.LockMode.Read, rectIn);
			EXamImageData dst = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, rectOut);
			
			IPP.IppiSize dstRoiSize = new IPP.IppiSize (Math.Min (rectIn.Width, rectOut.Width), Math.Min (rectIn.Height, rectOut.Height));
			

			try 
			{
				// Other image types are skipped and leave the output unchanged.
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
						IPP.ippi.ippiFilter_8u_C1R (src.DataPtr, src.Pitch, dst.DataPtr, dst.Pitch,
							dstRoiSize, iKernel, KSsize, kAnchor, divisor);
						break;
					case EXamImage.ImageType.Gray16Bit:
						// The 16-bit filter is signed. XOR with 32768 flips the top bit, so
						// 0..65535 maps to -32768..32767 and the order of values is kept. The
						// kernel's border around the ROI is read too, so it is flipped as well.
						byte* border = src.DataPtr == null ? null : (byte*)src.DataPtr - kAnchor.y * src.Pitch - kAnchor.x * 2;
						// border steps back kAnchor rows and kAnchor.x two-byte pixels. borderSize
						// adds KSsize-1, so a 100x50 ROI with a 3x3 kernel flips 102x52 pixels.
						IPP.IppiSize borderSize = new IPP.IppiSize (dstRoiSize.width + KSsize.width - 1, dstRoiSize.height + KSsize.height - 1);
						IPP.ippi.ippiXorC_16u_C1IR (32768, border, src.Pitch, borderSize);
						IPP.ippi.ippiFilter_16s_C1R (src.DataPtr, src.Pitch, dst.DataPtr, dst.Pitch,
							dstRoiSize, iKernel, KSsize, kAnchor, divisor);
						// The first XOR restores the source to its unsigned values. The second
						// turns the signed filter result back into unsigned output.
						IPP.ippi.ippiXorC_16u_C1IR (32768, border, src.Pitch, borderSize);
						IPP.ippi.ippiXorC_16u_C1IR (32768, dst.DataPtr, dst.Pitch, dstRoiSize);
						break;
					case EXamImage.ImageType.RGB32:
						IPP.ippi.ippiFilter_8u_AC4R (src.DataPtr, src.Pitch, dst.DataPtr, dst.Pitch,
							dstRoiSize, iKernel, KSsize, kAnchor, divisor);
						break;
				}
			}
			catch (Exception ex) {string a = ex.Message;}

			myInputs[0].image.UnlockBits (ref src);
			myOutputs[0].image.UnlockBits (ref dst);

			// In-place path: the filtered clone replaces the input's pixels, and the temporary
			// output is dropped.
			if (img != null)
			{
				myInputs[0].image.Copy (img);
				myOutputs[0] = null;	//generate error if some connected
			}
		}
		#endregion
    
    
		#region EXamImgFuncSharpen.Parameter
		/// <summary>
		/// Holds only the kernel choice, saved under "Type"; the default is Laplace3x3_1.
		/// </summary>
		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter, System.Runtime.Serialization.ISerializable
		{
			private SharpenType myType;
	
			public SharpenType Type
			{
				get	{return myType;}
				set	{myType = value;}
			}
     
			#region Constructor
			public Parameter ()
			{
				myType = SharpenType.Laplace3x3_1;
			}

			private Parameter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				myType = (SharpenType)info.GetInt32("Type");
			}
			#endregion

			#region GetObjectData

			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				info.AddValue("Type", myType);
			}

			#endregion

			#region Copy
			public override void Copy(EXamImgFunc.Parameter From)
			{
				// Copy accepts only the exact same runtime type; otherwise nothing changes.
				if (From.GetType() != this.GetType()) 
					return;
				EXamImgFuncSharpen.Parameter FromParam = From as EXamImgFuncSharpen.Parameter;
				myType = FromParam.Type;
			}
			#endregion
			/// <summary>
			/// Clone starts from the defaults and takes the type through Copy.
			/// </summary>
			public override EXamImgFunc.Parameter Clone()
			{
				EXamImgFuncSharpen.Parameter newParam = new EXamImgFuncSharpen.Parameter();
				newParam.Copy (this);
				return newParam;
			}

		}
		#endregion
	}
}
