/*
 * Maps each pixel of an image region through a table of levels and values, using IPP lookup
 * routines for 16-bit gray, 8-bit palette and 32-bit RGB images. The table is applied as steps,
 * with linear interpolation or with cubic interpolation. The nested Parameter holds the Levels and
 * Values tables and the interpolation type; it is serialized, copied and reached through the Param
 * property. Apply checks the input, picks an output and dispatches on Type to one of three private
 * methods, each of which locks both regions, runs the lookup for the pixel format and unlocks.
 * When no output is set, the result goes into a clone of the input, which is then copied back into
 * the input image.
 */
using System;
using System.Runtime.Serialization;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable()]
	public class EXamImgFuncLut : EXamImgFunc, ISerializable
	{
		#region class Parameter
		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter, ISerializable
		{
			#region class fields & properties

			/// <summary>
			/// Level breakpoints of the table. The setter stores the caller's array itself, so
			/// later changes to that array show up here. Null is allowed and counts as zero levels
			/// in the Apply methods.
			/// </summary>
			private int[] myLevels;
			public int[] Levels {
				get { 
					return myLevels; }
				set { 
					myLevels = value; }
			}
			
			/// <summary>
			/// Output values that match Levels entry by entry; the setter also stores the caller's
			/// array itself.
			/// </summary>
			private int[] myValues;
			public int[] Values	{	
				get { 
					return myValues; }
				set{ 
					myValues = value; }
			}

			/// <summary>
			/// Selects which lookup Apply runs: steps (Const), linear or cubic. New parameters
			/// start with Linear.
			/// </summary>
			private LutType myType;
			public LutType Type	{ 
				get { 
					return myType; }
				set { 
					myType = value; }
			}
			#endregion class fields & properties

			#region constructors and destructor
			public Parameter() : base()
			{
				myType = LutType.Linear;
			}
			
			/// <summary>
			/// Reads back the three entries that GetObjectData writes, so the key names in both
			/// methods must match. The type is stored as an integer, so reordering LutType would
			/// change what saved data means.
			/// </summary>
			private Parameter(SerializationInfo info, StreamingContext context) : base()				
			{
				myLevels = (int[])info.GetValue("Levels",typeof(Int32[]));
				myValues = (int[])info.GetValue("Values",typeof(Int32[]));
				myType = (LutType)info.GetInt32("LutType");
			}
			#endregion constructors and destructor

			#region class methods

			public override void GetObjectData(SerializationInfo info, StreamingContext context) 
			{
				info.AddValue("Levels", myLevels);
				info.AddValue("Values", myValues);
				info.AddValue("LutType", (int)myType);
			}

			/// <summary>
			/// Does nothing when From is a different parameter type, so the current tables stay in
			/// place.
			/// </summary>
			public override void Copy(EXamImgFunc.Parameter From) {
				if (From.GetType() != GetType())
					return;
				EXamImgFuncLut.Parameter _From = From as EXamImgFuncLut.Parameter;
				// The arrays are cloned, so the two parameters never share them.
				myLevels = _From.Levels == null ? null : (int[])_From.Levels.Clone();
				myValues = _From.Values == null ? null : (int[])_From.Values.Clone();
				myType = _From.Type;
			}

			#endregion  class methods
		}
		#endregion class Parameter

		public EXamImgFuncLut() : base()
		{
			Param = new Parameter();
		}

		private EXamImgFuncLut(SerializationInfo info, StreamingContext context) : base (info,context) {}

		#region properties

		/// <summary>
		/// Hides the base Param with the LUT-specific type. The getter returns null if the base
		/// field holds some other parameter type.
		/// </summary>
		public new Parameter Param {
			get { return myParam as Parameter; }
			set { myParam = value; }
		}

		#endregion properties

		#region class methods

		/// <summary>
		/// Runs base.Apply first. It then leaves the image untouched when there is no input image
		/// or its rect is empty. A Type value other than the three listed falls through the switch
		/// without any lookup.
		/// </summary>
		public override void Apply()
		{
			base.Apply ();

			if ((myInputs[0] == null) || (myInputs[0].image == null) || (myInputs[0].rect.Width==0) || (myInputs[0].rect.Height==0))
				return;

			EXamImage _Temp = null;
			// Without an output, a clone of the input becomes the output over the same rect, so
			// the lookup reads the original and writes into the clone. The clone is then copied
			// back into the input and the output slot is cleared again, so the next call also
			// works in place.
			if (myOutputs[0]==null)
			{
				_Temp = myInputs[0].image.Clone();
				myOutputs[0] = new FuncImageRect (_Temp, myInputs[0].rect);
			}

			switch (Param.Type)
			{
				case LutType.Const:
					ApplyConst ();
					break;
				case LutType.Linear:
					ApplyLinear ();
					break;
				case LutType.Cubic:
					ApplyCubic ();
					break;
			}

			if (_Temp!=null)
			{
				myInputs[0].image.Copy (_Temp);
				myOutputs[0] = null;
			}
		}

		private unsafe void ApplyCubic ()
		{
			// Locks the input rect for reading and the output rect for writing. The processed size
			// is the smaller of the two rects in each direction: input 200x100 and output 150x120
			// give 150x100. Both locks are released after the try block, even when the lookup
			// throws.
			EXamImageData ImageData = myInputs[0].image.LockBits (EXamImage.LockMode.Read, myInputs[0].rect);
			EXamImageData LutOut = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, myOutputs[0].rect);
			IPP.IppiSize _Size = new IPP.IppiSize (Math.Min (myInputs[0].rect.Width, myOutputs[0].rect.Width), 
				Math.Min (myInputs[0].rect.Height, myOutputs[0].rect.Height));
			// Values is passed with this same count, so it needs at least as many entries as
			// Levels. No Levels table passes no levels, which the lookup refuses.
			int _Levels = Param.Levels == null ? 0 : Param.Levels.Length;
			try 
			{
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Gray16Bit:
						// XOR with 32768 flips bit 15, turning unsigned pixels into the signed
						// range that the 16s routine expects, so Levels and Values for 16-bit
						// images use that shifted range. An unsigned 40000 is looked up as 7232,
						// and an output value of 7232 is flipped back to 40000. The input is
						// flipped back afterwards and the output is flipped into unsigned form.
						IPP.ippi.ippiXorC_16u_C1IR (32768, ImageData.DataPtr, ImageData.Pitch, _Size);
						unsafe
						{						
							IPP.ippi.ippiLUT_Cubic_16s_C1R (ImageData.DataPtr, ImageData.Pitch, 
								LutOut.DataPtr, LutOut.Pitch, _Size, Param.Values, Param.Levels, _Levels);
						}
						IPP.ippi.ippiXorC_16u_C1IR (32768, ImageData.DataPtr, ImageData.Pitch, _Size);
						IPP.ippi.ippiXorC_16u_C1IR (32768, LutOut.DataPtr, LutOut.Pitch, _Size);
						break;
					case EXamImage.ImageType.Pal8Bit:
						unsafe
						{						
							IPP.ippi.ippiLUT_Cubic_8u_C1R (ImageData.DataPtr, ImageData.Pitch, 
								LutOut.DataPtr, LutOut.Pitch, _Size, Param.Values, Param.Levels, _Levels);
						}
						break;
					case EXamImage.ImageType.RGB32:
					unsafe
					{
						// The same Values and Levels tables are pinned while IPP reads them and
						// passed for each of the three color channels, so every color gets one
						// curve. A null or empty table throws at the pin, and the catch below
						// takes it before the unlock.
						fixed (int * pTableValues = &Param.Values[0])
						{
							IntPtr[] _Values = new IntPtr[3] {(IntPtr)pTableValues, (IntPtr)pTableValues, (IntPtr)pTableValues};
							fixed (int * pTableLevels = &Param.Levels[0])
							{
								IntPtr[] _LevelTables = new IntPtr[3] {(IntPtr)pTableLevels, (IntPtr)pTableLevels, (IntPtr)pTableLevels};
								int[] _LevelCounts =  new int[3]{_Levels, _Levels, _Levels};

								IPP.ippi.ippiLUT_Cubic_8u_AC4R (ImageData.DataPtr, ImageData.Pitch, 
									LutOut.DataPtr, LutOut.Pitch, _Size, _Values, _LevelTables, _LevelCounts); 
							}
						}
					}
					break; 
				}
			}
			catch (Exception) {}
			myInputs[0].image.UnlockBits (ref ImageData);
			myOutputs[0].image.UnlockBits (ref LutOut);
		}

		private unsafe void ApplyLinear ()
		{
			EXamImageData ImageData = myInputs[0].image.LockBits (EXamImage.LockMode.Read, myInputs[0].rect);
			EXamImageData LutOut = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, myOutputs[0].rect);
			IPP.IppiSize _Size = new IPP.IppiSize (Math.Min (myInputs[0].rect.Width, myOutputs[0].rect.Width), 
				Math.Min (myInputs[0].rect.Height, myOutputs[0].rect.Height));
			// Same flow as ApplyCubic, but the table is applied with linear interpolation between
			// the levels.
			int _Levels = Param.Levels == null ? 0 : Param.Levels.Length;
			try 
			{
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Gray16Bit:
						IPP.ippi.ippiXorC_16u_C1IR (32768, ImageData.DataPtr, ImageData.Pitch, _Size);
						unsafe
						{						
							IPP.ippi.ippiLUT_Linear_16s_C1R (ImageData.DataPtr, ImageData.Pitch, 
							LutOut.DataPtr, LutOut.Pitch, _Size, Param.Values, Param.Levels, _Levels);
						}
						IPP.ippi.ippiXorC_16u_C1IR (32768, ImageData.DataPtr, ImageData.Pitch, _Size);
						IPP.ippi.ippiXorC_16u_C1IR (32768, LutOut.DataPtr, LutOut.Pitch, _Size);
						break;
					case EXamImage.ImageType.Pal8Bit:
						unsafe
						{						
							IPP.ippi.ippiLUT_Linear_8u_C1R (ImageData.DataPtr, ImageData.Pitch, 
							LutOut.DataPtr, LutOut.Pitch, _Size, Param.Values, Param.Levels, _Levels);
						}
						break;
					case EXamImage.ImageType.RGB32:
						unsafe
						{
							fixed (int * pTableValues = &Param.Values[0])
							{
								IntPtr[] _Values = new IntPtr[3] {(IntPtr)pTableValues, (IntPtr)pTableValues, (IntPtr)pTableValues};
								fixed (int * pTableLevels = &Param.Levels[0])
								{
									IntPtr[] _LevelTables = new IntPtr[3] {(IntPtr)pTableLevels, (IntPtr)pTableLevels, (IntPtr)pTableLevels};
									int[] _LevelCounts =  new int[3]{_Levels, _Levels, _Levels};

									IPP.ippi.ippiLUT_Linear_8u_AC4R (ImageData.DataPtr, ImageData.Pitch, 
										LutOut.DataPtr, LutOut.Pitch, _Size, _Values, _LevelTables, _LevelCounts); 
								}
							}
						}
						break; 
				}
			}
			catch (Exception) {}
			myInputs[0].image.UnlockBits (ref ImageData);
			myOutputs[0].image.UnlockBits (ref LutOut);
		}

		private unsafe void ApplyConst ()
		{
			EXamImageData ImageData = myInputs[0].image.LockBits (EXamImage.LockMode.Read, myInputs[0].rect);
			EXamImageData LutOut = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, myOutputs[0].rect);
			IPP.IppiSize _Size = new IPP.IppiSize (Math.Min (myInputs[0].rect.Width, myOutputs[0].rect.Width), 
				Math.Min (myInputs[0].rect.Height, myOutputs[0].rect.Height));
			// Same flow with IPP's plain lookup, which gives each range between two levels one
			// constant value instead of interpolating.
			int _Levels = Param.Levels == null ? 0 : Param.Levels.Length;
			try 
			{
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Gray16Bit:
						// Bit 15 is flipped around the lookup here as well, so 16-bit tables use
						// the same shifted range as in ApplyCubic.
						IPP.ippi.ippiXorC_16u_C1IR (32768, ImageData.DataPtr, ImageData.Pitch, _Size);
						unsafe
						{						
						IPP.ippi.ippiLUT_16s_C1R (ImageData.DataPtr, ImageData.Pitch, 
							LutOut.DataPtr, LutOut.Pitch, _Size, Param.Values, Param.Levels, _Levels);
						}
						IPP.ippi.ippiXorC_16u_C1IR (32768, ImageData.DataPtr, ImageData.Pitch, _Size);
						IPP.ippi.ippiXorC_16u_C1IR (32768, LutOut.DataPtr, LutOut.Pitch, _Size);
						break;
					case EXamImage.ImageType.Pal8Bit:
						unsafe
						{						
						IPP.ippi.ippiLUT_8u_C1R (ImageData.DataPtr, ImageData.Pitch, 
							LutOut.DataPtr, LutOut.Pitch, _Size, Param.Values, Param.Levels, _Levels);
						}
						break;
					case EXamImage.ImageType.RGB32:
						unsafe
						{
							fixed (int * pTableValues = &Param.Values[0])
							{
								IntPtr[] _Values = new IntPtr[3] {(IntPtr)pTableValues, (IntPtr)pTableValues, (IntPtr)pTableValues};
								fixed (int * pTableLevels = &Param.Levels[0])
								{
									IntPtr[] _LevelTables = new IntPtr[3] {(IntPtr)pTableLevels, (IntPtr)pTableLevels, (IntPtr)pTableLevels};
									int[] _LevelCounts =  new int[3]{_Levels, _Levels, _Levels};

									IPP.ippi.ippiLUT_8u_AC4R (ImageData.DataPtr, ImageData.Pitch, 
									LutOut.DataPtr, LutOut.Pitch, _Size, _Values, _LevelTables, _LevelCounts); 
								}
							}
						}
						break; 
				}
			}
			catch (Exception) {}
			myInputs[0].image.UnlockBits (ref ImageData);
			myOutputs[0].image.UnlockBits (ref LutOut);
		}

		#endregion class methods

		/// <summary>
		/// The parameter serializes this as an integer, so member order fixes the saved values:
		/// Const 0, Linear 1, Cubic 2.
		/// </summary>
		public enum LutType 
		{
			Const,
			Linear,
			Cubic,
		}
	}
}
