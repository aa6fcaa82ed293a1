/*
 * Recolors an image by passing each RGB channel through a sine-shaped lookup table, using IPP's
 * ippiLUT_8u_AC4R on 32-bit RGB pixel data. Apply converts non-RGB32 input or output images with
 * EXamImgFuncFormatConverter, builds the tables from the nested Parameter's per-channel phase,
 * frequency and Abs flag, then maps the overlap of the input and output rectangles. With no output
 * image set, the result is written back into the input image. The lookup arrays are rebuilt on
 * construction and deserialization, not stored.
 */
using System;
using System.Runtime.Serialization;


namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable]
	public class EXamImgFuncPseudoColors: EXamImgFunc, ISerializable 
	{
		public EXamImgFuncPseudoColors() 
		{
			Param = new Parameter();
			Init();
		}


		/// <summary>
		/// Each channel gets two 257-entry tables. The levels tables hold 0..256, so entry i of a
		/// LUT is the value for input level i. myAnLevels tells IPP that each channel has 257
		/// levels.
		/// </summary>
		void Init() 
		{
			myLUT = new int[3][];
			myLevels = new int[3][];
			myLevels[0] = new int[257];
			myLevels[1] = new int[257];
			myLevels[2] = new int[257];
			for (int i = 0; i < 257; i++)
			{
				myLevels[0][i] = i;
				myLevels[1][i] = i;
				myLevels[2][i] = i;
			}
			myLUT[0] = new int[257];
			myLUT[1] = new int[257];
			myLUT[2] = new int[257];
			myAnLevels = new int[3];
			myAnLevels[0] = 257;
			myAnLevels[1] = 257;
			myAnLevels[2] = 257;
		}


		/// <summary>
		/// Init runs after the base restores its state, because the lookup arrays are not part of
		/// the serialized data.
		/// </summary>
		EXamImgFuncPseudoColors(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			Init();
		}


		public Parameter Param 
		{
			get { return myParam as Parameter; }
			set { myParam = value; }
		}


		/// <summary>
		/// Returns the live arrays filled by the last Apply, not copies.
		/// </summary>
		public int[][] LUT
		{
			get { return myLUT; }
		}


		public override void Apply() 
		{
			unsafe 
			{
				base.Apply ();
				if (myInputs[0] == null || myInputs[0].image == null || myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0) 
				{
					return;
				}

				EXamImage tmpSource = null, origSource = null;

				// Non-RGB32 input is converted into a temporary RGB32 image, which takes the
				// input's place until Apply ends. The original is kept in origSource.
				if (myInputs[0].image.Info.Type != EXamImage.ImageType.RGB32) 
				{
					tmpSource = new EXamImage();
					tmpSource.Create(myInputs[0].image.Info.Width, myInputs[0].image.Info.Height, EXamImage.ImageType.RGB32);
					EXamImgFuncFormatConverter conv = new EXamImgFuncFormatConverter();
					conv.SetInput(0, myInputs[0].image);
					conv.SetOutput(0, tmpSource);
					conv.Apply();
					origSource = myInputs[0].image;
					myInputs[0] = new FuncImageRect(tmpSource, myInputs[0].rect);
				}

				EXamImage origDest = null;
				// With no output set, the result goes to a new RGB32 image the size of the input.
				// It is later copied into the input.
				if (myOutputs[0] == null) 
				{
					origDest = new EXamImage();
					origDest.Create(myInputs[0].image.Info.Width, myInputs[0].image.Info.Height, EXamImage.ImageType.RGB32);
					myOutputs[0] = new FuncImageRect(origDest, myInputs[0].rect);
				}

				EXamImage tmpDest;
				if (myOutputs[0].image.Info.Type != EXamImage.ImageType.RGB32) 
				{
					tmpDest = new EXamImage();
					tmpDest.Create(myOutputs[0].image.Info.Width, myOutputs[0].image.Info.Height, EXamImage.ImageType.RGB32);
					EXamImgFuncFormatConverter conv = new EXamImgFuncFormatConverter();
					conv.SetInput(0, myOutputs[0].image);
					conv.SetOutput(0, tmpDest);
					conv.Apply();

					myOutputs[0].image.Copy(tmpDest);
					tmpDest.Dispose();
				}

				for (int c = 0; c < 3; c++)
				{
					for (int i = 0; i < 257; i++)
					{
						// Phase is counted in 1/256 of a cycle, and Frequency scales the whole
						// angle. With Phase 0 and Frequency 1, i = 64 gives sin(π/2) = 1, so the
						// non-Abs table holds (1+1)*128 = 256, while i = 0 gives 128.
						double res = Math.Sin((i * 2 * Math.PI / 256 + Param.Phase[c] * 2 * Math.PI / 256) * Param.Frequency[c]);
						if (Param.Abs)
						{
							// Abs folds the negative half upward, giving values from 0 to 256 with
							// two peaks per cycle.
							myLUT[c][i] = (int) (Math.Abs(res) * 256);
						}
						else
						{
							myLUT[c][i] = (int) ((res + 1) * 128);
						}
					}
				}
				EXamImageData source = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
				EXamImageData dest = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);
				// Only the overlap of the two rectangles is mapped, so rectangles of different
				// sizes are not read or written past either one.
				IPP.IppiSize roi = new IPP.IppiSize (Math.Min (myInputs[0].rect.Width, myOutputs[0].rect.Width), Math.Min (myInputs[0].rect.Height, myOutputs[0].rect.Height));
				try 
				{
					IntPtr[] anLut = new IntPtr[3];
					IntPtr[] anLevels = new IntPtr[3];
					fixed (int * pLUT0 = &myLUT[0][0]) 
					{
						// The pointers stay valid only inside the nested fixed blocks, so the IPP
						// call has to stay inside them.
						anLut[0] = (IntPtr) pLUT0;
						fixed (int * pLUT1 = &myLUT[1][0]) 
						{
							anLut[1] = (IntPtr) pLUT1;
							fixed (int * pLUT2 = &myLUT[2][0]) 
							{
								anLut[2] = (IntPtr) pLUT2;
								fixed (int * pLevels0 = &myLevels[0][0]) 
								{
									anLevels[0] = (IntPtr) pLevels0;
									// All three channels share one levels array, since their
									// levels are identical. The AC4 variant leaves the alpha byte
									// unprocessed.
									anLevels[1] = (IntPtr) pLevels0;
									anLevels[2] = (IntPtr) pLevels0;
									IPP.ippi.ippiLUT_8u_AC4R(source.DataPtr, source.Pitch, dest.DataPtr, dest.Pitch, roi, anLut, anLevels, myAnLevels);
								 }
							}
						}
					}
				} 
				catch (Exception) {}

				myInputs[0].image.UnlockBits(ref source);
				myOutputs[0].image.UnlockBits(ref dest);

				// The input was already RGB32 and no output was given. The result is copied into
				// the input, and the output slot is cleared so the next Apply creates a fresh
				// image.
				if (origDest != null && tmpSource == null) 
				{
					myInputs[0].image.Copy(origDest);
					myOutputs[0] = null;
				}
				if (tmpSource != null) 
				{
					origSource.Copy(origDest);
					// The input slot gets its own image back, and a result image made here is not
					// kept as the output of the next Apply.
					myInputs[0] = new FuncImageRect(origSource, myInputs[0].rect);
					if (origDest != null)
						myOutputs[0] = null;
					tmpSource.Dispose();
					tmpSource = null;
				}
				// The result image made here has been copied into the input.
				if (origDest != null)
					origDest.Dispose();
			
			}
		}

		int[][] myLUT;
		int[][] myLevels;
		int[] myAnLevels;


		/// <summary>
		/// Phase and Frequency are indexed 0..2, the same way as the LUT channels.
		/// </summary>
		[Serializable]
		public class Parameter: EXamImgFunc.Parameter, ISerializable 
		{
			public int[] Phase
			{
				get { return myPhase; }
				set { myPhase = value; }
			}


			public double[] Frequency
			{
				get { return myFrequency; }
				set { myFrequency = value; }
			}


			public bool Abs
			{
				get { return myAbs; }
				set { myAbs = value; }
			}


			public Parameter() 
			{
				myPhase = new int[3];
				myPhase[0] = 0;
				// Phases 0, 86 and 171 are about a third of 256 apart, so the three channel curves
				// are shifted by roughly 120 degrees.
				myPhase[1] = 86;
				myPhase[2] = 171;

				myFrequency = new double[3];
				myFrequency[0] = 1;
				myFrequency[1] = 1;
				myFrequency[2] = 1;

				myAbs = false;
			}


			/// <summary>
			/// Reads the same keys that GetObjectData writes, so the names must match.
			/// </summary>
			Parameter(SerializationInfo info, StreamingContext context) 
			{
				myPhase = (int[]) info.GetValue("Phase", typeof (int[]));
				myFrequency = (double[]) info.GetValue("Frequency", typeof (double[]));
				myAbs = info.GetBoolean("Abs");
			}


			public override void GetObjectData(SerializationInfo info, StreamingContext context) 
			{
				info.AddValue("Phase", myPhase);
				info.AddValue("Frequency", myFrequency);
				info.AddValue("Abs", myAbs);
			}


			/// <summary>
			/// A source of another type is ignored. The arrays are cloned, so later edits to the
			/// source's arrays leave this instance unchanged.
			/// </summary>
			public override void Copy(EXamImgFunc.Parameter From) 
			{
				if (From.GetType () != GetType ())
				{
					return;
				}
				Parameter tmpParam = From as Parameter;
				myPhase = (int[]) tmpParam.Phase.Clone();
				myFrequency = (double[]) tmpParam.Frequency.Clone();
				myAbs = tmpParam.Abs;
			}


			/// <summary>
			/// Builds a default instance and overwrites it through Copy, which gives it independent
			/// arrays.
			/// </summary>
			public override EXamImgFunc.Parameter Clone() 
			{
				Parameter tmpPar = new Parameter ();
				tmpPar.Copy (this);
				return tmpPar;
			}


			int[] myPhase;
			double[] myFrequency;
			bool myAbs;
		}
	}
}
