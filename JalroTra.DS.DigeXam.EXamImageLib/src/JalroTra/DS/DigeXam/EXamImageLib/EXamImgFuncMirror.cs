/*
 * Flips an image region about a horizontal axis, a vertical axis or both, using IPP mirror
 * routines for 16-bit gray, 8-bit palette and 32-bit RGB images. The nested Parameter holds the
 * MirrorType, Horizontal by default, and stores it as an integer when serialized. Apply maps the
 * type to an IPP axis, then either mirrors the input in place when no output is set or writes the
 * mirrored input into the output region. The in-place path uses no clone: it locks the input for
 * reading and writing and calls the in-place routines.
 */
using System;
using System.Runtime.Serialization;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable()]
	public class EXamImgFuncMirror : EXamImgFunc, ISerializable
	{
		#region class Parameter
		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter, ISerializable
		{
			#region class fields & properties

			private MirrorType myType;
			public MirrorType Type	{ 
				get { 
					return myType; }
				set { 
					myType = value; }
			}
			#endregion class fields & properties

			#region constructors and destructor
			public Parameter() : base(){
				myType = MirrorType.Horizontal;
			}
			
			/// <summary>
			/// Reads the integer that GetObjectData writes under the same key, so the enum's member
			/// order fixes what each stored number means.
			/// </summary>
			private Parameter(SerializationInfo info, StreamingContext context) : base()				
			{
				myType = (MirrorType)info.GetInt32("MirrorType");
			}
			#endregion constructors and destructor

			#region class methods

			public override void GetObjectData(SerializationInfo info, StreamingContext context) 
			{
				info.AddValue("MirrorType", (int)myType);
			}

			/// <summary>
			/// Leaves the type unchanged when From is a different parameter type.
			/// </summary>
			public override void Copy(EXamImgFunc.Parameter From) {
				if (From.GetType() != GetType())
					return;
				EXamImgFuncMirror.Parameter _From = From as EXamImgFuncMirror.Parameter;
				myType = _From.Type;
			}

			public override EXamImgFunc.Parameter Clone() {
				EXamImgFuncMirror.Parameter _Temp = new EXamImgFuncMirror.Parameter ();
				_Temp.Copy (this);
				return (_Temp);
			}
			#endregion  class methods
		}
		#endregion class Parameter

		public EXamImgFuncMirror() : base()
		{
			Param = new Parameter();
		}

		private EXamImgFuncMirror(SerializationInfo info, StreamingContext context) : base (info,context) {}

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

			// None makes Apply return without touching the image, as does a missing input or an
			// empty rect.
			if ((myInputs[0] == null) || (myInputs[0].image == null) || (myInputs[0].rect.Width==0) || (myInputs[0].rect.Height==0) ||
				(Param.Type==EXamImgFuncMirror.MirrorType.None))
				return;

			IPP.IppiAxis _Axis;
			switch (Param.Type)
			{
				case MirrorType.Both:
					_Axis = IPP.IppiAxis.ippAxsBoth;
					break;
	            // Enum values not listed here fall back to the horizontal axis, the same as
	            // Horizontal.
	            case MirrorType.Horizontal:
	            default:
					_Axis = IPP.IppiAxis.ippAxsHorizontal;
		            break;
				case MirrorType.Vertical:
					_Axis = IPP.IppiAxis.ippAxsVertical;
					break;
			}

			// No output means mirroring in place. The input is locked ReadWrite, OutData stays
			// null, and only the input is unlocked at the end.
			bool _InPlace = (myOutputs[0]==null ? true : false);

			EXamImageData ImageData = myInputs[0].image.LockBits ((!_InPlace ? EXamImage.LockMode.Read : EXamImage.LockMode.ReadWrite), myInputs[0].rect);
			EXamImageData OutData = null;
			if (!_InPlace)
			   OutData = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, myOutputs[0].rect);

			// The input rect sets the size, cut to the output rect when that is smaller.
			IPP.IppiSize _Size = new IPP.IppiSize (myInputs[0].rect.Width, myInputs[0].rect.Height);
			// An input rect of 300x200 and an output rect of 250x220 give a 250x200 mirror.
			if (!_InPlace)
				_Size = new IPP.IppiSize (Math.Min (_Size.width, myOutputs[0].rect.Width), Math.Min (_Size.height, myOutputs[0].rect.Height));

			try 
			{	
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Gray16Bit:
						unsafe
						{						
							if (_InPlace)
								IPP.ippi.ippiMirror_16u_C1IR (ImageData.DataPtr, ImageData.Pitch, _Size, _Axis);
							else
								IPP.ippi.ippiMirror_16u_C1R (ImageData.DataPtr, ImageData.Pitch,
									OutData.DataPtr, OutData.Pitch, _Size, _Axis);	
						}
						break;
					case EXamImage.ImageType.Pal8Bit:
						unsafe 
						{
							if (_InPlace)
								IPP.ippi.ippiMirror_8u_C1IR (ImageData.DataPtr, ImageData.Pitch, _Size, _Axis);
							else
								IPP.ippi.ippiMirror_8u_C1R (ImageData.DataPtr, ImageData.Pitch,
									OutData.DataPtr, OutData.Pitch, _Size, _Axis);	
						}
						break;
					case EXamImage.ImageType.RGB32:
						if (_InPlace)
							IPP.ippi.ippiMirror_8u_AC4IR (ImageData.DataPtr, ImageData.Pitch, _Size, _Axis);
						else
							IPP.ippi.ippiMirror_8u_AC4R (ImageData.DataPtr, ImageData.Pitch,
								OutData.DataPtr, OutData.Pitch, _Size, _Axis);	
						break;
				}
			}
			catch (Exception exc)
			{
				String nice = exc.Message;
			}
			myInputs[0].image.UnlockBits (ref ImageData);
			if (!_InPlace)
				myOutputs[0].image.UnlockBits (ref OutData);
		}

		#endregion class methods

		#region class types

		/// <summary>
		/// Serialized as its integer value (None 0, Horizontal 1, Vertical 2, Both 3), so adding a
		/// member anywhere but the end would change what saved data means.
		/// </summary>
		public enum MirrorType 
		{
			None,
			Horizontal,
			Vertical,
			Both,
		}
		#endregion class types
	}
}
