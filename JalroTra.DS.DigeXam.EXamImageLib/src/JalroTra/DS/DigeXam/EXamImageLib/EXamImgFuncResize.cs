/*
 * Resamples the pixels in one image's rectangle into another image's rectangle. The scale factors
 * come from the ratio of the two rectangle sizes. Apply checks that both rectangles lie inside
 * their images, then locks the source whole and the destination at its rectangle. It turns the
 * Parameter's interpolation choice into an IPP interpolation mode and calls the resize routine
 * that matches the source pixel type. Parameter holds only that choice and serializes, copies and
 * clones it.
 */
using System;



namespace JalroTra.DS.DigeXam.EXamImageLib
{
	/// <summary>
	/// Summary description for EXamImgFuncResize.
	/// </summary>
	[Serializable()]
	public class EXamImgFuncResize : EXamImgFunc, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// The numeric values matter, because Parameter stores Type and reads it back with
		/// GetInt32.
		/// </summary>
		public enum InterpolationType
		{
			NN			=			0,
			Linear		=			1,
			Cubic		=			2
		};

		/// <summary>
		/// Constructor
		/// </summary>
		public EXamImgFuncResize()
		{
			// A new function starts with cubic interpolation, the Parameter default.
			Param = new Parameter();

		}

		private EXamImgFuncResize(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		/// <summary>
		/// Wraps the base myParam field; because the getter uses 'as', it yields null if myParam
		/// holds another parameter type.
		/// </summary>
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
			// Apply does nothing unless both ends exist, have non-empty rectangles and each
			// rectangle fits its image; for example, a 100-wide image with X=60 and Width=50 fails
			// because 110 > 100.
			if (myInputs[0] == null || myInputs[0].image == null || myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0 ||
				myInputs[0].rect.X < 0 || myInputs[0].rect.Y < 0 || myInputs[0].rect.Left + myInputs[0].rect.Width > myInputs[0].image.Info.Width || 
				myInputs[0].rect.Top + myInputs[0].rect.Height > myInputs[0].image.Info.Height || 
				myOutputs[0] == null || myOutputs[0].image == null || myOutputs[0].rect.Width == 0 || myOutputs[0].rect.Height == 0 || 
				myOutputs[0].rect.X < 0 || myOutputs[0].rect.Y < 0 || myOutputs[0].rect.Left + myOutputs[0].rect.Width > myOutputs[0].image.Info.Width ||
				myOutputs[0].rect.Top + myOutputs[0].rect.Height > myOutputs[0].image.Info.Height) 
				return;
			// The source is locked whole because the resize call takes the full image size plus
			// srcROI's offset. The destination is locked at its rectangle, so dst.DataPtr already
			// points at the ROI corner.
			EXamImageData src = myInputs[0].image.LockBits (EXamImage.LockMode.Read);
			EXamImageData dst = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, myOutputs[0].rect);

			IPP.IppiSize srcSize = new IPP.IppiSize (myInputs[0].image.Info.Width, myInputs[0].image.Info.Height);
			IPP.IppiRect srcROI = new IPP.IppiRect (myInputs[0].rect.X, myInputs[0].rect.Y, myInputs[0].rect.Width, myInputs[0].rect.Height);
			IPP.IppiSize dstRoiSize = new IPP.IppiSize (myOutputs[0].rect.Width, myOutputs[0].rect.Height);
			// For example, a 200x100 input rectangle resized to 100x50 gives factors of 0.5 and
			// 0.5.
			double horizontalScaleFactor = (double)myOutputs[0].rect.Width / (double)myInputs[0].rect.Width;
			double verticalScaleFactor = (double)myOutputs[0].rect.Height / (double)myInputs[0].rect.Height;
			// Cubic remains the mode if Param.Type matches no case.
			IPP.IppiInterpolType eInterp = IPP.IppiInterpolType.IPPI_INTER_CUBIC;
			switch (this.Param.Type)
			{
				case InterpolationType.Cubic:
						eInterp = IPP.IppiInterpolType.IPPI_INTER_CUBIC;
					break;
				case InterpolationType.Linear:
						eInterp = IPP.IppiInterpolType.IPPI_INTER_LINEAR;
					break;
				case InterpolationType.NN:
						eInterp = IPP.IppiInterpolType.IPPI_INTER_NN;
					break;
			}
			// if downscaling take Super Sampling interpolation
			if (horizontalScaleFactor < 0.98f)
			{
					// Only the horizontal factor is tested. Factors 0.5 and 2.0 choose super
					// sampling, while 1.0 and 0.5 keep the chosen mode, as does a horizontal
					// factor of 0.99.
					eInterp = IPP.IppiInterpolType.IPPI_INTER_SUPER;
			}	
			try 
			{
				// Each case pairs the pixel layout with its IPP variant, and AC4R leaves the
				// fourth channel alone. Other image types leave the output untouched.
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
						IPP.ippi.ippiResize_8u_C1R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstRoiSize,
								horizontalScaleFactor, verticalScaleFactor, eInterp);
						break;
					case EXamImage.ImageType.Gray16Bit:
						IPP.ippi.ippiResize_16u_C1R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstRoiSize,
							horizontalScaleFactor, verticalScaleFactor, eInterp);
						break;
					case EXamImage.ImageType.RGB32:
						IPP.ippi.ippiResize_8u_AC4R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstRoiSize,
							horizontalScaleFactor, verticalScaleFactor, eInterp);
						break;
				}
			}
			catch (Exception ex) {string a = ex.Message;}

			// Both unlocks run whether or not the resize threw, because the exception is caught
			// above.
			myInputs[0].image.UnlockBits (ref src);
			myOutputs[0].image.UnlockBits (ref dst);

		}


		#endregion
    
    
		#region EXamImgFuncResize.Parameter
		/// <summary>
		/// Holds the interpolation choice, saved under the single key "Type".
		/// </summary>
		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter, System.Runtime.Serialization.ISerializable
		{
	
			private EXamImgFuncResize.InterpolationType myType;
	
			public EXamImgFuncResize.InterpolationType Type
			{
				get	{return myType;}
				set	{myType = value;}
			}
     
			#region Constructor
			public Parameter ()
			{
				myType = InterpolationType.Cubic;
			}

			private Parameter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				// Reads back the enum stored as an integer by GetObjectData.
				myType = (InterpolationType)info.GetInt32("Type");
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
				// Copy accepts only the exact same runtime type; anything else leaves this
				// instance unchanged.
				if (From.GetType() != this.GetType()) 
					return;
				EXamImgFuncResize.Parameter FromParam = From as EXamImgFuncResize.Parameter;
				myType = FromParam.Type;
			}
			#endregion
			/// <summary>
			/// Clone starts from the defaults and overwrites them through Copy, so any new field
			/// must also be copied in Copy to survive cloning.
			/// </summary>
			public override EXamImgFunc.Parameter Clone()
			{
				EXamImgFuncResize.Parameter newParam = new EXamImgFuncResize.Parameter();
				newParam.Copy (this);
				return newParam;
			}

		}
		#endregion


	}
}
