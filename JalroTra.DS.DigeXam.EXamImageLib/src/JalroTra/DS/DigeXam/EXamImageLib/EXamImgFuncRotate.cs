/*
 * Turns the pixels in an input rectangle by a free angle around the rectangle's centre, or by a
 * fixed quarter turn, and writes them into the output rectangle. With no output connected, Apply
 * rotates into a clone of the input image, copies the clone back into the input and clears the
 * output, which works in place. Parameter.Type chooses between centre rotation by Parameter.Angle
 * and plain rotation with a fixed angle and shift. Every path uses cubic interpolation and picks
 * the IPP routine for the pixel type.
 */
using System;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	/// <summary>
	/// Summary description for EXamImgFuncRotate.
	/// </summary>
	[Serializable()]
	public class EXamImgFuncRotate : EXamImgFunc, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// The numeric values are stored by Parameter and read back with GetInt32. None makes Apply
		/// return before any image is locked.
		/// </summary>
		public enum RotationType
		{
			None		=		0,
			Free		=		1,
			Degree90	=		2, 
			Degree180	=		3,
			Degree270	=		4
		}


		/// <summary>
		/// The default parameter is a Free rotation by angle 0.
		/// </summary>
		public EXamImgFuncRotate()
		{
			Param = new Parameter();
		}


		private EXamImgFuncRotate(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// The getter uses 'as', so it yields null if myParam holds a different parameter type.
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
			// Only the input is checked here; a missing output is handled next.
			if (myInputs[0] == null || myInputs[0].image == null || myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0 ||
				this.Param.Type == RotationType.None) 
				return;

			EXamImage img = null;
			// In-place path: the clone becomes the output with the input's rectangle, and a
			// non-null img marks that the result must be copied back at the end.
			if (myOutputs[0] == null)
			{
				img = myInputs[0].image.Clone();
				myOutputs[0] = new EXamImgFunc.FuncImageRect (img, myInputs[0].rect);
			}

			EXamImageData src = myInputs[0].image.LockBits (EXamImage.LockMode.Read, myInputs[0].rect);
			EXamImageData dst = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, myOutputs[0].rect);

			// The source is locked at its rectangle, so srcSize is only the rectangle's size and
			// both ROIs start at the locked origin.
			IPP.IppiSize srcSize = new IPP.IppiSize (myInputs[0].rect.Width, myInputs[0].rect.Height);
			IPP.IppiRect srcROI = new IPP.IppiRect (0, 0, myInputs[0].rect.Width, myInputs[0].rect.Height);
			IPP.IppiRect dstROI = new IPP.IppiRect (0, 0, myOutputs[0].rect.Width, myOutputs[0].rect.Height);

			// Integer division happens before the conversion to double, so a 301-wide rectangle
			// gives a centre of 150.
			double xShift = myInputs[0].rect.Width/2;
			double yShift = myInputs[0].rect.Height/2;
			double newXShift = 0;
			double newYShift = 0;
			// Angle stays 0 unless a case below sets it. For Free, Param.Angle is passed on
			// unchanged.
			double angle = 0;

			switch (this.Param.Type)
			{
				case RotationType.Free:
		
					angle = this.Param.Angle;
					break;
				// The shifts move the turned region back into the destination rectangle, whose last
				// pixel is at (Width-1, Height-1). For a 300 x 200 output: 90 uses (0, 199), 180 uses
				// (299, 199) and 270 uses (299, 0).
				case RotationType.Degree90:
					newXShift = 0;
					newYShift = myOutputs[0].rect.Height - 1;
					angle = 90;
					break;
				case RotationType.Degree180:
				{
					newXShift = myOutputs[0].rect.Width - 1;
					newYShift = myOutputs[0].rect.Height - 1;
					angle = 180;
					break;
				}
				case RotationType.Degree270:
				{
					newXShift = myOutputs[0].rect.Width - 1;
					angle = 270;
					break;
				}
			}
			try 
			{
				// Free uses the centre-based call with (xShift, yShift). The quarter turns use the
				// shift-based call with (newXShift, newYShift). Other image types are skipped.
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
					{
						if (this.Param.Type == RotationType.Free)
							IPP.ippi.ippiRotateCenter_8u_C1R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstROI,
								angle, xShift, yShift, IPP.IppiInterpolType.IPPI_INTER_CUBIC);
						else
							IPP.ippi.ippiRotate_8u_C1R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstROI,
								angle, newXShift, newYShift, IPP.IppiInterpolType.IPPI_INTER_CUBIC);

						break;
					}
					case EXamImage.ImageType.Gray16Bit:
					{
						if (this.Param.Type == RotationType.Free)
							IPP.ippi.ippiRotateCenter_16u_C1R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstROI,
								angle, xShift, yShift, IPP.IppiInterpolType.IPPI_INTER_CUBIC);
						else
							IPP.ippi.ippiRotate_16u_C1R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstROI,
								angle, newXShift, newYShift, IPP.IppiInterpolType.IPPI_INTER_CUBIC);

						break;
					}
					case EXamImage.ImageType.RGB32:
					{
						if (this.Param.Type == RotationType.Free)
							IPP.ippi.ippiRotateCenter_8u_AC4R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstROI,
								angle, xShift, yShift, IPP.IppiInterpolType.IPPI_INTER_CUBIC);
						else
							IPP.ippi.ippiRotate_8u_AC4R (src.DataPtr, srcSize, src.Pitch, srcROI, dst.DataPtr, dst.Pitch, dstROI,
								angle, newXShift, newYShift, IPP.IppiInterpolType.IPPI_INTER_CUBIC);

						break;
					}
				}
			}
			catch (Exception ex) {string a = ex.Message;}

			// The locks are released before the copy-back, which works on the whole input image.
			myInputs[0].image.UnlockBits (ref src);
			myOutputs[0].image.UnlockBits (ref dst);

			if (img != null)
			{
				// Writes the rotated clone back into the input image, then drops the temporary
				// output so no later consumer reads it.
				myInputs[0].image.Copy (img);
				myOutputs[0] = null;	//generate error if some connected
			}

		}
		#endregion
    
    
		#region EXamImgFuncRotate.Parameter
		/// <summary>
		/// Holds the rotation mode and, for Free, the angle; both are saved under "Angle" and
		/// "Type".
		/// </summary>
		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter
		{
			private double myAngle;
			private EXamImgFuncRotate.RotationType myType;
	
			public double Angle
			{
				get	{return myAngle;}
				set	{myAngle = value;}
			}
			public EXamImgFuncRotate.RotationType Type
			{
				get	{return myType;}
				set	{myType = value;}
			}
     
			#region Constructor
			public Parameter ()
			{
				myAngle = 0;
				myType = RotationType.Free;
			}

			private Parameter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				// Reads the two values in the form GetObjectData wrote them.
				myAngle = info.GetDouble("Angle");
				myType = (RotationType)info.GetInt32("Type");
			}
			#endregion

			#region GetObjectData

			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				info.AddValue("Angle", myAngle);
				info.AddValue("Type", myType);
			}

			#endregion

			#region Copy
			public override void Copy(EXamImgFunc.Parameter From)
			{
				// Copy accepts only the exact same runtime type; otherwise this instance is left
				// unchanged.
				if (From.GetType() != this.GetType()) 
					return;
				EXamImgFuncRotate.Parameter FromParam = From as EXamImgFuncRotate.Parameter;
				myAngle = FromParam.Angle;
				myType = FromParam.Type;
			}
			#endregion
			/// <summary>
			/// Clone builds the defaults (Free, 0) and overwrites both fields through Copy.
			/// </summary>
			public override EXamImgFunc.Parameter Clone()
			{
				EXamImgFuncRotate.Parameter newParam = new EXamImgFuncRotate.Parameter();
				newParam.Copy (this);
				return newParam;
			}

		}
		#endregion
	}
}
