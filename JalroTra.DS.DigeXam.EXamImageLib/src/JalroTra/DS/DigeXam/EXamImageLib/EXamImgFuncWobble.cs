/*
 * Animates an 8-bit palette image by rewriting the output's color table on a timer, leaving pixel
 * indexes as they are. SetInput first converts other formats into an internal 8-bit image. Start
 * runs a 10 ms timer whose handler derives a brightness offset from the time since Start, as a
 * sine or triangle wave with a period of Interval seconds, then calls Apply. Apply rebuilds each
 * output palette entry from the input palette, scaled by 1 − Amount and shifted by that offset.
 * Apply does nothing until an output has been set.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable]
	public class EXamImgFuncWobble : EXamImgFunc, ISerializable
	{
		[Serializable]
		public class Parameter : EXamImgFunc.Parameter, ISerializable
		{
			/// <summary>
			/// Length of one cycle, in seconds.
			/// </summary>
			private double		myInterval;
			private double		myAmount;
			private bool		mySinusoidal;

			public double Interval
			{
				set
				{
					myInterval = value;
				}
				get
				{
					return myInterval;
				}
			}
			public double Amount
			{
				set
				{
					// Clamped to −1..1; deserialization and Copy write the field directly and skip
					// the clamp.
					myAmount = Math.Min(Math.Max(-1,value),1);
				}
				get
				{
					return myAmount;
				}
			}
			public bool	Sinusoidal
			{
				set
				{
					mySinusoidal = value;
				}
				get
				{
					return mySinusoidal;
				}
			}

			public Parameter() 
			{
				mySinusoidal= false;
				myAmount	= -0.4;
				myInterval = 2.0;
			}
			private Parameter(SerializationInfo info, StreamingContext context)
			{
				this.myInterval = info.GetDouble("Interval");
				this.myAmount	= info.GetDouble("Amount");
				this.mySinusoidal = info.GetBoolean("Sinusoidal");
			}
			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				info.AddValue("Interval",myInterval);
				info.AddValue("Amount",myAmount);
				info.AddValue("Sinusoidal", mySinusoidal);
			}
			public override void Copy(EXamImgFunc.Parameter From)
			{
				if(From.GetType() != this.GetType())
					return;
				EXamImgFuncWobble.Parameter Param = From as EXamImgFuncWobble.Parameter;
				myInterval	= Param.Interval;
				myAmount	= Param.Amount;
				mySinusoidal= Param.Sinusoidal;
			}
		}
		//***************************************************************
		private System.Timers.Timer	myTimer;
		private EXamImage		myImage8;
		/// <summary>
		/// Offset added to each color channel; written by OnTimer and read by Apply.
		/// </summary>
		private	int				myOffset;
		System.DateTime			myTimeStart;
		public EXamImgFuncWobble() 
		{
			Param = new EXamImgFuncWobble.Parameter();
			myOffset = 0;
			myTimer = new System.Timers.Timer();
			myTimer.Interval = 10;
		}
		private EXamImgFuncWobble(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			myTimer = new System.Timers.Timer();
			myTimer.Interval = 10;
		}
		public new EXamImgFuncWobble.Parameter Param
		{
			set 
			{
				myParam = value;
			}
			get
			{
				return myParam as EXamImgFuncWobble.Parameter;
			}
		}
		public override void Apply()
		{
			base.Apply();
			if (	null == myInputs[0] 
				||	null == myInputs[0].image
				|| myInputs[0].image.Info.Type != EXamImage.ImageType.Pal8Bit
				||	0 == myInputs[0].rect.Width
				||	0 == myInputs[0].rect.Height)
			{
				return;
			}
			if (null == myOutputs[0])
			{
				return;
			}
			int nColorCount = myInputs[0].image.Info.Colors.Entries.Length;
			ColorPalette	oldPal = myOutputs[0].image.Info.Colors;
			for(int i = 0; i < nColorCount; i++)
			{
				Color temp = myInputs[0].image.Info.Colors.Entries[i];
				// Each channel is clamp((1 − Amount) × c + offset, 0, 255); Amount −0.4, c 100 and
				// offset −51 give 140 − 51 = 89.
				oldPal.Entries[i] = Color.FromArgb(
					Math.Max(Math.Min((int)((1 - Param.Amount) * temp.R + myOffset),255),0),
					Math.Max(Math.Min((int)((1 - Param.Amount) * temp.G + myOffset),255),0),
					Math.Max(Math.Min((int)((1 - Param.Amount) * temp.B + myOffset),255),0));
			}
			
			// Hands the edited palette back and repaints so the change is shown.
			myOutputs[0].image.SetColorTable(oldPal);
			myOutputs[0].image.DoRepaint();
		}
		public void Start()
		{
			myTimeStart = System.DateTime.Now;
			// Each call adds another handler; Stop removes one.
			myTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimer);
			myTimer.AutoReset = true;
			myTimer.Enabled = true;
		}
		public void Stop()
		{
			myTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.OnTimer);
			myTimer.Enabled = false;
		}
		/// <summary>
		/// Non-8-bit input is converted into myImage8, which is then set as input 0 in place of the
		/// given image.
		/// </summary>
		public override void SetInput(int Index, EXamImage inImage, Rectangle rect)
		{
			if (inImage.Info.Type != EXamImage.ImageType.Pal8Bit)
			{
				myImage8 = new EXamImage();
				myImage8.Create(inImage.Info.Width, inImage.Info.Height,EXamImage.ImageType.Pal8Bit);
				EXamImgFuncFormatConverter converter = new EXamImgFuncFormatConverter();
				converter.SetInput(0, inImage);
				converter.SetOutput(0, myImage8);
				converter.Apply();
				base.SetInput(0, myImage8, rect);
			}
			else
			{
				base.SetInput(0, inImage, rect);
			}
		}
		private void OnTimer(object source, System.Timers.ElapsedEventArgs e)
		{
			// Timer events can arrive on thread-pool threads; the lock runs offset updates and
			// Apply one at a time per instance.
			lock(this)
			{
				System.DateTime	Time = System.DateTime.Now;
				System.TimeSpan Span = Time.Subtract(myTimeStart);
				if (this.Param.Sinusoidal)
				{
					// Ticks are 100 ns, so Interval × 10^7 ticks make one period.
					double f = 2 * Math.PI * Span.Ticks / (Param.Interval * 10000000.0);
					// The sine offset runs from 0 to 256 × Amount, so Amount −0.4 reaches −102 at
					// the peak of the sine.
					myOffset = (int)(Math.Sin(f) * Param.Amount * 128 + Param.Amount * 128) ;
				}
				else
				{
					// Phase f lies in 0..1; the offset rises linearly to 256 × Amount at f = 0.5
					// and falls back to 0, so Amount −0.4 at f = 0.25 gives −51.
					int Round = (int)(Span.Ticks / (Param.Interval * 10000000.0));
					double f = Span.Ticks / (Param.Interval * 10000000.0) - Round;
					if (f < 0.5)
					{
						myOffset = (int)(Param.Amount * 512 *  f);
					}
					else
					{
						myOffset = (int)(Param.Amount * 256 - Param.Amount * 512 *  (f - 0.5));
					}
				}
				this.Apply();
			}
		}
	}
}
