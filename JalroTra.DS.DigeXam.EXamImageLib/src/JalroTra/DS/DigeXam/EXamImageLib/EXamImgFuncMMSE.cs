/*
 * Smooths 8-bit palette and 16-bit gray images with an adaptive local filter. Each pixel is
 * blended toward the mean of its kernel window, and the blend is stronger where the window's
 * variance is small compared to the noise level. The nested Parameter holds the kernel size, kept
 * odd, and the noise level; a noise level of 0 makes Apply estimate one from the image and store
 * it back into the parameter, so later calls reuse it. Apply shrinks the input and output rects so
 * the kernel stays inside the image, locks both, filters pixel by pixel with pointer code and
 * unlocks. With no output set, it works on a clone of the input and copies the result back.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

using IPP;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	[Serializable()]
	public class EXamImgFuncMMSE : EXamImgFunc, ISerializable
	{
		#region class Parameter

		[Serializable()]
		public class Parameter : EXamImgFunc.Parameter, ISerializable
		{
			#region class fields & properties

			private int myKernelWidth;
			public int KernelWidth {
				get { 
					return myKernelWidth; }
				set { 
					// An even width is lowered by one so the kernel keeps a center pixel: 4
					// becomes 3 and 0 becomes -1. Odd values are kept.
					myKernelWidth = (value%2>0?value:value-1); }
			}
			private int myKernelHeight;
			public int KernelHeight {
				get { 
					return myKernelHeight; }
				set { 
					myKernelHeight = (value%2>0?value:value-1); }
			}
			/// <summary>
			/// Noise level that Apply compares with the local variance. A value of 0 asks Apply to
			/// estimate it and overwrite this field.
			/// </summary>
			private double mySigmaNoise;
			public double SigmaNoise {
				get { 
					return mySigmaNoise; }
				set { 
					mySigmaNoise = (value); }
			}
			#endregion class fields & properties

			#region constructors and destructor
			public Parameter() : base()
			{
				myKernelWidth = 3;
				myKernelHeight = 3;
				mySigmaNoise = 0.0;
			}
			
			/// <summary>
			/// Sets the fields directly, so the setters' odd-size rounding is not applied to stored
			/// values.
			/// </summary>
			private Parameter(SerializationInfo info, StreamingContext context) : base ()				
			{
				myKernelWidth = info.GetInt32("KernelWidth");
				myKernelHeight = info.GetInt32("KernelHeight");
				mySigmaNoise = info.GetDouble("SigmaNoise");
			}
			#endregion constructors and destructor

			#region class methods

			public override void GetObjectData(SerializationInfo info, StreamingContext context) 
			{
				info.AddValue("KernelWidth", myKernelWidth);
				info.AddValue("KernelHeight", myKernelHeight);
				info.AddValue("SigmaNoise", mySigmaNoise);
			}

			/// <summary>
			/// Ignores a parameter of another type; otherwise it copies through the setters.
			/// </summary>
			public override void Copy(EXamImgFunc.Parameter From) {
				if (From.GetType() != GetType())
					return;
				EXamImgFuncMMSE.Parameter _From = From as EXamImgFuncMMSE.Parameter;

				KernelWidth = _From.KernelWidth;
				KernelHeight = _From.KernelHeight;
				SigmaNoise = _From.SigmaNoise;
			}

			/// <summary>
			/// Returns a new parameter filled through Copy, so it holds the same values as this
			/// one.
			/// </summary>
			public override EXamImgFunc.Parameter Clone() {
				EXamImgFuncMMSE.Parameter _Temp = new EXamImgFuncMMSE.Parameter ();
				_Temp.Copy (this);
				return (_Temp);
			}
			#endregion class methods
		}
		#endregion class Parameter

		public EXamImgFuncMMSE() : base()
		{
			Param = new Parameter();
		}

		private EXamImgFuncMMSE(SerializationInfo info, StreamingContext context) : base (info,context) {}


		#region properties

		public new Parameter Param {
			get { return myParam as Parameter; }
			set { myParam = value; }
		}

		#endregion properties

		#region class methods

		public override void Apply()
		{
			base.Apply ();

			if ((myInputs[0] == null) || (myInputs[0].image == null) || (myInputs[0].rect.Width==0) || (myInputs[0].rect.Height==0))
				return;

			EXamImage _Temp = null;
			if (myOutputs[0]==null)
			{
				_Temp = myInputs[0].image.Clone();
				myOutputs[0] = new FuncImageRect (_Temp, myInputs[0].rect);
			}


			IppiSize _MaskSize = new IppiSize (Param.KernelWidth,Param.KernelHeight);

			Rectangle rectIn = myInputs[0].rect;
			Rectangle rectOut = myOutputs[0].rect;

			//center point of filter
			IppiPoint _Center = new IppiPoint (_MaskSize.width/2,_MaskSize.height/2);

			//adjust ImageData-rect to prohibit access beyond image buffer range
			rectIn.X = Math.Max (_Center.x, rectIn.X);
			// For a 3x3 kernel (center 1,1) on a 100-pixel-wide image with rect X 0 and Width 100,
			// X becomes 1 and Width becomes min(99, 100) - 1 = 98. Every kernel window in the
			// region then stays within columns 0 to 99. The output rect is cut the same way.
			rectIn.Width = Math.Min(myInputs[0].image.Info.Width-_Center.x, myInputs[0].rect.Right)-rectIn.X;
			rectIn.Y = Math.Max (_Center.y, rectIn.Y);
			rectIn.Height = Math.Min(myInputs[0].image.Info.Height-_Center.y, myInputs[0].rect.Bottom)-rectIn.Y;

			//adjust OutData-rect to fit to ImageData-rect
			rectOut.X = Math.Max (_Center.x, rectOut.X);
			rectOut.Width = Math.Min(myOutputs[0].image.Info.Width-_Center.x, myOutputs[0].rect.Right)-rectOut.X;
			rectOut.Y = Math.Max (_Center.y, rectOut.Y);
			rectOut.Height = Math.Min(myOutputs[0].image.Info.Height-_Center.y, myOutputs[0].rect.Bottom)-rectOut.Y;

			// The locked data pointer sits at the region's top-left pixel. The loops below reach
			// rows and columns before it with negative offsets, and the rect adjustment above
			// keeps those inside the image.
			EXamImageData ImageData = myInputs[0].image.LockBits (EXamImage.LockMode.Read, rectIn);
			EXamImageData OutData = myOutputs[0].image.LockBits (EXamImage.LockMode.Write, rectOut);

			IppiSize _Size = new IppiSize (Math.Min (rectIn.Width, rectOut.Width), Math.Min (rectIn.Height, rectOut.Height));

			// Number of pixels in the window, 9 for 3x3; it divides the sums for both the mean and
			// the variance.
			float fKernelElements = Param.KernelWidth*Param.KernelHeight;

			try 
			{	
				switch (myInputs[0].image.Info.Type)
				{
					case EXamImage.ImageType.Pal8Bit:
						unsafe
						{
							byte * p_ImageData = (byte *)ImageData.DataPtr;
							byte * p_OutData = (byte *)OutData.DataPtr;

							// The automatic estimate is the standard deviation over the processed
							// region times 1.7.
							if (Param.SigmaNoise==0.0)
							{
								double _fMean = 0.0;
								double _fStdDev = 0.0;
								IPP.ippi.ippiMean_StdDev_8u_C1R (p_ImageData, ImageData.Pitch, _Size, ref _fMean, ref _fStdDev);
								Param.SigmaNoise = _fStdDev * 1.7;
							}

							for (int _y=0; _y<_Size.height; _y++)
							{
								for (int _x=0; _x<_Size.width; _x++)
								{
									// Computes the window mean, truncated to int, then the window
									// variance from the squared differences, each truncated to an
									// integer.
									int _nTemp = 0;
									for (int _k=0; _k<Param.KernelHeight; _k++)
									{
										for (int _l=0; _l<Param.KernelWidth; _l++)
										{
											_nTemp += *(p_ImageData+(_y+_k-_Center.y)*ImageData.Pitch+(_x+_l-_Center.x));
										}
									}
									int _Mean = (int)(_nTemp / fKernelElements);
									_nTemp=0;
									for (int _k=0; _k<Param.KernelHeight; _k++)
									{
										for (int _l=0; _l<Param.KernelWidth; _l++)
										{
											_nTemp += (int)Math.Pow(*(p_ImageData+(_y+_k-_Center.y)*ImageData.Pitch+(_x+_l-_Center.x)) - _Mean,2);
										}
									}

									double _Var = _nTemp / fKernelElements;
									int nNewValue;
									// A flat window has no variance to divide by, so the pixel
									// takes the mean. Otherwise k = SigmaNoise / variance, capped
									// at 1, blends pixel and mean. For pixel 100, mean 80,
									// variance 40 and SigmaNoise 10, k is 0.25 and the result is
									// 0.75*100 + 0.25*80 = 95.
									if (_Var==0.0)
									{
										nNewValue = _Mean;
									}
									else
									{
										double  _k = Param.SigmaNoise/_Var;
										if (_k>1.0) _k=1;
										nNewValue = (int)((1.0-_k)*(*(p_ImageData+(_y*ImageData.Pitch)+_x))+_k*_Mean);
									}
										
									// Results are clamped to 0..255 before they are stored.
									if (nNewValue<0) *(p_OutData+(_y*OutData.Pitch)+_x) = 0;
									else if (nNewValue>255) *(p_OutData+(_y*OutData.Pitch)+_x) = 255;
									else *(p_OutData+(_y*OutData.Pitch)+_x) = (byte)nNewValue;
									
								}
							}
						}
						break;
					case EXamImage.ImageType.Gray16Bit:
						unsafe
						{
							byte * p_ImageData = (byte *)ImageData.DataPtr;
							byte * p_OutData = (byte *)OutData.DataPtr;

							// Here the estimate is computed in managed code as the mean and
							// standard deviation over the locked region's width and height, offset
							// by the mask center, times 1.7.
							if (Param.SigmaNoise==0.0)
							{
								double _Sum = 0.0;
								double _StdDev = 0.0;
								for (int _y=0; _y<ImageData.Height; _y++)
								{
									for (int _x=0; _x<ImageData.Width; _x++)
									{
										_Sum += *(UInt16 *)(p_ImageData+((_y-_Center.y)*ImageData.Pitch+(_x-_Center.x)*2));
									}
								}
								Double _Mean = _Sum / (ImageData.Width*ImageData.Height);
								_Sum = 0.0;
								
								for (int _y=0; _y<ImageData.Height; _y++)
								{
									for (int _x=0; _x<ImageData.Width; _x++)
									{
										_StdDev += Math.Pow((*(UInt16 *)(p_ImageData+((_y-_Center.y)*ImageData.Pitch+(_x-_Center.x)*2)) - _Mean),2);
									}
								}
								
								Param.SigmaNoise = Math.Sqrt(_StdDev/(ImageData.Width*ImageData.Height))* 1.7;
							}

							for (int _y=0; _y<_Size.height; _y++)
							{
								for (int _x=0; _x<_Size.width; _x++)
								{
									// Sums are kept in long because one squared 16-bit difference
									// can reach 65535 squared, which is more than an int holds.
									long _nTemp = 0;
									for (int _k=0; _k<Param.KernelHeight; _k++)
									{
										for (int _l=0; _l<Param.KernelWidth; _l++)
										{
											_nTemp += *(UInt16 *)(p_ImageData+((_y+_k-_Center.y)*ImageData.Pitch+(_x+_l-_Center.x)*2));
										}
									}
									int _Mean = (int)(_nTemp / fKernelElements);
									_nTemp=0;
									for (int _k=0; _k<Param.KernelHeight; _k++)
									{
										for (int _l=0; _l<Param.KernelWidth; _l++)
										{
											_nTemp += (long)Math.Pow(*(UInt16 *)(p_ImageData+((_y+_k-_Center.y)*ImageData.Pitch+(_x+_l-_Center.x)*2)) - _Mean,2);
										}
									}

									double _Var = _nTemp / fKernelElements;
									int nNewValue;
									if (_Var==0.0)
									{
										nNewValue = _Mean;
									}
									else
									{
										double  _k = Param.SigmaNoise/_Var;
										if (_k>1.0) _k=1;
										// Pixel addresses step by 2 bytes per column. The blend
										// matches the 8-bit case, and the result is clamped to
										// 0..65535 below.
										nNewValue = (int)((1.0-_k)*(*(UInt16 *)(p_ImageData+(_y*ImageData.Pitch)+_x*2))+_k*_Mean);
									}
										
									if (nNewValue<0) *(UInt16 *)(p_OutData+(_y*OutData.Pitch)+_x*2) = 0;
									else if (nNewValue>65535) *(UInt16 *)(p_OutData+(_y*OutData.Pitch)+_x*2) = 65535;
									else *(UInt16 *)(p_OutData+(_y*OutData.Pitch)+_x*2) = (UInt16)nNewValue;
									
								}
							}
						}
						break;
					// RGB32 images are not filtered. In the in-place path the unchanged clone is
					// copied back, so the input stays as it was.
					case EXamImage.ImageType.RGB32:
						break;
				}
			}
			catch (Exception exc)
			{
				// The exception's message is only kept in a local, and the unlock and copy-back
				// below still run.
				String nice = exc.Message;
			}
			myInputs[0].image.UnlockBits (ref ImageData);
			myOutputs[0].image.UnlockBits (ref OutData);
			
			if (_Temp!=null)
			{
				myInputs[0].image.Copy (_Temp);
				myOutputs[0] = null;
			}
		}

		#endregion class methods
	}
}
