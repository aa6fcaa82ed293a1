/*
 * Samples pixel values along a straight line from StartPoint toward EndPoint inside the input
 * rectangle and stores one value per unit step in the parameter's Values, together with the
 * largest possible value for the image type. The points are relative to the top-left corner of the
 * locked rectangle, and samples falling outside it are stored as 0. If an output image is set, the
 * profile is then drawn as a bar chart over it. The nested Parameter also offers ValueMeasure,
 * which reads the sample at the MeasurePoint's distance from the start.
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
	[Serializable()]
	public class EXamImgFuncLineProfile : EXamImgFunc, ISerializable
	{
		public EXamImgFuncLineProfile()
		{
			// The default constructor installs a Parameter so Param is set from the start.
			Param = new Parameter();
		}

		private EXamImgFuncLineProfile(SerializationInfo info, StreamingContext context) : base(info, context)
		{}

		//--- Properties ---

		public EXamImgFuncLineProfile.Parameter Param
		{
			// The as cast yields null when myParam holds a Parameter of another function type.
			get { return myParam as EXamImgFuncLineProfile.Parameter; }
			set { myParam = value; }
		}
		
		//--- Methods ---

		public override void Apply()
		{
			base.Apply ();

			if (myInputs[0] == null ||
				myInputs[0].image == null ||
				myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0)
				return;
			// The rectangle must lie wholly inside the image before it is locked.
			if (myInputs[0].rect.Left < 0 || myInputs[0].rect.Top < 0 ||
				myInputs[0].rect.Left + myInputs[0].rect.Width > myInputs[0].image.Info.Width ||
				myInputs[0].rect.Top + myInputs[0].rect.Height > myInputs[0].image.Info.Height)
				return;

			// Calculate profile
			int myWidth = (int) Math.Sqrt(Math.Pow(Param.StartPoint.X - Param.EndPoint.X, 2) + Math.Pow(Param.StartPoint.Y - Param.EndPoint.Y, 2));
			// The sample count is the line length truncated to an integer, e.g. (0,0) to (3,4)
			// gives 5. Points less than one pixel apart give 0 and it returns before locking.
			if (myWidth <= 0)
				return;

			// The array is only reallocated when the sample count changes; otherwise it is
			// refilled in place.
			if (Param.Values == null || Param.Values.Length != myWidth)
				((Parameter)myParam).myValues = new int[myWidth];
	
			EXamImageData dataSrc;
			IppiSize roiSize;
			dataSrc = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
			roiSize.width  = myInputs[0].rect.Width;
			roiSize.height = myInputs[0].rect.Height;
			// The direction is taken from start to end, so swapping the points reverses the
			// profile.
			double angle = Math.Atan2(Param.EndPoint.Y - Param.StartPoint.Y, Param.EndPoint.X - Param.StartPoint.X);
			int counter = 0;

			Param.myMaxValue = 255;

			unsafe
			{
				// The pointer addresses the top-left corner of the locked rectangle, so X and Y
				// below are offsets within it.
				byte* ptrYdata = (byte*)dataSrc.DataPtr;
				
				try
				{
					switch (myInputs[0].image.Info.Type)
					{
						case EXamImage.ImageType.Pal8Bit:
							for (counter = 0; counter < myWidth; counter++)	// scan along line
							{
								// Each step moves one unit along the line, and the offset is
								// truncated toward zero, e.g. at 45 degrees, step 3 gives an
								// offset of 2 in both x and y.
								int X = Param.StartPoint.X + (int)(Math.Cos(angle)*counter);
								int Y = Param.StartPoint.Y + (int)(Math.Sin(angle)*counter);
								// Positions outside the rectangle store 0 instead of reading
								// memory beyond the locked area.
								if (X < 0 || Y < 0 || X >= roiSize.width || Y >= roiSize.height)
								{
									Param.myValues[counter] = 0;
									continue;
								}

								Param.myValues[counter] = *(ptrYdata + dataSrc.Pitch*Y + X);
							}
							Param.myMaxValue = 255;
						break;
						case EXamImage.ImageType.Gray16Bit:
							for (counter = 0; counter < myWidth; counter++)	// scan along line
							{
								int X = Param.StartPoint.X + (int)(Math.Cos(angle)*counter);
								int Y = Param.StartPoint.Y + (int)(Math.Sin(angle)*counter);
								if (X < 0 || Y < 0 || X >= roiSize.width || Y >= roiSize.height)
								{
									Param.myValues[counter] = 0;
									continue;
								}
								// The byte offset is the row times Pitch plus X times the bytes
								// per pixel, read as an unsigned 16-bit value.
								Param.myValues[counter] = *((ushort*)(ptrYdata + dataSrc.Pitch*Y + X*dataSrc.BpP));
							}
							// 16-bit data is scaled against 65535 when drawing; the other types
							// use 255.
							Param.myMaxValue = 65535;
						break;
						case EXamImage.ImageType.RGB32:
							for (counter = 0; counter < myWidth; counter++)	// scan along line
							{
								int X = Param.StartPoint.X + (int)(Math.Cos(angle)*counter);
								int Y = Param.StartPoint.Y + (int)(Math.Sin(angle)*counter);
								if (X < 0 || Y < 0 || X >= roiSize.width || Y >= roiSize.height)
								{
									Param.myValues[counter] = 0;
									continue;
								}

								// Bytes 0 to 2 (B, G, R) of each pixel are averaged with integer
								// division, and the alpha byte 3 is skipped.
								Param.myValues[counter] =
									(*(ptrYdata + dataSrc.Pitch*Y + X*dataSrc.BpP*dataSrc.Components + 0) +
									*(ptrYdata + dataSrc.Pitch*Y + X*dataSrc.BpP*dataSrc.Components + 1) +
									*(ptrYdata + dataSrc.Pitch*Y + X*dataSrc.BpP*dataSrc.Components + 2)) / 3;
							}
							Param.myMaxValue = 255;
						break;
					}
				}
				catch (NullReferenceException)
				{}
			}

			// The lock is released before drawing, since drawing uses only the stored values.
			myInputs[0].image.UnlockBits (ref dataSrc);

			// Without an output image it stops here, with the values already stored.
			if (myOutputs[0] == null ||
				myOutputs[0].image == null ||
				myOutputs[0].rect.Width == 0 || myOutputs[0].rect.Height == 0)
				return;

			try
			{
				System.Drawing.Graphics myGraphics = System.Drawing.Graphics.FromImage (myOutputs[0].image.Bitmap);

				if (myGraphics == null)
					return;

				int myImgWidth  = myOutputs[0].image.Info.Width;
				int myImgHeight = myOutputs[0].image.Info.Height;

				// Clear background

				int idxX, idxx, idxY;

				Pen penGraph = new Pen (Param.ColorHist);
				SolidBrush brushBackground = new SolidBrush(Color.FromArgb(255, 0, 0, 0));	// black solid
				
				// Both fills run in SourceCopy mode, so the output ends up holding ColorBG
				// exactly, alpha included, before the bars are blended over it.
				myGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				myGraphics.FillRectangle (brushBackground, 0, 0, myImgWidth, myImgHeight);
				
				brushBackground.Color = Param.ColorBG;
				myGraphics.FillRectangle (brushBackground, 0, 0, myImgWidth, myImgHeight);
				
				// Profile function

				myGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;

				int OldIdxx = 0;
				for (counter = 0; counter < myWidth; counter++)
				{
					// Samples map linearly to x; columns from the last drawn x plus one up to idxx
					// are filled, so no gaps appear when the output is wider than the sample
					// count.
					idxx = myImgWidth * counter / myWidth;
					// Bar height is linear in the value, e.g. 128 of 255 with a height of 100
					// gives 50 after integer division.
					idxY = Param.myValues[counter] * myImgHeight / Param.myMaxValue;

					for (idxX = OldIdxx; idxX <= idxx; idxX++)
						myGraphics.DrawLine (penGraph, idxX, myImgHeight, idxX, myImgHeight-idxY);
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

		//--- Nested classes ---

		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter
		{
			private System.Drawing.Point myPtStart;
			private System.Drawing.Point myPtEnd;
			private System.Drawing.Point myPtMeasure;

			private Color myColorBG;
			private Color myColorHist;

			/// <summary>
			/// Internal so Apply can fill them directly; outside code reads them through Values and
			/// MaxValue.
			/// </summary>
			internal int[] myValues;
			internal int myMaxValue;

			public Point StartPoint
			{
				get {return myPtStart;}
				set {myPtStart = value;}
			}

			public Point EndPoint
			{
				get {return myPtEnd;}
				set {myPtEnd = value;}
			}
			
			public Point MeasurePoint
			{
				get {return myPtMeasure;}
				set {myPtMeasure = value;}
			}

			public int[] Values
			{
				get {return myValues;}
			}

			public int ValueMeasure
			{
				get
				{
					// The index is the truncated straight-line distance from the start to
					// MeasurePoint, e.g. start (0,0) and MeasurePoint (6,8) give index 10. Indexes
					// beyond the stored samples give 0.
					int myWidth = (int)Math.Sqrt(Math.Pow(myPtStart.X-myPtMeasure.X, 2)+Math.Pow(myPtStart.Y-myPtMeasure.Y, 2));
					if (Values != null && myWidth >= 0 && myWidth < Values.Length)
						return (Values[myWidth]);
					else
						return 0;
				}
			}

			public int MaxValue
			{
				get {return myMaxValue;}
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

			/// <summary>
			/// Points start at (0,0) and the colors at the default Color value.
			/// </summary>
			public Parameter()
			{}

			/// <summary>
			/// Values and MaxValue are not serialized, so they are empty after restoring until the
			/// next Apply.
			/// </summary>
			private Parameter(SerializationInfo info, StreamingContext context)
			{
				myPtStart.X   = info.GetInt32 ("StartPointX");
				myPtStart.Y   = info.GetInt32 ("StartPointY");
				myPtEnd.X     = info.GetInt32 ("EndPointX");
				myPtEnd.Y     = info.GetInt32 ("EndPointY");
				myPtMeasure.X = info.GetInt32 ("MeasurePoint.X");
				myPtMeasure.Y = info.GetInt32 ("MeasurePoint.Y");
				myColorBG     = Color.FromArgb (info.GetInt32 ("ColorBG"));
				myColorHist   = Color.FromArgb (info.GetInt32 ("ColorHist"));
			}

			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				info.AddValue ("StartPointX", myPtStart.X);
				info.AddValue ("StartPointY", myPtStart.Y);
				info.AddValue ("EndPointX", myPtEnd.X);
				info.AddValue ("EndPointY", myPtEnd.Y);
				info.AddValue ("MeasurePoint.X", myPtMeasure.X);
				info.AddValue ("MeasurePoint.Y", myPtMeasure.Y);
				info.AddValue ("ColorBG", myColorBG.ToArgb());
				info.AddValue ("ColorHist", myColorHist.ToArgb());
			}

			/// <summary>
			/// A Parameter of another type is ignored. The values array is deep-copied, but a null
			/// source array leaves this instance's array in place, and MaxValue is not copied.
			/// </summary>
			public override void Copy (EXamImgFunc.Parameter From)
			{
				if (From.GetType() != GetType())
					return;

				Parameter FromH = From as Parameter;
				myPtStart     = FromH.myPtStart;
				myPtEnd       = FromH.myPtEnd;
				myPtMeasure   = FromH.myPtMeasure;
				myColorBG     = FromH.myColorBG;
				myColorHist   = FromH.myColorHist;

				if (FromH.myValues != null)
				{
					myValues = new int[FromH.myValues.Length];
					FromH.myValues.CopyTo (myValues, 0);
				}
			}

			public override EXamImgFunc.Parameter Clone()
			{
				// The clone is filled through Copy, so it carries the points, colors and a copy of
				// the values.
				Parameter Clone_ = new Parameter();
				Clone_.Copy (this);
				return (Clone_);
			}
		} // end of nested class "Parameter"
	}
}
