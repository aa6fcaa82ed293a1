/*
 * Renders an EXamImage into a Graphics target and keeps window-sized, display-ready copies of its
 * bitmap between calls. Setting Image registers this view in the image's output list. Each Display
 * first runs CheckSetValid, which compares the current window, zoom, mode and blur settings with
 * those of the previous call and, if any changed or a modified flag is set, calls SetValid to
 * rebuild the caches. SetValid turns 16-bit gray pixels into an 8-bit indexed copy. In Internal
 * mode it also builds a prescaled bitmap, using either GDI+ or an IPP resize with an optional
 * Gaussian prefilter. ImageInt chooses which bitmap gets drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
	public partial class EXamImageOut : IDisposable
	{
		#region Constructors
		#endregion

		#region Feelds
		/// <summary>
		/// Bitmap used in Internal mode, built by CalcScaledImage at the size in myRectScale. It
		/// keeps the source's pixel format on the IPP path and is 32bpp ARGB on the GDI+ path.
		/// </summary>
		private Bitmap myImageScale;
		/// <summary>
		/// Refilled by DoDownSample on every SetValid for 16-bit gray images and reused for as long
		/// as its size matches the source.
		/// </summary>
		private Bitmap myImage8Bit;  // Bild für Ausgabe für Bilder mit mehr als 8 Bit

		// Zeiger Variable, das zeigt auf das Eigentliche Bild
		private Bitmap myImage;
		/// <summary>
		/// The shown image; myImage is set from its bitmap, not copied.
		/// </summary>
		private EXamImage myEXamImage;

        /// <summary>
        /// myRectWindow is the target area in device pixels, and myRectZoom is the source area in
        /// image pixels that is mapped onto it.
        /// </summary>
        private Rectangle myRectWindow;
		private Rectangle myRectZoom;
		/// <summary>
		/// Snapshot of the settings used at the previous CheckSetValid; any difference from the
		/// live fields triggers a rebuild.
		/// </summary>
		private Rectangle myLastRectWindow;
		private Rectangle myLastRectZoom;
		private InterpolationMode myInterpolationMode;
		private InterpolationMode myLastInterpolMode;
		private DrawingMode myDrawingMode;
		private DrawingMode myLastDrawingMode;
		private bool myLastUseBlur;
		private bool myUseBlur;

		/// <summary>
		/// When true, the next Display rebuilds the caches. SetValid clears myPixelsModified, but
		/// only CalcScaledImage clears myPaletteModified.
		/// </summary>
		private bool myPixelsModified;
		private bool myPaletteModified;

		/// <summary>
		/// Always at origin 0,0; its size is the window size times the DPI factors passed to
		/// CalcScaledImage.
		/// </summary>
		private Rectangle myRectScale;
		#endregion

		#region Events
		public delegate void EXamImageOutEventHandler(EXamImageOutEventArgs e);
		public event EXamImageOutEventHandler Repaint; 
		#endregion

		#region Properties

		public EXamImage Image
		{
			get
			{
				return myEXamImage;
			}
			set
			{
				bool NewImage=false;
				// A new image, or a pixel change on the same image, forces SetValid below;
				// otherwise the cached bitmaps are kept.
				if ((value!=myEXamImage) || myPixelsModified)
					NewImage=true;

				// The view leaves the list of the image it showed, unless the new one shares that list.
				if (myEXamImage!=null && value!=myEXamImage && (value==null || value.myOutputs!=myEXamImage.myOutputs))
					myEXamImage.RemoveOutput(this);
				myEXamImage=value;
				// An image whose Info is null is treated like no image.
				if (myEXamImage != null && myEXamImage.Info!=null)
				{
					myImage = myEXamImage.myImage;
					myEXamImage.AddOutput(this);

					if (NewImage)
						SetValid();
				} 
				else 
				{	
					// With myImage null, ImageInt returns null and Display draws nothing.
					myImage=null;
				}
					
			}
		}

		internal bool PixelsModified
		{
			get {return myPixelsModified;}
			set {myPixelsModified=value;}
		}


		internal bool PaletteModified
		{
			get {return myPaletteModified;}
			set {myPaletteModified=value;}
		}

		public Rectangle RectWindow 
		{
			get {return myRectWindow;}
			set {myRectWindow=value;}
		}

		public Rectangle RectZoom 
		{
			get {return myRectZoom;}
			set {myRectZoom=value;}
		}

		public InterpolationMode InterpolMode
		{
			get {return myInterpolationMode;}
			set {myInterpolationMode=value;}
		}

		public DrawingMode DrawMode
		{
			get {return myDrawingMode;}
			set {myDrawingMode=value;}
		}

		public bool UseBlur
		{
			get {return myUseBlur;}
			set {myUseBlur=value;}
		}

		#endregion

		#region public Methoden

		private bool myDisposed;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool myInDisplay;

		public void Display(Graphics g)
		{
			// Monitor locks are reentrant on one thread, so a nested Display from the same thread
			// would pass the lock; this flag makes it return instead.
			if (myInDisplay)
				return;
			lock (this)
			{
				myInDisplay=true;
				try
				{
					// Caches must be current before ImageInt picks the bitmap to draw.
					CheckSetValid();

					if (ImageInt!=null)
					{
						if (myDrawingMode==DrawingMode.Win) 
						{
							// Low maps to NearestNeighbor and High to HighQualityBicubic; the mode
							// is set only when it differs.
							if ((myInterpolationMode==InterpolationMode.Low) && (g.InterpolationMode!=System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor))
								g.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

							if ((myInterpolationMode==InterpolationMode.High) && (g.InterpolationMode!=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic))
								g.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

							// Drawing errors are swallowed, so a failed call leaves the target
							// unchanged instead of throwing.
							try 
							{
								g.DrawImage(ImageInt,myRectWindow,myRectZoom,GraphicsUnit.Pixel);
							}
							catch
							{
							}
						} 
						else if (myDrawingMode==DrawingMode.Internal) 
						{
							try 
							{
								// When the target DPI differs from the scaled bitmap's resolution,
								// myImageScale is rebuilt using the factor target DPI divided by
								// source DPI. For example, a 96 dpi image printed at 600 dpi gives
								// a factor of 6.25. The resolution is then stamped so the next
								// call skips the rebuild. At 150 dpi or more the bitmap is
								// stretched into myRectWindow; below that it is drawn 1:1 at the
								// window origin.
								if ((ImageInt.HorizontalResolution!=g.DpiX) || (ImageInt.VerticalResolution!=g.DpiY))
								{
									CalcScaledImage(g.DpiX/myImage.HorizontalResolution,g.DpiY/myImage.VerticalResolution);
									ImageInt.SetResolution(g.DpiX,g.DpiY);
								}

								// wenn eine hohe Auflösung vorliegt koennen wir DrawImage benutzen ansonsten
								// DrawImageUnscaled benutzen.
								if ((g.DpiX>=150) && (g.DpiY>=150))
									g.DrawImage(ImageInt,myRectWindow,new Rectangle(0,0,ImageInt.Width,ImageInt.Height),GraphicsUnit.Pixel);
								else
									g.DrawImageUnscaled(ImageInt,myRectWindow.Location);
							}
							catch
							{
							}
						}
					} 
				}
				finally
				{
					// Runs even if CheckSetValid throws, so later Display calls are not blocked.
					myInDisplay=false;
				}
			} 
		}

		/// <summary>
		/// Renders the current view into a new window-sized 32bpp ARGB bitmap that the caller owns;
		/// returns null when the window is empty.
		/// </summary>
		public Bitmap GetBitmap()
		{
			if (myRectWindow.Width<=0 || myRectWindow.Height<=0)
				return null;
			
			Bitmap result=new Bitmap(myRectWindow.Width,myRectWindow.Height,PixelFormat.Format32bppArgb);
			Graphics g=Graphics.FromImage(result);

			// Only the location moves to 0,0. CheckSetValid compares only width and height, so
			// this swap causes no rebuild.
			Rectangle tempRectWindow=new Rectangle(0,0,myRectWindow.Width,myRectWindow.Height);
			Rectangle oldRectWindow=myRectWindow;
			myRectWindow=tempRectWindow;

			// Opaque black shows wherever the image does not cover the window.
			g.FillRectangle(new SolidBrush(Color.FromArgb(255,0,0,0)),tempRectWindow);
			Display(g);

            myRectWindow=oldRectWindow;
			g.Dispose();
			return result;
		}

		#endregion

		#region Methoden

		/// <summary>
		/// Rebuilds the derived bitmaps from myImage for the current drawing mode; does nothing
		/// without an image.
		/// </summary>
		internal void SetValid()
		{
			if(myImage==null)
				return;
	
			myPixelsModified=false;
			// Win mode draws the 8-bit copy instead of 16-bit gray data (see ImageInt). The buffer
			// is recreated only on a size change, and its gray palette is set only then.
			if (myDrawingMode==DrawingMode.Win && myImage.PixelFormat==PixelFormat.Format16bppGrayScale)
			{
				if (myImage8Bit==null ||
					myImage8Bit.Width !=  myImage.Width ||
					myImage8Bit.Height != myImage.Height)
				{
					if (myImage8Bit!=null) myImage8Bit.Dispose();
					myImage8Bit=new Bitmap(myImage.Width,myImage.Height,PixelFormat.Format8bppIndexed);
					EXamImage.SetPalGray(myImage8Bit);
				}
				EXamImage.DoDownSample(myImage,myImage8Bit);
			} 
			else if (myDrawingMode==DrawingMode.Internal)
			{
				// Internal mode needs the same 8-bit copy as the input to CalcScaledImage, so the
				// downsample must come first.
				if (myImage.PixelFormat==PixelFormat.Format16bppGrayScale)
				{
					if ( myImage8Bit == null              ||
						myImage8Bit.Width  != myImage.Width  ||
						myImage8Bit.Height != myImage.Height   )
					{
						if (myImage8Bit!=null) myImage8Bit.Dispose();
						myImage8Bit=new Bitmap(myImage.Width,myImage.Height,PixelFormat.Format8bppIndexed);
						EXamImage.SetPalGray(myImage8Bit);
					}
					EXamImage.DoDownSample(myImage,myImage8Bit);
				}

				CalcScaledImage();
			}
		}
		//prüft ob das Bild aktuell gehalten ist und gibt gegebenenfalls ein entsprechendes Bild zurück
		internal Bitmap ImageInt
		{
			get 
			{
				if (myImage==null)
					return null;

				if (myDrawingMode==DrawingMode.Internal) 
					return myImageScale;
	 
				if (myImage.PixelFormat==PixelFormat.Format16bppGrayScale)
					return myImage8Bit;

				return myImage;
			}
		}

		private void CheckSetValid()
		{
			bool DoRefresh=false;

			// The window location is not compared, only its size. Blur is compared only in
			// Internal mode.
			if (
				(myRectWindow.Width!=myLastRectWindow.Width) 
				|| (myRectWindow.Height!=myLastRectWindow.Height)
				|| (!myRectZoom.Equals(myLastRectZoom)) 
				|| myInterpolationMode!=myLastInterpolMode
				|| myDrawingMode!=myLastDrawingMode
				|| (myDrawingMode==DrawingMode.Internal && myLastUseBlur!=myUseBlur)  // gaußfilter ist nur für DrawingMode.Internal enthalten
				|| myPixelsModified
				|| myPaletteModified
				)
				
					
				DoRefresh=true;

			// The snapshot is updated on every call, whether or not a refresh follows.
			myLastRectWindow=myRectWindow;
			myLastRectZoom=myRectZoom;
			myLastInterpolMode=myInterpolationMode;
			myLastDrawingMode=myDrawingMode;
			myLastUseBlur=this.UseBlur;

			if (DoRefresh)
				SetValid();
		}

		private void CalcScaledImage()
		{
			CalcScaledImage(1,1);
		}

		/// <summary>
		/// Fills myImageScale from the zoom area of the source. A non-empty window is required. If
		/// the window is empty or the source format is 0, it returns early and the old myImageScale
		/// stays.
		/// </summary>
		private void CalcScaledImage(double FaktorX,double FaktorY)
		{
			lock(this)
			{
				if (myRectWindow.Width<=0 || myRectWindow.Height<=0
					|| myImage.PixelFormat==0
					) 
						return;

				myRectScale.X=myRectScale.Y=0;				
				// The cast truncates; an 800×600 window with factor 6.25 gives 5000×3750.
				myRectScale.Width=(int)(myRectWindow.Width*FaktorX);
				myRectScale.Height=(int)(myRectWindow.Height*FaktorY);

				//Nun das Scale-Bild bearbeiten

				Bitmap DataBitmap=myImage;
				// 16-bit gray sources are read from the 8-bit copy, which SetValid has filled just
				// before.
				if (myImage.PixelFormat==PixelFormat.Format16bppGrayScale)
					DataBitmap=myImage8Bit;

				
				// The IPP branch keeps the source format. The else branch draws through GDI+ into
				// 32bpp ARGB.
				if (myDrawingMode==DrawingMode.Internal && ! myEXamImage.Pal8NotGray)
				{
					if (myImageScale==null ||
						myImageScale.Width!=myRectScale.Width ||
						myImageScale.Height!=myRectScale.Height ||
						myImageScale.PixelFormat!=DataBitmap.PixelFormat
						)
					{
						if (myImageScale!=null) myImageScale.Dispose();
						myImageScale=new Bitmap(myRectScale.Width,myRectScale.Height,DataBitmap.PixelFormat);
						//bei 8 bpp die Graustufenpalette laden
						if (DataBitmap.PixelFormat==PixelFormat.Format8bppIndexed)
						{
							myImageScale.Palette=DataBitmap.Palette;
						}
					}

					// Updates the palette of an existing bitmap; a newly created one has already
					// copied it above.
					if (myPaletteModified)
					{
						myImageScale.Palette=DataBitmap.Palette;
						myPaletteModified=false;
					}
				} else 
				{
					if (myImageScale==null ||
						myImageScale.Width!=myRectScale.Width ||
						myImageScale.Height!=myRectScale.Height ||
						myImageScale.PixelFormat!=PixelFormat.Format32bppArgb
						)
					{
						if (myImageScale!=null) myImageScale.Dispose();
						myImageScale=new Bitmap(myRectScale.Width,myRectScale.Height,PixelFormat.Format32bppArgb);
					}

					Graphics g;
					g=Graphics.FromImage(myImageScale);
					if ((myInterpolationMode==InterpolationMode.Low) && (g.InterpolationMode!=System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor))
						g.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

					if ((myInterpolationMode==InterpolationMode.High) && (g.InterpolationMode!=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic))
						g.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					Rectangle RectTarget=new Rectangle(0,0,myImageScale.Width,myImageScale.Height);
					
					// Colours are resolved into ARGB when drawn, so there is no palette left to
					// refresh.
					myPaletteModified=false;
					try 
					{
						// Scales myRectZoom onto the whole bitmap. Errors are swallowed, leaving
						// the earlier contents.
						g.DrawImage(DataBitmap,RectTarget,myRectZoom,GraphicsUnit.Pixel);
					}
					catch 
					{
					}
					g.Dispose();
					return;
				}



				// Um schneller Zoomen/Schrumpfen zu können direkt IPP aufrufen.
				

				double ZoomScaleX,ZoomScaleY;
				// Example: a zoom area 2000 wide shown in 500 pixels gives 0.25.
				ZoomScaleX=(double)myRectScale.Width/(double)myRectZoom.Width;
				ZoomScaleY=(double)myRectScale.Height/(double)myRectZoom.Height;

				// Cubic is the default, and shrinking below 0.98 uses super-sampling. Only the X
				// ratio decides. Low forces nearest neighbour in all cases.
				IPP.IppiInterpolType interlType=IPP.IppiInterpolType.IPPI_INTER_CUBIC;

				if (ZoomScaleX<0.98f)
					interlType=IPP.IppiInterpolType.IPPI_INTER_SUPER;
				
				if (myInterpolationMode==InterpolationMode.Low)
					interlType=IPP.IppiInterpolType.IPPI_INTER_NN;

				// The whole bitmap is the source, and myRectZoom is the region of interest within
				// it.
				IPP.IppiSize oSrcSize;
				oSrcSize.width=DataBitmap.Width;
				oSrcSize.height=DataBitmap.Height;
				
				IPP.IppiRect oSrcRectRoi;
				oSrcRectRoi.x=myRectZoom.X;
				oSrcRectRoi.y=myRectZoom.Y;
				oSrcRectRoi.width=myRectZoom.Width;
				oSrcRectRoi.height=myRectZoom.Height;

				IPP.IppiSize oDstSize;
				oDstSize.width=myImageScale.Width;
				oDstSize.height=myImageScale.Height;

				Rectangle RectBitmapSrc=new Rectangle(0,0,DataBitmap.Width,DataBitmap.Height);
				BitmapData DataImgSrc=DataBitmap.LockBits(RectBitmapSrc,ImageLockMode.ReadOnly,DataBitmap.PixelFormat);

				
				unsafe
				{
					byte* pSrc;
					byte* pDst;
					pSrc=(byte*)DataImgSrc.Scan0.ToPointer();

					BitmapData DataImgScale=myImageScale.LockBits(myRectScale,ImageLockMode.WriteOnly,myImageScale.PixelFormat);
					pDst=(byte*)DataImgScale.Scan0.ToPointer();

					Bitmap BitTemp;
					BitTemp=null;

					BitmapData DataImgTemp;
					DataImgTemp=null;


					// Prefiltering applies only when shrinking. At scale 0.25 the mask starts at
					// 16 and the sigma argument is 2. Because gaussMask is passed by ref, the
					// value after the call decides whether filtering happens.
					if (UseBlur) //Gaussfilter fürs kleiner Rechnen
					{
						if (ZoomScaleX  < 0.98f)
						{
							int gaussMask = (int)(4.0/ZoomScaleX);
							IPP.IppiSize  popSize;
							IPP.IppiPoint anchor;

							float[] popKernel = genGaussFilter((float)(0.5/ZoomScaleX),ref gaussMask,out popSize,out anchor);
							if (gaussMask > 1 ) // 1 bedeutet, dass die Gaussmaske nur ein Pixel breit ist.
							{
								// FlipSign_16 and the relock below lock this bitmap again, which
								// needs it unlocked first.
								DataBitmap.UnlockBits(DataImgSrc);

								// The copy is the filter target, so pixels outside the filtered
								// region keep their source values.
								BitTemp = EXamImage.Clone(DataBitmap);

								// XOR with 0x8000 maps unsigned to signed order for the 16s
								// filter: 0 becomes -32768 and 0xFFFF becomes 32767. Both images
								// are flipped back after filtering.
								if (DataBitmap.PixelFormat==PixelFormat.Format16bppGrayScale)
								{
									FlipSign_16(DataBitmap);
									FlipSign_16(BitTemp);
								}

								// ROI-Bereich setzen, um den Rand im Quellbild abzuschneiden.
								Rectangle RectTempBitmap = new Rectangle( anchor.x, anchor.y, DataBitmap.Width-popSize.width, DataBitmap.Height-popSize.height);
								// The filtered region starts at the kernel anchor and is one
								// kernel size smaller than the bitmap, so the kernel never reads
								// outside it.
								IPP.IppiSize oSrcSizeTemp;
								oSrcSizeTemp.width =RectTempBitmap.Width;
								oSrcSizeTemp.height=RectTempBitmap.Height;

								// Both bitmaps are locked whole and the pointers moved to the ROI, so
								// the filter reads the ROI's real neighbours (libgdiplus locks a
								// sub-rectangle as a copy).
								int PixelBytes = System.Drawing.Image.GetPixelFormatSize(DataBitmap.PixelFormat) / 8;
								// Both pointers advance anchor rows and columns, for example
								// 8*Stride + 8*4 bytes for a 32bpp anchor of (8,8).
								DataImgTemp	= BitTemp.LockBits(RectBitmapSrc, ImageLockMode.WriteOnly, BitTemp.PixelFormat);
								DataImgSrc	= DataBitmap.LockBits(RectBitmapSrc, ImageLockMode.ReadOnly, DataBitmap.PixelFormat);
								byte* pDstTemp =  (byte*)DataImgTemp.Scan0.ToPointer() + RectTempBitmap.Y * DataImgTemp.Stride + RectTempBitmap.X * PixelBytes;
								byte* pSrcTemp =  (byte*)DataImgSrc.Scan0.ToPointer() + RectTempBitmap.Y * DataImgSrc.Stride + RectTempBitmap.X * PixelBytes;

								try
								{
									// Other pixel formats are not filtered, and the copy stays
									// unfiltered.
									switch (DataBitmap.PixelFormat)
									{
											// 8Bit-Gray
										case PixelFormat.Format8bppIndexed:
											IPP.ippi.ippiFilter32f_8u_C1R(pSrcTemp, DataImgSrc.Stride, pDstTemp, DataImgTemp.Stride,oSrcSizeTemp, popKernel,
												popSize,anchor);
											break;
											// 16Bit-Gray
										case PixelFormat.Format16bppGrayScale:
											IPP.ippi.ippiFilter32f_16s_C1R(pSrcTemp, DataImgSrc.Stride, pDstTemp, DataImgTemp.Stride,oSrcSizeTemp, popKernel,
												popSize,anchor);
											break;
											// 32Bit-ARGB
										case PixelFormat.Format32bppArgb:
											IPP.ippi.ippiFilter32f_8u_AC4R(pSrcTemp, DataImgSrc.Stride, pDstTemp, DataImgTemp.Stride,oSrcSizeTemp, popKernel,
												popSize,anchor);
											break;
									} // switch
								} // try
								catch (System.NullReferenceException) // macht ab und an mal Schwierigkeiten
								{
								}

								// Both locks must be released before FlipSign_16 relocks the
								// bitmaps.
								BitTemp.UnlockBits(DataImgTemp);
								DataBitmap.UnlockBits(DataImgSrc);

								if ( DataBitmap.PixelFormat == PixelFormat.Format16bppGrayScale ) 
								{
									FlipSign_16(DataBitmap); 
									FlipSign_16(BitTemp); 
								}
								popKernel = null;

								//Bilder wieder locken
								DataImgTemp=BitTemp.LockBits(RectBitmapSrc, ImageLockMode.ReadOnly, BitTemp.PixelFormat);
								// From here the resize reads the filtered copy instead of the
								// source.
								pSrc=(byte*)DataImgTemp.Scan0.ToPointer();
							} // if ( gaussMask > 1 )
						} // if (ZoomScale < 0.98) 
					} // if UseBlur

					// Scales the zoom region onto the whole of myImageScale using the
					// interpolation chosen above.
					switch (DataBitmap.PixelFormat)
					{
						case PixelFormat.Format8bppIndexed:
							IPP.ippi.ippiResize_8u_C1R(pSrc, oSrcSize, DataImgSrc.Stride, oSrcRectRoi,
                                                   pDst, DataImgScale.Stride, oDstSize, 
                                                   ZoomScaleX, ZoomScaleY, interlType);
						break;

						case PixelFormat.Format16bppGrayScale:
							IPP.ippi.ippiResize_16u_C1R(pSrc, oSrcSize, DataImgSrc.Stride, oSrcRectRoi,
                                                    pDst, DataImgScale.Stride, oDstSize, 
                                                    ZoomScaleX, ZoomScaleY, interlType);
						break;
						
						case PixelFormat.Format32bppArgb:
							IPP.ippi.ippiResize_8u_C4R(pSrc, oSrcSize, DataImgSrc.Stride, oSrcRectRoi,
                                                     pDst, DataImgScale.Stride, oDstSize, 
                                                     ZoomScaleX, ZoomScaleY, interlType);
						break;
					} // switch

					// After blurring, the source was already unlocked, so only the temporary copy
					// is released and disposed; otherwise the source lock is released.
					if ((BitTemp!=null) && (DataImgTemp!=null)) 
					{
						BitTemp.UnlockBits(DataImgTemp);
						BitTemp.Dispose();
					} 
					else { DataBitmap.UnlockBits(DataImgSrc); }

					myImageScale.UnlockBits(DataImgScale);
				} // unsafe
     
			}
		}

		/// <summary>
		/// XORs every 16-bit sample with 0x8000 in place, so two calls restore the data. It locks
		/// the whole bitmap, so the caller must not hold a lock on it.
		/// </summary>
		private static unsafe void FlipSign_16(Bitmap inImage)
		{
			BitmapData data=inImage.LockBits(new Rectangle(0,0,inImage.Width,inImage.Height),ImageLockMode.ReadWrite, inImage.PixelFormat);
			byte * pSrc=(byte *)data.Scan0.ToPointer();

			IPP.IppiSize roi;
			roi.width = inImage.Width;
			roi.height = inImage.Height;

			IPP.ippi.ippiXorC_16u_C1IR(0x8000,pSrc,data.Stride,roi);
			
			inImage.UnlockBits(data);
		}

		/// <summary>
		/// Handlers receive this view in the event arguments.
		/// </summary>
		internal void DoRepaint()
		{
			if (Repaint!=null) 
				Repaint(new EXamImageOutEventArgs(this));
		}

		#region Destruktor IDisposable
		/// <summary>
		/// Leaves the image's output list and disposes only the cached bitmaps; myImage belongs to
		/// the EXamImage. The finalizer path only sets the flag.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!myDisposed)
			{
				if(disposing)
				{
					//Remove this subscriber from the screen output list
					if (myEXamImage != null)
						myEXamImage.RemoveOutput(this);
					if (myImageScale != null)
						myImageScale.Dispose();
					myImageScale = null;
					if (myImage8Bit != null)
						myImage8Bit.Dispose();
					myImage8Bit = null;
				}
			}

			myDisposed = true;
		}
		~EXamImageOut()
		{
			Dispose(false);
		}
		#endregion

		#endregion

		#region More Types
		/// <summary>
		/// Win lets GDI+ scale at draw time; Internal draws the prescaled myImageScale.
		/// </summary>
		public enum DrawingMode
		{
			Win,
			Internal
		}

		/// <summary>
		/// Low selects nearest neighbour and High selects bicubic in GDI+; both also select the IPP
		/// interpolation.
		/// </summary>
		public enum InterpolationMode
		{
			Low,
			High
		}
		#endregion
	}
}
