/*
 * Computes an evenly binned histogram of the input rectangle with IPP and stores each bin's share
 * of the total count in the parameter's Values. Apply checks the input and its bounds, locks the
 * rectangle for reading, picks a counting routine by image type, unlocks, normalizes, and then, if
 * an output image is set, draws a log-scaled bar chart over it. The nested Parameter holds the
 * settings and the result array that Apply writes into directly. Bounds of -1 are replaced by type
 * defaults during Apply and written back, so a later run keeps the bounds chosen by the first.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;
using System.Drawing.Imaging;
using IPP;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	/// <summary>
	/// Image function with one input and an optional output; the default constructor installs a
	/// Parameter so Param is set from the start.
	/// </summary>
	[Serializable()]
	public class EXamImgFuncHistogram : EXamImgFunc, ISerializable
	{
		public EXamImgFuncHistogram()
		{
			Param = new Parameter();
		}

		/// <summary>
		/// All restoring is left to the base serialization constructor.
		/// </summary>
		private EXamImgFuncHistogram(SerializationInfo info, StreamingContext context) : base(info, context)
		{}

		//--- Properties ---

		public Parameter Param
		{
			// The as cast yields null when myParam holds a Parameter of another function type.
			get { return myParam as EXamImgFuncHistogram.Parameter; }
			set { myParam = value; }
		}
		
		//--- Methods ---

		public override unsafe void Apply()
		{
			base.Apply ();

			// With no input or an empty rectangle it returns at once and Values keep their earlier
			// content.
			if (myInputs[0] == null ||
				myInputs[0].image == null ||
				myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0)
				return;
			// Zero bins leave nothing to count, so Values are left unchanged.
			if (Param.Levels == 0)
				return;
			// The rectangle must lie wholly inside the image: for a 100 pixel wide image, Left 90
			// with Width 10 passes but Width 11 returns.
			if (myInputs[0].rect.Left < 0 || myInputs[0].rect.Top < 0 ||
				myInputs[0].rect.Left + myInputs[0].rect.Width > myInputs[0].image.Info.Width ||
				myInputs[0].rect.Top + myInputs[0].rect.Height > myInputs[0].image.Info.Height)
				return;

			EXamImageData dataSrc;
			IppiSize roiSize;
			int[] histLevels, histValues;

			dataSrc = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
			roiSize.width  = myInputs[0].rect.Width;
			roiSize.height = myInputs[0].rect.Height;
			int i, Levels = Param.Levels;

			// IPP counts nLevels - 1 bins between nLevels boundaries, so Levels bins take Levels + 1.
			histLevels = new int[Levels + 1];
			histValues = new int[Levels];
			try
			{
				// Image types not listed here leave histValues all zero.
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
						// With the defaults 0 and 256 (upper exclusive) and 256 bins, each bin
						// covers one grey value; with 16 bins each covers 16.
						if (Param.LowerLevel == -1)
							Param.LowerLevel = 0;
						if (Param.UpperLevel == -1)
							Param.UpperLevel = 256;
						ippi.ippiHistogramEven_8u_C1R(dataSrc.DataPtr, dataSrc.Pitch, roiSize,
													  histValues, histLevels, Levels + 1,
													  Param.LowerLevel, Param.UpperLevel);
						break;
					case EXamImage.ImageType.Gray16Bit:
						if (Param.LowerLevel == -1)
							Param.LowerLevel = short.MinValue;
						if (Param.UpperLevel == -1)
							Param.UpperLevel = short.MaxValue + 1;

						// Flipping the top bit maps unsigned 16-bit data onto the signed range the
						// 16s routine counts (0 becomes -32768, 65535 becomes 32767). That is why
						// the default bounds are short.MinValue and, as the upper bound is
						// exclusive, short.MaxValue+1. The pixels are changed
						// in place, and the XOR after the call restores them, so the two XORs must
						// stay paired.
						ippi.ippiXorC_16u_C1IR(0x8000, dataSrc.DataPtr, dataSrc.Pitch, roiSize);
						ippi.ippiHistogramEven_16s_C1R(dataSrc.DataPtr, dataSrc.Pitch, roiSize,
													   histValues, histLevels, Levels + 1,
													   Param.LowerLevel, Param.UpperLevel);
						ippi.ippiXorC_16u_C1IR(0x8000, dataSrc.DataPtr, dataSrc.Pitch, roiSize);
						break;
					case EXamImage.ImageType.RGB32:
					{
						// Each color channel is counted into its own array, and the AC4 routine
						// skips the alpha channel.
						int[] histValuesRed   = new int[Levels];
						int[] histValuesGreen = new int[Levels];
						int[] histValuesBlue  = new int[Levels];
						unsafe
						{
							// The arrays are pinned so IPP can write through raw pointers, which
							// stay valid only inside these fixed blocks.
							fixed (int* pHV0 = &histValuesRed[0], pHV1 = &histValuesGreen[0], pHV2 = &histValuesBlue[0])
							{
								IntPtr[] pHistValuesARGB = {(IntPtr)pHV0, (IntPtr)pHV1, (IntPtr)pHV2};
								fixed (int* pHL = &histLevels[0])
								{
									// All three channels share one boundary array, since their
									// bounds and bin counts are the same.
									IntPtr[] pHistLevelsARGB = {(IntPtr)pHL, (IntPtr)pHL, (IntPtr)pHL};
									int[] nHistLevels     = {Levels + 1, Levels + 1, Levels + 1};

									if (Param.LowerLevel == -1) Param.LowerLevel = 0;
									int[] pLowerLevels = {Param.LowerLevel, Param.LowerLevel, Param.LowerLevel};

									if (Param.UpperLevel == -1) Param.UpperLevel = 256;
									int[] pUpperLevels = {Param.UpperLevel, Param.UpperLevel, Param.UpperLevel};

									ippi.ippiHistogramEven_8u_AC4R(dataSrc.DataPtr, dataSrc.Pitch, roiSize,
																   pHistValuesARGB, pHistLevelsARGB, nHistLevels,
																   pLowerLevels, pUpperLevels);
									// The per-bin channel counts are averaged with integer
									// division, e.g. 10, 11 and 12 give 11, while 1, 1 and 0 give
									// 0.
									for (i = 0; i < Levels; i++)
										histValues[i] = (histValuesRed[i] +
														 histValuesGreen[i] +
														 histValuesBlue[i]) / 3;
								}
							}
						}
						break;
					}
				}
			}
			catch (NullReferenceException)
			{}

			int Width  = dataSrc.Width;
			int Height = dataSrc.Height;
			// The lock is released before normalizing, and it is also released after a
			// NullReferenceException, which the switch catches.
			myInputs[0].image.UnlockBits (ref dataSrc);

			// The array is only reallocated when the bin count changes; otherwise the existing
			// array is refilled in place.
			if (Param.Values == null || Param.Values.Length != Levels)
				((Parameter)myParam).myValues = new double[Param.Levels];

			double Sum = 0;
			for (i = 0; i < Levels; i++)
				Sum += histValues[i];

			// Each bin becomes a fraction of the total, e.g. counts 2 and 6 give 0.25 and 0.75.
			for (i = 0; i < Levels; i++)
				((Parameter)myParam).myValues[i] = (double)histValues[i] / Sum;

			// Display hist for verification
			if (myOutputs[0] != null &&
				myOutputs[0].image != null &&
				myOutputs[0].rect.Width != 0 && myOutputs[0].rect.Height != 0)
			{
				int LowIndex = 0;
				int HighIndex = Levels-1;

				// The range starts one bin past the first non-empty bin and ends one bin before
				// the last non-empty one, e.g. counts 0,4,7,2,9,0 give LowIndex 2 and HighIndex 3.
				if (Param.ExcludeMinMax)
				{
					for (i = 0; i < Levels; i++)
					{
						if (histValues[i] != 0)
							break;
					}
					LowIndex = Math.Min (histValues.Length-1, (i+1));

					for (i = Levels-1; i >= 0; i--)
					{
						if (histValues[i] != 0)
							break;
					}
					HighIndex = Math.Min (histValues.Length-1, (i-1));
				}

				// Max is taken over LowIndex up to but not including HighIndex, the same range the
				// drawing loop uses.
				int Max = histValues[LowIndex];				
				for (i = LowIndex+1; i < HighIndex; i++)
					if (histValues[i] > Max)
						Max = histValues[i];

				// A zero maximum gives no scale, so nothing is drawn.
				if (Max == 0)
					return;

				try
				{
					// Drawing covers the whole output bitmap, not only the output rectangle.
					System.Drawing.Graphics myGraphics = System.Drawing.Graphics.FromImage (myOutputs[0].image.Bitmap);

					if (myGraphics == null)
						return;

					int myWidth  = myOutputs[0].image.Info.Width;
					int myHeight = myOutputs[0].image.Info.Height;

					// Clear background

					int idxX, idxx, idxY;

					Pen penGraph = new Pen (Param.ColorHist);
					SolidBrush brushBackground = new SolidBrush(Color.FromArgb(255, 0, 0, 0));	// black solid
				
					// Both fills run in SourceCopy mode, so the output ends up holding ColorBG
					// exactly, alpha included, before the bars are blended over it.
					myGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
					myGraphics.FillRectangle (brushBackground, 0, 0, myWidth, myHeight);
				
					brushBackground.Color = Param.ColorBG;
					myGraphics.FillRectangle (brushBackground, 0, 0, myWidth, myHeight);
				
					// Histogram function

					myGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;

					int OldIdxx = LowIndex;
					for (i = LowIndex; i < HighIndex; i++)
					{
						// Bins map linearly to x, e.g. a width of 512 with 256 bins puts bin 10 at
						// x 20. Columns from the last drawn x plus one up to idxx are filled, so
						// wide bins leave no gaps.
						idxx = myWidth * i / Levels;
						// Log scaling maps Max to full height (log10 of 10 is 1), an empty bin to
						// 0, and half of Max to about 0.74 of the height.
						idxY = (int)(Math.Log10(9.0*histValues[i]/Max + 1) * myHeight);

						for (idxX = OldIdxx; idxX <= idxx; idxX++)
							myGraphics.DrawLine (penGraph, idxX, myHeight, idxX, myHeight-idxY);
						OldIdxx = idxx+1;
					}
					penGraph.Dispose();
					brushBackground.Dispose();
					myGraphics.Dispose();
					myOutputs[0].image.SetPixelsModified();
				}
				catch(System.Exception)
				{}
			}
		}

		//--- Nested classes ---

		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter
		{
			/// <summary>
			/// Number of bins; Apply uses one more boundary than this.
			/// </summary>
			private int myLevels;
			/// <summary>
			/// A value of -1 for either bound is replaced in Apply by the default for the image
			/// type.
			/// </summary>
			private int myLowerLevel;
			private int myUpperLevel;
			private bool myExcludeMinMax;

			private Color myColorBG;
			private Color myColorHist;

			/// <summary>
			/// Internal so Apply can fill it directly, while outside code reads it through the
			/// read-only Values.
			/// </summary>
			internal double[] myValues;

			public int Levels
			{
				get {return myLevels;}
				set {myLevels = value;}
			}

			public int LowerLevel
			{
				get {return myLowerLevel;}
				set {myLowerLevel = value;}
			}

			public int UpperLevel
			{
				get {return myUpperLevel;}
				set {myUpperLevel = value;}
			}

			public double[] Values
			{
				get {return myValues;}
			}

			public Color ColorBG
			{
				get {return myColorBG;}
				set {myColorBG = value;}
			}

			public Color ColorHist
			{
				get {return myColorHist;}
				set {myColorHist = value;}
			}

			public bool ExcludeMinMax
			{
				get {return myExcludeMinMax;}
				set {myExcludeMinMax = value;}
			}

			/// <summary>
			/// Defaults are 256 bins, both bounds at -1, a half-transparent grey background, a dark
			/// bar color and ExcludeMinMax on.
			/// </summary>
			public Parameter()
			{
				Init (256, -1, -1);
			}

			/// <summary>
			/// Values are not serialized, so they are null after restoring. The key "ExludeMinMax"
			/// must match the one written in GetObjectData.
			/// </summary>
			private Parameter(SerializationInfo info, StreamingContext context)
			{
				myLevels = info.GetInt32 ("Levels");
				myLowerLevel= info.GetInt32 ("LowerLevel");
				myUpperLevel = info.GetInt32 ("UpperLevel");
				myExcludeMinMax = info.GetBoolean ("ExludeMinMax");
				myColorBG   = Color.FromArgb (info.GetInt32 ("ColorBG"));
				myColorHist = Color.FromArgb (info.GetInt32 ("ColorHist"));
			}

			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				info.AddValue ("Levels", myLevels);
				info.AddValue ("LowerLevel", myLowerLevel);
				info.AddValue ("UpperLevel", myUpperLevel);
				info.AddValue ("ExludeMinMax", myExcludeMinMax);
				info.AddValue ("ColorBG", myColorBG.ToArgb());
				info.AddValue ("ColorHist", myColorHist.ToArgb());
			}

			public Parameter (int Levels, int LowerLevel, int UpperLevel)
			{
				Init (Levels, LowerLevel, UpperLevel);
			}

			private void Init (int Levels, int LowerLevel, int UpperLevel)
			{
				myLevels = Levels;
				myLowerLevel = LowerLevel;
				myUpperLevel = UpperLevel;

				myColorBG   = Color.FromArgb (128, 160, 160, 160);
				myColorHist = Color.FromArgb (160, 0, 0, 0);
				
				myExcludeMinMax = true;
			}

			/// <summary>
			/// A Parameter of another type is ignored silently. Bins, bounds and values are copied,
			/// while colors and ExcludeMinMax keep this instance's settings.
			/// </summary>
			public override void Copy (EXamImgFunc.Parameter From)
			{
				if (From.GetType() != GetType())
					return;

				Parameter FromH = From as Parameter;
				myLevels = FromH.Levels;
				myLowerLevel = FromH.LowerLevel;
				myUpperLevel = FromH.UpperLevel;

				CopyValues (FromH);
			}

			/// <summary>
			/// Makes a deep copy, so neither instance shares the array; a null or empty source
			/// leaves myValues null.
			/// </summary>
			private void CopyValues (Parameter FromH)
			{
				myValues = null;
				if (FromH.Values != null && FromH.Values.Length > 0)
				{
					int Length = FromH.Values.Length;
					myValues = new double[Length];
					for (int i = 0; i < Length; i++)
						myValues[i] = FromH.Values[i];
				}
			}

			/// <summary>
			/// The clone goes through Init, so its colors and ExcludeMinMax are the defaults and
			/// not this instance's settings.
			/// </summary>
			public override EXamImgFunc.Parameter Clone()
			{
				Parameter Clone_ = new Parameter (myLevels, myLowerLevel, myUpperLevel);
				Clone_.CopyValues (this);
				return (Clone_);
			}
		} // end of nested class "Parameter"
	}
}
