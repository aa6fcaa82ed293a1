/*
 * Animates a water-ripple distortion over an RGB32 image. SetInput converts the input to RGB32
 * when needed and allocates two integer height fields the size of the image. A 20 ms timer,
 * attached by Start and detached by Stop, then on each tick draws the current field onto the
 * output by shifting and shading pixels, advances the wave into that same field from the other
 * one, swaps pages and asks the output to repaint. SetInput must therefore run before Start. Apply
 * only checks its images and dispatches on Parameter.Effect.
 */
namespace JalroTra.DS.DigeXam.EXamImageLib {
	using System;
	using System.Drawing;
	using System.Runtime.Serialization;
	using System.Runtime.InteropServices;
	using System.Timers;
	using System.Threading;

	[Serializable]
	public partial class EXamImgFuncWater : EXamImgFunc, ISerializable {
		[DllImport("kernel32.dll")]
		private static extern short QueryPerformanceCounter(ref long x);
		[DllImport("kernel32.dll")]
		private static extern short QueryPerformanceFrequency(ref long x);

		public enum WaterEffect { Warp, Height };

		Random rand = new Random();
		/// <summary>
		/// RGB32 copy built by SetInput when the input has another format; the base input then
		/// refers to this copy.
		/// </summary>
		EXamImage myImage32 = null;

		System.Timers.Timer myTimer;
		/// <summary>
		/// Two pages of wave heights, one int per image pixel at index y*width+x; myHpage picks
		/// which page is H (written) and which is Prv (read).
		/// </summary>
		int[] myHeightField1, myHeightField2;
		int myHpage;


		[Serializable]
		public new class Parameter : EXamImgFunc.Parameter, ISerializable {
			private int myX;
			private int myY;
			private int myRadius;
			private int myHeight;
			private WaterEffect myEffect;
			/// <summary>
			/// Density is the damping shift used by CalcWater: a larger value removes a smaller
			/// fraction of each height per tick.
			/// </summary>
			private int myDensity;

			public int X			{ get { return myX; }			set { myX = value; } }
			public int Y			{ get { return myY; }			set { myY = value; } }
			public int Radius		{ get { return myRadius; }		set { myRadius = value; } }
			public int Height		{ get { return myHeight; }		set { myHeight = value; } }
			public WaterEffect Effect   { get { return myEffect; }  set { myEffect = value; } }
			public int Density		{ get { return myDensity; }		set { myDensity = value; } }


			public Parameter() : base() {
				myX = 0;
				myY = 0;
				myRadius = 50;
				myHeight = 500;
				myEffect = WaterEffect.Height;
				myDensity = 5;
			}
			
			private Parameter(SerializationInfo info, StreamingContext context) : base() {
				myX = info.GetInt32("X");
				myY = info.GetInt32("Y");
				myRadius = info.GetInt32("Radius");
				myHeight = info.GetInt32("Height");
				// Effect was stored as the enum and is read back through GetInt32 as its
				// underlying int.
				myEffect = (WaterEffect)info.GetInt32("Effect");
				myDensity = info.GetInt32("Density");
			}


			override public void GetObjectData(SerializationInfo info, StreamingContext context) {
				info.AddValue("X", myX);
				info.AddValue("Y", myY);
				info.AddValue("Radius", myRadius);
				info.AddValue("Height", myHeight);
				info.AddValue("Effect", myEffect);
				info.AddValue("Density", myDensity);
			}
			
			override public void Copy(EXamImgFunc.Parameter From) {
				// Mismatched runtime types leave this object unchanged, so PFrom below is non-null
				// for a non-null From.
				if(From.GetType() != this.GetType()) {
					return;
				}
				Parameter PFrom = From as EXamImgFuncWater.Parameter;
				myX = PFrom.X;
				myY = PFrom.Y;
				myRadius = PFrom.Radius;
				myHeight = PFrom.Height;
				myEffect = PFrom.Effect;
				myDensity = PFrom.Density;
			}
		}


		public EXamImgFuncWater() {
			Param = new Parameter();

			myTimer = new System.Timers.Timer();
			myTimer.Interval = 20;
		}

		/// <summary>
		/// Only base state is restored; the timer is rebuilt and the height fields stay null until
		/// SetInput runs.
		/// </summary>
		private EXamImgFuncWater(SerializationInfo info, StreamingContext context) : base(info, context) {
			myTimer = new System.Timers.Timer();
			myTimer.Interval = 20;
		}


		public new Parameter Param {
			get { return myParam as Parameter; }
			set { myParam = value as EXamImgFunc.Parameter; }
		}

		public override void Apply() {
			base.Apply();
			// Nothing is drawn unless input 0 is a non-empty RGB32 region and output 0 exists.
			if( myInputs[0] == null || 
				myInputs[0].image == null ||
				myInputs[0].image.Info.Type != EXamImage.ImageType.RGB32 ||
				myInputs[0].rect.Width == 0 || myInputs[0].rect.Height == 0) {
				return;
			}
			if(myOutputs[0] == null) {
				return;
			}

			switch(Param.Effect) {
				case WaterEffect.Height:
					HeightBlob();
					break;
				case WaterEffect.Warp:
					WarpBlob();
					break;
				default:
					return;
			}
		}

		/// <summary>
		/// Each call adds one more handler and each Stop removes one; OnTimer needs the fields and
		/// input that SetInput sets.
		/// </summary>
		public void Start() {
			myTimer.Elapsed += new ElapsedEventHandler(OnTimer);
			myTimer.AutoReset = true;
			myTimer.Enabled = true;
		}

		public void Stop() {
			myTimer.Elapsed -=  new ElapsedEventHandler(OnTimer);
			myTimer.Enabled = false;
		}
		
		public override void SetInput(int Index, EXamImage inImage, Rectangle rect) {
			if(inImage.Info.Type != EXamImage.ImageType.RGB32) {
				myImage32 = new EXamImage();
				myImage32.Create(inImage.Info.Width, inImage.Info.Height, EXamImage.ImageType.RGB32);
				EXamImgFuncFormatConverter Conv = new EXamImgFuncFormatConverter();
				Conv.SetInput(0, inImage);
				Conv.SetOutput(0, myImage32);
				Conv.Apply();
				// The converted copy, not inImage, is registered, always as input 0.
				base.SetInput(0, myImage32, rect);
			} else {
				base.SetInput(0, inImage, rect);
			}

			// Both pages start at zero height, and page 0 is current.
			myHeightField1 = new int[inImage.Info.Width*inImage.Info.Height];
			myHeightField2 = new int[inImage.Info.Width*inImage.Info.Height];
			myHpage = 0;
		}


		private void OnTimer(object source, ElapsedEventArgs e) {
			// Timer ticks run on pool threads; the lock keeps one tick from overlapping another or
			// other code that locks this instance.
			lock(this) {
				DrawWaterWithLight();
				// Drawing happens before CalcWater overwrites the current page, so each frame
				// shows the field as it stood before this step.
				CalcWater();
				myHpage ^= 1;
				myOutputs[0].image.DoRepaint();
			}
		}


		public void Flatten() {
			Array.Clear(myHeightField1, 0, myHeightField1.Length);
			Array.Clear(myHeightField2, 0, myHeightField2.Length);
		}


		public void Smooth() {
			int I, J, Cur;
			int[] H, Prv;
			int P = 0;
			// Starts at pixel (1,1); the outermost ring is never touched.
			Cur = myInputs[0].image.Info.Width+1;
			
			if(myHpage == 0) 		{H = myHeightField1;Prv= myHeightField2;}
			else					{H = myHeightField2;Prv= myHeightField1;}
			
			int end_i = myInputs[0].image.Info.Width;
			int end_j = myInputs[0].image.Info.Height;
			int width = myInputs[0].image.Info.Width;
			for(J=1; J<end_j - 1; J++) {
				for(I=1; I<end_i - 1; I++) {
					P = (Prv[Cur+width] + Prv[Cur-width] + 
						Prv[Cur+1] + Prv[Cur-1] + 
						Prv[Cur-width-1] + Prv[Cur-width+1] + 
						Prv[Cur+width-1] + Prv[Cur+width+1]) >> 3; 
					// H becomes the mean of itself and the neighbour average, e.g. neighbours
					// averaging 40 with H=20 gives (40+20)>>1 = 30.
					P += H[Cur];
					H[Cur] = P>>1;
					Cur++;
				}
				// Skips the last column of this row and the first column of the next.
				Cur += (2);
			}
		}


		private void CalcWaterBigFilter() {
			int I, J, Cur;
			int[] H, Prv;
			int P = 0;
			Cur = 2 * myInputs[0].image.Info.Width + 2;
			
			if(myHpage == 0) 	{H = myHeightField1;Prv= myHeightField2;}
			else				{H = myHeightField2;Prv= myHeightField1;}
			
			int end_i = myInputs[0].image.Info.Width;
			int end_j = myInputs[0].image.Info.Height;
			int Damp = Param.Density;
			int width = myInputs[0].image.Info.Width;
			
			for(J=2; J<end_j - 2; J++) {
				for(I=2; I<end_i - 2; I++) {
					// Axial neighbours weigh 2, diagonals 1, axial neighbours two pixels away 1/2
					// and the eight knight-move neighbours 1/4, for a total weight of 16.
					P = ((Prv[Cur+width] + Prv[Cur-width] + 
						Prv[Cur+1] + Prv[Cur-1]) << 1);
					P += (Prv[Cur-width-1] + Prv[Cur-width+1] + 
						Prv[Cur+width-1] + Prv[Cur+width+1]);
					P += ((Prv[Cur-2*width] + Prv[Cur+2*width] + Prv[Cur-2] + 
						Prv[Cur+2]) >> 1);
					P += (Prv[Cur-2*width-1] + Prv[Cur-2*width+1] + 
						Prv[Cur+2*width-1] + Prv[Cur+2*width+1] +
						Prv[Cur-2-width] + Prv[Cur-2+width] +
						Prv[Cur+2-width] + Prv[Cur+2+width]) >> 2;
					// Dividing the weight-16 sum by 8 gives twice the weighted average, matching
					// CalcWater's scale.
					P >>= 3;
					P -= H[Cur];
					H[Cur] = P - (P>>Damp);
					Cur++;
				}
				Cur += (4);
			}
		}

		private void CalcWater() {
			int I, J, Cur;
			int[] H, Prv;
			int P = 0;
			int width = myInputs[0].image.Info.Width;
			int height = myInputs[0].image.Info.Height;
			int Damp = Param.Density;

			// Starts at (2,2); the two-pixel border is never written and keeps its values.
			Cur = 2*width+2;
			
			if(myHpage == 0) 	{H = myHeightField1;Prv= myHeightField2;}
			else				{H = myHeightField2;Prv= myHeightField1;}
			
			for(J=2; J<height - 2; J++) {
				for(I=2; I<width - 2; I++) {
					// Sum of the eight neighbours divided by 4 is twice their average, e.g. all at
					// 10 gives 80>>2 = 20.
					P = ((Prv[Cur+width] + Prv[Cur-width] + 
						Prv[Cur+1] + Prv[Cur-1] + 
						Prv[Cur-width-1] + Prv[Cur-width+1] + 
						Prv[Cur+width-1] + Prv[Cur+width+1]) >> 2);
					// Subtracting this page's older value turns the update into a wave step
					// instead of a blur.
					P -= H[Cur];
					// Arithmetic shift damps in both signs: with Damp=5, P=64 becomes 62 and P=-64
					// becomes -62.
					H[Cur] = P - (P>>Damp);
					Cur++;
				}
				// Skips two right-border columns and two left-border columns.
				Cur += (4);
			}
		}
		


		/// <summary>
		/// Reads the current page, the field that CalcWater writes.
		/// </summary>
		unsafe private void DrawWaterWithLight()  {
			int dx,dy;
			int x,y;
			int new_x, new_y;
			int Offset1, Offset2;
			int[] State = myHpage == 0 ? myHeightField1 : myHeightField2;
			EXamImageData indata, outdata;
			indata = outdata = null;
			try {
				indata = myInputs[0].image.LockBits(EXamImage.LockMode.Read, myInputs[0].rect);
				outdata = myOutputs[0].image.LockBits(EXamImage.LockMode.Write, myOutputs[0].rect);
			
				// Limits rows and columns to both rects and to one less than the image size past
				// the rect's origin, because each pixel also reads its right and lower height
				// neighbours.
				int end_i = Math.Min(Math.Min(myInputs[0].rect.Height, myOutputs[0].rect.Height), myInputs[0].image.Info.Height-1-myInputs[0].rect.Top);
				int end_j = Math.Min(Math.Min(myInputs[0].rect.Width, myOutputs[0].rect.Width), myInputs[0].image.Info.Width-1-myInputs[0].rect.Left);
				int width = myInputs[0].image.Info.Width;
				int height = myInputs[0].image.Info.Height;
				byte* pin,pout;
				pin = (byte*)indata.DataPtr;
				pout = (byte*)outdata.DataPtr;
				int inPitch = indata.Pitch;
				int outPitch = outdata.Pitch;
				int OrgX = myInputs[0].rect.Left;
				int OrgY = myInputs[0].rect.Top;

				int blue = 0;
				int green = 0, red = 0;

				int CurLine;
				for(y=0; y<end_i; y++) {
					CurLine = (OrgY+y)*width + OrgX;
					for(x=0; x<end_j; x++)  {
						//compute displacement of pixel.
						dy = State[CurLine] - State[CurLine+1];
						dx = State[CurLine] - State[CurLine+width];
						//move the pixel now
						new_x = x + (dy>>3);
						new_y = y + (dx>>3);
						// x, y and the moved pixel are relative to the locked rect.
						if( ( new_x >= 0 && new_x < myInputs[0].rect.Width) &&
							( new_y >= 0 && new_y < myInputs[0].rect.Height)) {
							// The source offset is taken from the moved position, so the image
							// appears refracted; moves outside the rect leave the output pixel
							// unchanged.
							Offset2 = new_y*inPitch + new_x*4;
							//We have to use outPitch here so we can only disColor the rectangle! (not the whole image)
							Offset1 = y*outPitch + x*4;

							// Slope also shades the pixel, with each channel clamped to 0..255;
							// the fourth byte of the output pixel is not written.
							blue = pin[Offset2] - dy;
							pout[Offset1] = (byte)(blue < 0 ? 0 : blue > 255 ? 255 : blue);
							green = pin[Offset2+1] - dy;
							pout[Offset1+1] = (byte)(green < 0 ? 0 : green > 255 ? 255 : green);
							red = pin[Offset2+2] - dy;
							pout[Offset1+2] = (byte)(red < 0 ? 0 : red > 255 ? 255 : red);
						}

						CurLine++;
					}
				}

				myInputs[0].image.UnlockBits(ref indata);
				myOutputs[0].image.UnlockBits(ref outdata);
			} catch(Exception) {
				if( indata != null ) {
					myInputs[0].image.UnlockBits(ref indata);
				}
				if( outdata != null ) {
					myOutputs[0].image.UnlockBits(ref outdata);
				}
			}
		}
	}
}
