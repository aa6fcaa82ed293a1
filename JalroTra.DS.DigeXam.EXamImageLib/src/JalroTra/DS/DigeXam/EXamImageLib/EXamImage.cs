/*
 * Wraps a System.Drawing Bitmap kept as 8-bit indexed, 16-bit grayscale or 32-bit ARGB, together
 * with an EXamImageInfo describing it that SetInfo rebuilds whenever the bitmap is replaced. Load
 * tries decoders in order: the IJL native loader (only when asked), then the XS native loader,
 * then GDI+. It hands the first bitmap produced to FromBitmap. Save tries IJL then XS in the same
 * way. Pixel access goes through LockBits/UnlockBits pairs. Registered EXamImageOut objects are
 * repointed at the image on each SetInfo, receive palette changes, and are flagged as modified
 * after a write lock is released.
 */
using System;
using System.Data;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using JalroTra.DS.DigeXam.EXamImageLib.PhotoProperties;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
    /// <summary>
    /// Managed image processing class
    /// </summary>
    public class EXamImage : IDisposable
    {
        /// <summary>
        /// Image types (bit depth)
        /// </summary>
        public enum ImageType
        {
            /// <summary>
            /// Save casts these values to int for the native save info, so renumbering them changes
            /// what the native side receives.
            /// </summary>
            Unknown = 0,
            Pal8Bit = 1,
            Gray16Bit = 2,
            RGB32 = 3
        }

        /// <summary>
        /// Locking modes
        /// </summary>
        public enum LockMode
        {
            /// <summary>
            /// Read maps to a read-only GDI+ lock; Write and ReadWrite also set myLockWrite, so
            /// UnlockBits flags the outputs afterwards.
            /// </summary>
            Read,
            Write,
            ReadWrite
        }

        /// <summary>
        /// Underlying bitmap
        /// </summary>
        internal Bitmap myImage;
        /// <summary>
        /// LockBits takes width, height, pitch, bytes per component, component count and palette
        /// from this object, so it has to describe the current myImage; SetInfo replaces it after
        /// every bitmap swap.
        /// </summary>
        private EXamImageInfo myInfo;
        /// <summary>
        /// True when Pal8Bit and type and colors is not gray scale
        /// </summary>
        internal bool Pal8NotGray = false;

        /// <summary>
        /// Holds the mode of the most recent LockBits call only, as one flag for the whole image;
        /// UnlockBits reads it to decide whether outputs get PixelsModified.
        /// </summary>
        private bool myLockWrite = false;
        /// <summary>
        /// List of EXamImageOut objects associated with this image
        /// </summary>
        internal ArrayList myOutputs;
        /// <summary>
        /// P-Invoke for CopyMemory
        /// </summary>
        /// <param name="Destination"></param>
        /// <param name="Source"></param>
        /// <param name="Length"></param>
        [DllImport("kernel32.dll", EntryPoint = "CopyMemory")]
        internal static extern unsafe void CopyMemory(void* Destination, void* Source, int Length);
        /// <summary>
        /// Create new image
        /// </summary>
        public EXamImage()
        {
            // The image starts with an empty info and no bitmap; myImage stays null until Create,
            // Load, FromBitmap or Copy supplies one, and members such as LockBits, Save and
            // SetInfo use it without a null check.
            this.myInfo = new EXamImageInfo();
            this.myOutputs = new ArrayList();
        }

        /// <summary>
        /// Create a new image
        /// </summary>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public bool Create(int Width, int Height, ImageType Type)
        {

            // Pal8Bit gets a gray palette from SetPalGray, and Gray16Bit is left as allocated.
            // RGB32 and every other value, Unknown included, get a 32-bit ARGB bitmap filled with
            // opaque black.
            switch (Type)
            {
                case ImageType.Pal8Bit:
                    this.myImage = new Bitmap(Width, Height, PixelFormat.Format8bppIndexed);
                    this.SetPalGray();
                    break;
                case ImageType.Gray16Bit:
                    this.myImage = new Bitmap(Width, Height, PixelFormat.Format16bppGrayScale);
                    break;
                case ImageType.RGB32:
                default:
                    this.myImage = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
                    // A new ARGB bitmap starts with all bytes zero, which is transparent black, so
                    // the fill with alpha 255 makes the new color image opaque.
                    Brush BrushTemp = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                    Graphics GraphicsImage = Graphics.FromImage(this.myImage);
                    GraphicsImage.FillRectangle(BrushTemp, 0, 0, Width, Height);
                    break;
            }
            // SetInfo has to run after the bitmap exists, because it locks myImage to read stride
            // and size and repoints the outputs at this image.
            SetInfo();
            if (this.myImage != null)
                return (true);
            return (false);
        }

        /// <summary>
        /// Create a new Jaehne image for test purpose
        /// </summary>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <param name="Type"></param>
        public unsafe void CreateJaehne(int Width, int Height, ImageType Type)
        {
            // Create runs first, so the bitmap, myInfo and any gray palette are in place before
            // the IPP routine writes the test pattern into the locked pixels.
            Create(Width, Height, Type);

            BitmapData BmpData = this.myImage.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, this.myImage.PixelFormat);
            IPP.IppiSize size;
            size.width = Width;
            size.height = Height;
            // For Unknown, Create has made an opaque black 32-bit bitmap, and no case below
            // matches, so the image stays black.
            switch (Type)
            {
                case ImageType.Pal8Bit:
                    IPP.ippi.ippiImageJaehne_8u_C1R((void*)BmpData.Scan0, BmpData.Stride, size);
                    break;
                case ImageType.Gray16Bit:
                    IPP.ippi.ippiImageJaehne_16u_C1R((void*)BmpData.Scan0, BmpData.Stride, size);
                    break;
                case ImageType.RGB32:
                    // The AC4 variant leaves the fourth channel alone, so the alpha of 255 written
                    // by Create's fill is kept.
                    IPP.ippi.ippiImageJaehne_8u_AC4R((void*)BmpData.Scan0, BmpData.Stride, size);
                    break;
            }
            this.myImage.UnlockBits(BmpData);
        }
        /// <summary>
        /// Load image from stream
        /// </summary>
        /// <param name="inStream">Stream where to load image from</param>
        /// <param name="LoadAttrib">Returns additional loaded information</param>
        /// <returns></returns>
        public unsafe bool Load(Stream inStream, ref EXamImageStorageAttrib LoadAttrib)
        {
            // The native loaders take the encoded file as a byte array, so the whole stream is
            // buffered once and the same buffer serves both of them.
            int Length = (int)(inStream.Length);
            byte[] buf = new byte[Length];
            inStream.Read(buf, 0, Length);
            Bitmap tmp = null;
            // These stay 0 unless a native loader reports a resolution; 0 means the resolution
            // SetInfo reads from the bitmap is kept.
            double DpiX = 0.0, DpiY = 0.0;
            // The IJL loader runs only when the caller's attrib requests it; otherwise control
            // goes straight to the XS loader.
            if (LoadAttrib.IJL)
            {
                EXamImageStorage.XSImageInfoUnsafe Info = new EXamImageStorage.XSImageInfoUnsafe();
                try
                {
                    EXamImageStorage.XSLoadIJL(buf, Length, ref Info);
                }
                catch (Exception e)
                {
                    // The library is missing or failed: the next loader is tried.
                    goto LoadXS;
                }
                // Marshal.PtrToStringAnsi copies the strings into managed memory, so they survive
                // the XSFreeLoadIJL call that releases Info.
                LoadAttrib.Attributes = Marshal.PtrToStringAnsi(Info.Attributes);
                LoadAttrib.ImageFormat = Marshal.PtrToStringAnsi(Info.Format);
                // The native loaders report neither compression nor quality, so both fields are
                // reset to unknown values.
                LoadAttrib.Compression = EXamImageStorageAttrib.CompressionType.UndefinedCompression; // Unknown
                LoadAttrib.Quality = 0; // Unknown
                // A zero width, height or stride means no pixels came back; tmp then stays null
                // and the XS loader is tried next.
                if (Info.Width != 0 && Info.Height != 0 && Info.Stride != 0)
                {
                    Rectangle rect = new Rectangle(0, 0, Info.Width, Info.Height);
                    IPP.IppiSize size = new IPP.IppiSize(Info.Width, Info.Height);
                    // Only 8-bit indexed and 32-bit color results are converted here; any other
                    // type leaves tmp null, so the XS loader runs as well.
                    switch (Info.Type)
                    {
                        case EXamImageStorage.ImageType.Ind8:
                            // Each source row must hold at least Width bytes; a narrower stride
                            // would make the copy read beyond a row, so the case is skipped and
                            // tmp stays null.
                            if (!RowsFit(Info.Width, Info.Height, Info.Stride, 1))
                                break;
                            tmp = new Bitmap(Info.Width, Info.Height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                            BitmapData BmpData = tmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, tmp.PixelFormat);
                            try
                            {
                                // The copy uses separate source and target strides because the
                                // native buffer and the GDI+ bitmap may pad their rows
                                // differently; an exception is swallowed and leaves the bitmap
                                // with its initial contents.
                                IPP.ippi.ippiCopy_8u_C1R((void*)Info.Data8, Info.Stride, (void*)BmpData.Scan0, BmpData.Stride, size);
                            }
                            catch (Exception e)
                            {
                            }
                            // The unlock sits outside the try, so the bitmap is unlocked even when
                            // the copy throws.
                            tmp.UnlockBits(BmpData);

                            // Set palette
                            if (tmp != null)
                            {
                                // Reads Info.Palette[0] to [Entries.Length - 1], which is 256
                                // entries for an 8-bit GDI+ palette, and uses each value as a full
                                // ARGB color; unlike the XS branch, no alpha is forced.
                                System.Drawing.Imaging.ColorPalette Pal = tmp.Palette;
                                for (int i = 0; i < Pal.Entries.Length; i++)
                                {
                                    Pal.Entries[i] = Color.FromArgb(Info.Palette[i]);
                                }
                                // The Palette getter returns a copy, so the edited entries take
                                // effect only when the palette is assigned back.
                                tmp.Palette = Pal;
                            }
                            break;
                        case EXamImageStorage.ImageType.RGB32:
                            if (!RowsFit(Info.Width, Info.Height, Info.Stride, 4))
                                break;
                            tmp = new Bitmap(Info.Width, Info.Height, PixelFormat.Format32bppArgb);
                            BmpData = tmp.LockBits(rect, ImageLockMode.WriteOnly, tmp.PixelFormat);
                            try
                            {
                                IPP.ippi.ippiCopy_8u_C4R((void*)Info.Data8, Info.Stride, (void*)BmpData.Scan0, BmpData.Stride, size);
                            }
                            catch (Exception e)
                            {
                            }
                            tmp.UnlockBits(BmpData);
                            break;
                    }
                    // The resolution is recorded even when no case produced a bitmap, so it also
                    // applies to a bitmap that a later loader, such as GDI+, produces.
                    DpiX = Info.XResolution;
                    DpiY = Info.YResolution;
                }
                // Releases the native buffers only after their pixels, palette and strings have
                // been copied out.
                EXamImageStorage.XSFreeLoadIJL(ref Info);
            }
        // Reached after the IJL branch, or by goto when the IJL call threw; the XS loader runs
        // only if no bitmap exists yet.
        LoadXS:
            if (tmp == null)
            {
                EXamImageStorage.XSImageInfoUnsafe Info = new EXamImageStorage.XSImageInfoUnsafe();
                try
                {
                    EXamImageStorage.XSLoad(buf, Length, ref Info);
                }
                catch (Exception e)
                {
                    // If the XS call throws, control skips to the GDI+ fallback.
                    goto LoadGdi;
                }
                LoadAttrib.Attributes = Marshal.PtrToStringAnsi(Info.Attributes);
                LoadAttrib.ImageFormat = Marshal.PtrToStringAnsi(Info.Format);
                LoadAttrib.Compression = EXamImageStorageAttrib.CompressionType.UndefinedCompression; // Unknown
                LoadAttrib.Quality = 0; // Unknown
                if (Info.Width != 0 && Info.Height != 0 && Info.Stride != 0)
                {
                    Rectangle rect = new Rectangle(0, 0, Info.Width, Info.Height);
                    IPP.IppiSize size = new IPP.IppiSize(Info.Width, Info.Height);
                    switch (Info.Type)
                    {
                        case EXamImageStorage.ImageType.Ind8:
                            // The XS loader hands indexed pixels over as 16-bit values in Data16,
                            // so each row must hold 2 bytes per pixel; ippiConvert_16u8u narrows
                            // each value to a byte index.
                            if (!RowsFit(Info.Width, Info.Height, Info.Stride, 2))
                                break;
                            tmp = new Bitmap(Info.Width, Info.Height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                            BitmapData BmpData = tmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, tmp.PixelFormat);

                            try
                            {
                                IPP.ippi.ippiConvert_16u8u_C1R((void*)Info.Data16, Info.Stride, (void*)BmpData.Scan0, BmpData.Stride, size);
                            }
                            catch (Exception e)
                            {
                            }
                            tmp.UnlockBits(BmpData);

                            // Set palette
                            if (tmp != null)
                            {
                                System.Drawing.Imaging.ColorPalette Pal = tmp.Palette;
                                // XS palette entries carry no alpha, so 0xff000000 is ORed in to
                                // make them opaque. Only PaletteColors entries are taken: with 16
                                // colors, entries 0 to 15 come from the file and the loop below
                                // sets 16 to 255 to opaque white.
                                int A = unchecked((int)0xff000000); // Make full alpha values
                                int iMax = Math.Min(Pal.Entries.Length, Info.PaletteColors);
                                for (int i = 0; i < iMax; i++)
                                {
                                    Pal.Entries[i] = Color.FromArgb(A | Info.Palette[i]);
                                }
                                // Math.Max covers a negative PaletteColors; in that case the first
                                // loop does nothing and every entry becomes white.
                                for (int i = Math.Max(0, iMax); i < Pal.Entries.Length; i++)
                                {
                                    Pal.Entries[i] = Color.FromArgb(0xff, 0xff, 0xff, 0xff);
                                }
                                tmp.Palette = Pal;
                            }
                            break;
                        case EXamImageStorage.ImageType.Gray16:
                            if (!RowsFit(Info.Width, Info.Height, Info.Stride, 2))
                                break;
                            // A signed 16-bit copy moves the same bits as an unsigned one, so the
                            // gray values arrive unchanged.
                            tmp = new Bitmap(Info.Width, Info.Height, PixelFormat.Format16bppGrayScale);
                            BmpData = tmp.LockBits(rect, ImageLockMode.WriteOnly, tmp.PixelFormat);
                            try
                            {
                                IPP.ippi.ippiCopy_16s_C1R((void*)Info.Data16, Info.Stride, (void*)BmpData.Scan0, BmpData.Stride, size);
                            }
                            catch (Exception e)
                            {
                            }
                            tmp.UnlockBits(BmpData);
                            break;
                        case EXamImageStorage.ImageType.RGB32:
                            // XS delivers color as four 16-bit channels, 8 bytes per pixel.
                            // ippiScale_16u8u maps the full 0 to 65535 range onto 0 to 255. Then
                            // the channel-of-interest Set, started at byte 3 of the first pixel,
                            // writes 255 into every fourth byte, which makes alpha opaque.
                            if (!RowsFit(Info.Width, Info.Height, Info.Stride, 8))
                                break;
                            tmp = new Bitmap(Info.Width, Info.Height, PixelFormat.Format32bppArgb);
                            BmpData = tmp.LockBits(rect, ImageLockMode.WriteOnly, tmp.PixelFormat);
                            try
                            {
                                IPP.ippi.ippiScale_16u8u_C4R((void*)Info.Data16, Info.Stride, (void*)BmpData.Scan0, BmpData.Stride, size, IPP.IppHintAlgorithm.ippAlgHintNone);
                                IPP.ippi.ippiSet_8u_C4CR( (byte)255, (void*)((byte*)(BmpData.Scan0.ToPointer()) + 3), BmpData.Stride, size);
                            }
                            catch (Exception e)
                            {
                            }
                            tmp.UnlockBits(BmpData);
                            break;
                    }
                    DpiX = Info.XResolution;
                    DpiY = Info.YResolution;
                }
                // Native buffers are released whether or not a bitmap was built.
                EXamImageStorage.XSFreeLoad(ref Info);
            }
        // As a last resort, GDI+ decodes from the stream itself after rewinding to position 0. A
        // stream that cannot seek throws in Seek; the catch handles that, tmp stays null and Load
        // returns false.
        LoadGdi:
            bool Ok = false;
            if (tmp == null)
            {
                try
                {
                    inStream.Seek(0, SeekOrigin.Begin);
                    tmp = (Bitmap)Bitmap.FromStream(inStream);
                }
                catch
                {
                    tmp = null;
                }
            }
            if (tmp != null)
            {
                // FromBitmap accepts only 24- or 32-bit RGB, 32-bit ARGB, 16-bit gray and 8-bit
                // indexed bitmaps, so a file GDI+ decodes into another format still makes Load
                // return false.
                Ok = this.FromBitmap(tmp);
                // FromBitmap draws or copies tmp into a bitmap of its own.
                tmp.Dispose();
                // A resolution reported by a native loader overrides the one SetInfo took from the
                // copied bitmap.
                if (DpiX != 0.0)
                {
                    this.Info.XResolution = DpiX;
                }
                if (DpiY != 0.0)
                {
                    this.Info.YResolution = DpiY;
                }
            }
            tmp = null;
            return (Ok);
        }

        /// <summary>
        /// Widening to long keeps Width * BytesPerPixel from overflowing int. Width 600,000,000 at
        /// 4 bytes is 2,400,000,000, which would wrap negative as an int and pass any stride check.
        /// Height is only checked to be positive.
        /// </summary>
        private static bool RowsFit(int Width, int Height, int Stride, int BytesPerPixel)
        {
            return Width > 0 && Height > 0 && (long)Width * BytesPerPixel <= (long)Stride;
        }

        /// <summary>
        /// Reads photo metadata from the stream through PhotoProperties into a DataSet. If
        /// Initialize or Analyze throws, the result is null; if WriteDataSet throws, the DataSet
        /// already created is returned with whatever it holds.
        /// </summary>
        public static DataSet GetAdditionalInfo(Stream stream)
        {
            DataSet ds = null;
            try
            {
                PhotoProperties.PhotoProperties props = new PhotoProperties.PhotoProperties();
                props.Initialize();
                props.Analyze(stream);
                ds = new DataSet();
                props.WriteDataSet(ref ds);
            }
            catch (Exception e)
            {
                ;
            }
            return ds;
        }
        /// <summary>
        /// Save bitmap to a stream
        /// </summary>
        /// <param name="outStream">Stream where to save to</param>
        /// <param name="Param">additional information about the save format</param>
        /// <returns></returns>
        public unsafe bool Save(Stream outStream, EXamImageStorageAttrib Param)
        {
            // With IJL requested, that path runs first; the XS path runs when IJL is off or yields
            // no data. Each path locks the bitmap read-only, points the native info at its pixels
            // and unlocks in a finally block, so a throwing native call does not leave the bitmap
            // locked.
            bool Ok = false;
            if (Param.IJL)
            {
                EXamImageStorage.XSImageInfo IJLInfo = new EXamImageStorage.XSImageInfo();
                int i = 0;
                BitmapData BmpData = this.myImage.LockBits(new Rectangle(0, 0, this.myImage.Width, this.myImage.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, myImage.PixelFormat);
                IJLInfo.Stride = BmpData.Stride;
                IJLInfo.Width = BmpData.Width;
                IJLInfo.Height = BmpData.Height;
                IJLInfo.XResolution = Info.XResolution;
                IJLInfo.YResolution = Info.YResolution;
                IJLInfo.Data8 = (void*)BmpData.Scan0;
                IJLInfo.DataLen = BmpData.Stride * BmpData.Height;
                // Only 8-bit indexed and 32-bit ARGB images get a Type here; for 16-bit gray no
                // case sets it before the IJL call.
                switch (myImage.PixelFormat)
                {
                    case PixelFormat.Format8bppIndexed:
                        System.Drawing.Imaging.ColorPalette Pal = myImage.Palette;
                        // Always 256 slots; i runs to the bitmap palette's length, which for an
                        // 8-bit image fills all of them.
                        IJLInfo.Palette = new int[256];
                        for (; i < Pal.Entries.Length; i++)
                        {
                            IJLInfo.Palette[i] = Pal.Entries[i].ToArgb();
                        }
                        IJLInfo.Type = (int)ImageType.Pal8Bit;
                        break;
                    case PixelFormat.Format32bppArgb:
                        IJLInfo.Type = (int)ImageType.RGB32;
                        break;
                }
                // The compression enum is passed to the native side by its ordinal, so the order
                // of CompressionType matters.
                EXamImageStorage.XSSaveParam SaveParam = new EXamImageStorage.XSSaveParam((int)Param.Compression, Param.Quality);
                IJLInfo.Attributes = Param.Attributes;
                try
                {
                    EXamImageStorage.XSSaveIJL(ref IJLInfo, ref SaveParam);
                }
                finally
                {
                    myImage.UnlockBits(BmpData);
                }
                // After XSSaveIJL, Data8 and DataLen describe the encoded output rather than the
                // input pixels; a positive length with a non-null pointer counts as success.
                if (IJLInfo.DataLen > 0 && IJLInfo.Data8 != null)
                {
                    byte[] buf = new byte[IJLInfo.DataLen];
                    fixed (byte* p = &buf[0])
                    {
                        // The encoded bytes are copied into managed memory before XSFreeSaveIJL
                        // releases the native buffer.
                        CopyMemory((void*)p, IJLInfo.Data8, IJLInfo.DataLen);
                    }
                    // Sizing the stream to Position + DataLen makes it end right after the new
                    // data, which cuts off any longer old content beyond that point.
                    outStream.SetLength(outStream.Position + IJLInfo.DataLen);
                    outStream.Write(buf, 0, IJLInfo.DataLen);
                    Ok = true;
                }
                EXamImageStorage.XSFreeSaveIJL(ref IJLInfo);
            }
            // When IJL was skipped or produced nothing, the XS path starts over with a fresh info.
            if (Ok)
                return (true);
            else
            {
                EXamImageStorage.XSImageInfo Info = new EXamImageStorage.XSImageInfo();
                {
                    int i = 0;
                    {
                        BitmapData BmpData = this.myImage.LockBits(new Rectangle(0, 0, this.myImage.Width, this.myImage.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, myImage.PixelFormat);
                        Info.Stride = BmpData.Stride;
                        Info.Width = BmpData.Width;
                        Info.Height = BmpData.Height;
                        Info.XResolution = this.Info.XResolution;
                        Info.YResolution = this.Info.YResolution;
                        // DataLen starts as the input pixel size, stride times height, and XSSave
                        // replaces it with the encoded length.
                        Info.DataLen = BmpData.Stride * BmpData.Height;
                        {
                            switch (myImage.PixelFormat)
                            {
                                case PixelFormat.Format8bppIndexed:
                                    {
                                        System.Drawing.Imaging.ColorPalette Pal = myImage.Palette;
                                        Info.Palette = new int[256];
                                        for (; i < Pal.Entries.Length; i++)
                                        {
                                            Info.Palette[i] = Pal.Entries[i].ToArgb();
                                        }
                                        Info.Type = (int)ImageType.Pal8Bit;
                                        Info.Data8 = (void*)BmpData.Scan0;
                                        break;
                                    }
                                // 16-bit gray goes to the native side through Data16, while the
                                // other two formats use Data8.
                                case PixelFormat.Format16bppGrayScale:
                                    Info.Type = (int)ImageType.Gray16Bit;
                                    Info.Data16 = (void*)BmpData.Scan0;
                                    break;
                                case PixelFormat.Format32bppArgb:
                                    Info.Type = (int)ImageType.RGB32;
                                    Info.Data8 = (void*)BmpData.Scan0;
                                    break;
                            }
                            {
                                string ImageFormat = Param.ImageFormat;
                                // The attrib constructor defaults to "JPG", so this "JPEG" default
                                // is used only when a caller has cleared the format.
                                if (ImageFormat == null || ImageFormat.Length == 0)
                                {
                                    ImageFormat = "JPEG";
                                }
                                {
                                    EXamImageStorage.XSSaveParam SaveParam = new EXamImageStorage.XSSaveParam((int)Param.Compression, Param.Quality);
                                    Info.Format = ImageFormat;
                                    Info.Attributes = Param.Attributes;
                                    try
                                    {
                                        EXamImageStorage.XSSave(ref Info, ref SaveParam);
                                    }
                                    finally
                                    {
                                        this.myImage.UnlockBits(BmpData);
                                    }
                                    {
                                        // The encoded output is read back through Data8, whichever
                                        // pointer carried the input pixels.
                                        if (Info.DataLen > 0)
                                        {
                                            byte[] buf = new byte[Info.DataLen];
                                            fixed (byte* p = &buf[0])
                                            {
                                                CopyMemory((void*)p, Info.Data8, Info.DataLen);
                                            }
                                            outStream.SetLength(outStream.Position + Info.DataLen);
                                            outStream.Write(buf, 0, Info.DataLen);
                                        }
                                        EXamImageStorage.XSFreeSave(ref Info);
                                        return (true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initialize image from a bitmap object
        /// </summary>
        /// <param name="inImage"></param>
        /// <returns></returns>
        public bool FromBitmap(Bitmap inImage)
        {
            // 24- and 32-bit RGB inputs are redrawn into a new 32-bit ARGB bitmap, which gains an
            // opaque alpha channel. The three formats the class works in are copied byte for byte
            // by Clone. Any other format returns false and leaves the current image as it was.
            if (inImage == null) return (false);
                if ((inImage.PixelFormat == PixelFormat.Format24bppRgb) ||
                    (inImage.PixelFormat == PixelFormat.Format32bppRgb))
                {
                if (this.myImage != null)
                {
                    this.myImage.Dispose();
                }
                this.myImage = new Bitmap(inImage.Width, inImage.Height, PixelFormat.Format32bppArgb);
                Graphics Gra = Graphics.FromImage(this.myImage);
                Gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // Drawing with an explicit width and height keeps the pixel size independent of
                // the source bitmap's DPI.
                Gra.DrawImage(inImage, 0, 0, inImage.Width, inImage.Height);
                Gra.Dispose();
                // SetInfo rebuilds myInfo from the new bitmap and repoints the outputs at this
                // image.
                SetInfo();
                return true;
            }
            else if (inImage.PixelFormat == PixelFormat.Format16bppGrayScale ||
                    inImage.PixelFormat == PixelFormat.Format32bppArgb ||
                    inImage.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                if (this.myImage != null)
                {
                    this.myImage.Dispose();
                }
                this.myImage = Clone(inImage);
                SetInfo();
                return (true);
            }
            else
            { 
                // not recognized pixelformat
                return (false);
            }
        }

        /// <summary>
        /// Creates a clone of the current EXamImage
        /// </summary>
        public virtual EXamImage Clone()
        {
            // Pixels go through FromBitmap, but the static Clone does not carry resolution, so it
            // is copied here explicitly. FromBitmap's SetInfo runs while Res still has its own
            // empty list, so outputs in the shared list keep pointing at this image, not at Res.
            EXamImage Res = new EXamImage();
            Res.FromBitmap(this.myImage);
            Res.Info.XResolution = this.Info.XResolution;
            Res.Info.YResolution = this.Info.YResolution;
            Res.myOutputs = this.myOutputs;
            return (Res);
        }


        /// <summary>
        /// Replaces this image's pixels with a copy of FromImage's, then takes over FromImage's
        /// resolution, which the bitmap copy in FromBitmap does not carry.
        /// </summary>
        public bool Copy(EXamImage FromImage)
        {
            if(FromImage == null || FromImage.myImage == null)
                return(false);
            FromBitmap(FromImage.myImage);
            foreach (EXamImageOut Out in this.myOutputs)
            {
                Out.Image = this;
            }
            this.Info.XResolution = FromImage.Info.XResolution;
            this.Info.YResolution = FromImage.Info.YResolution;
            return(true);
        }
        /// <summary>
        /// Image information
        /// </summary>
        public EXamImageInfo Info
        {
            // Returns the live object, so changes such as a new resolution persist until the next
            // SetInfo replaces it.
            get
            {
                return (this.myInfo);
            }
        }
        /// <summary>
        /// Returns the wrapped bitmap itself; GetBitmap gives an independent copy.
        /// </summary>
        internal Bitmap Bitmap
        {
            get
            {
                return (this.myImage);
            }
        }
        #region operations
        /// <summary>
        /// Set new bitmap color palette
        /// </summary>
        /// <param name="Colors">New color palette to set</param>
        public bool SetColorTable(ColorPalette Colors)
        {
            // Only 32-bit ARGB is refused; for 8-bit and 16-bit images the palette goes to each
            // output's ImageInt, to the bitmap and into Info.Colors, and PaletteModified is set on
            // each output.
            if (this.myImage.PixelFormat == PixelFormat.Format32bppArgb) return (false);

            foreach (EXamImageOut Out in this.myOutputs)
            {
                Out.ImageInt.Palette = Colors;
                Out.PaletteModified = true;
            }
            myImage.Palette = Colors;
            ColorPalette ImPal = this.Info.Colors;
            // Copies entries up to the shorter palette; a 16-entry table overwrites entries 0 to
            // 15 and leaves the rest as they were.
            for (int i = 0; i < Colors.Entries.Length && i < ImPal.Entries.Length; i++)
            {
                ImPal.Entries[i] = Colors.Entries[i];
            }
            return (true);
        }

        /// <summary>
        /// Initiate image processing
        /// </summary>
        /// <param name="Lock">Indicates whether to only read, only write or both read and write</param>
        /// <returns></returns>
        public EXamImageData LockBits(LockMode Lock)
        {
            // Locks the whole image.
            return (LockBits(Lock, new Rectangle(0, 0, this.myImage.Width, this.myImage.Height)));
        }

        /// <summary>
        /// Initiate image processing
        /// </summary>
        /// <param name="Lock">Indicates whether to only read, only write or both read and write</param>
        /// <param name="Rect">Area to process</param>
        /// <returns></returns>
        public EXamImageData LockBits(LockMode Lock, Rectangle Rect)
        {
            ImageLockMode Mode;
            switch (Lock)
            {
                case LockMode.Read:
                default:
                    Mode = ImageLockMode.ReadOnly;
                    this.myLockWrite = false;
                    break;
                case LockMode.Write:
                    Mode = ImageLockMode.WriteOnly;
                    this.myLockWrite = true;
                    break;
                case LockMode.ReadWrite:
                    Mode = ImageLockMode.ReadWrite;
                    this.myLockWrite = true;
                    break;
            }
            BitmapData TmpBmpData = null;
            // Clamping moves negative X and Y to 0 and caps width and height at the image size,
            // but does not shrink the size by the offset. X=-10, Width=30 becomes X=0, Width=30.
            // On a 100-wide image, X=50, Width=100 keeps Right=150, and the check below throws.
            Rect.X = Math.Max(0, Rect.X);
            Rect.Y = Math.Max(0, Rect.Y);
            Rect.Width = Math.Min(this.Info.Width, Rect.Width);
            Rect.Height = Math.Min(this.Info.Height, Rect.Height);

            // A zero or negative area is not locked; the returned data then has a null BitmapData,
            // which UnlockBits accepts.
            // The whole image is locked and DataPtr points at the rectangle in it, so the rectangle's
            // neighbours are the image's pixels (libgdiplus locks a sub-rectangle as a copy).
            if (Rect.Width > 0 && Rect.Height > 0)
            {
                // As GDI+ does for a rectangle that leaves the bitmap.
                if (Rect.Right > this.myImage.Width || Rect.Bottom > this.myImage.Height)
                    throw new ArgumentException("Rect");
                // GDI+ allows only one lock on a bitmap at a time, so calling LockBits again
                // before UnlockBits fails in this call.
                TmpBmpData = this.myImage.LockBits(new Rectangle(0, 0, this.myImage.Width, this.myImage.Height), Mode, this.myImage.PixelFormat);
            }
            // The data gets the clamped size but the full-image pitch, so each row step still
            // spans a whole bitmap row.
            EXamImageData D = new EXamImageData(Rect.Width, Rect.Height, this.myInfo.BpP, this.myInfo.Pitch, this.myInfo.Components, this.myInfo.Type, this.myInfo.Colors, TmpBmpData, this.myImage);
            // Offset is the byte distance from Scan0 to the rectangle's first pixel: with pitch
            // 400, 1 byte per component and 4 components, X=10 and Y=2 give 2*400 + 10*4 = 840.
            D.Offset = Rect.Y * this.myInfo.Pitch + Rect.X * this.myInfo.BpP * this.myInfo.Components;
            return (D);
        }

        /// <summary>
        /// Unlock an imagedata concluding the processing
        /// </summary>
        /// <param name="ImageData"></param>
        public void UnlockBits(ref EXamImageData ImageData)
        {
            // The bitmap is unlocked only if a lock was taken, which an empty rectangle skips. The
            // data is then disposed and the caller's reference is set to null through ref. Outputs
            // are flagged if the last LockBits asked for writing, even when ImageData was null.
            if (ImageData != null && ImageData.BitmapData != null) 
            {
                 this.myImage.UnlockBits(ImageData.BitmapData);
            }
            if(ImageData != null) 
            {
                ImageData.Dispose();
                ImageData = null;
            }
            // got a locked bitmap set outputs modified if locked for Writing
            if (this.myLockWrite)
            {
                SetPixelsModified();
            }
        }
        #endregion
        
        /// <summary>
        /// Sets PixelsModified on every registered output; the Count check only skips an empty
        /// loop.
        /// </summary>
        internal void SetPixelsModified()
        {
            if (this.myOutputs.Count > 0)
            {
                foreach (EXamImageOut Out in this.myOutputs)
                {
                    Out.PixelsModified = true;
                }
            }
        }
        /// <summary>
        /// Recalculate all outputs that needs recalculating and repaint all outputs
        /// </summary>
        public void DoRepaint()
        {
            foreach (EXamImageOut Out in this.myOutputs)
            {
                Out.DoRepaint();
            }
        }
        /// <summary>
        /// Get graphics object for graphics operations on the image.
        /// </summary>
        /// <returns></returns>
        public Graphics GetGraphics()
        {
            // Returns null instead of throwing when GDI+ refuses a Graphics, which it does for
            // indexed formats such as 8-bit. The caller owns and disposes the result, and drawing
            // through it does not flag the outputs.
            try
            {
                return (Graphics.FromImage(this.myImage));
            }
            catch
            {
                return (null);
            }
        }
        /// <summary>
        /// Sets a gray scale pallette if Format8BppPallette
        /// </summary>
        public void SetPalGray()
        {
            // Has no effect unless the image is 8-bit indexed.
            SetPalGray(this.myImage);
        }
        /// <summary>
        /// Shared 256-entry gray table, built once on first use; entry i is opaque (i, i, i).
        /// </summary>
        private static Color[] myPalGray;
        /// <summary>
        /// Sets a grey scale palette in input bitmap if Format8BppPallette
        /// </summary>
        /// <param name="Img"></param>
        public static void SetPalGray(Bitmap Img)
        {
            if (Img == null || Img.PixelFormat != PixelFormat.Format8bppIndexed)
                return;
            if (myPalGray == null)
            {
                myPalGray = new Color[256];
                for (int i = 0; i < myPalGray.Length; i++)
                {
                    myPalGray[i] = Color.FromArgb(255, i, i, i);
                }
            }
            ColorPalette Pal = Img.Palette;
            int L = Pal.Entries.Length;
            // L comes from the bitmap's own palette, 256 for 8-bit, which matches the table size.
            for (int i = 0; i < L; i++)
            {
                Pal.Entries[i] = myPalGray[i];
            }
            Img.Palette = Pal;
        }
        /// <summary>
        /// Clones the current bitmap
        /// </summary>
        /// <returns></returns>
        public Bitmap GetBitmap()
        {
            if (this.myImage == null || this.myImage.Width <= 0 || this.myImage.Height <= 0)
                return (null);
            return (Clone(this.myImage));
        }
        /// <summary>
        /// Downsampling utility function
        /// </summary>
        /// <param name="Img1"></param>
        /// <param name="Img2"></param>
        internal static unsafe void DoDownSample(Bitmap Img1, Bitmap Img2)
        {
            // Reduces a 16-bit single-channel image (Img1) to 8 bits in Img2 with Floyd-Steinberg
            // dithering, no added noise and 256 levels. The size comes from Img1 alone, so Img2
            // must be at least as large.
            BitmapData BmpData1 = Img1.LockBits(new Rectangle(0, 0, Img1.Width, Img1.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, Img1.PixelFormat);
            BitmapData BmpData2 = Img2.LockBits(new Rectangle(0, 0, Img2.Width, Img2.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, Img2.PixelFormat);
            unsafe
            {
                ushort* Data1 = (ushort*)BmpData1.Scan0.ToPointer();
                byte* Data2 = (byte*)BmpData2.Scan0.ToPointer();
                IPP.IppiSize size = new IPP.IppiSize(BmpData1.Width, BmpData1.Height);
                try
                {
                    IPP.ippi.ippiReduceBits_16u8u_C1R(Data1, BmpData1.Stride, Data2, BmpData2.Stride, size, 0, IPP.IppiDitherType.ippDitherFS, 256);
                }
                catch (NullReferenceException e)
                {
                    Console.WriteLine(e);
                }

            }
            Img1.UnlockBits(BmpData1);
            Img2.UnlockBits(BmpData2);

        }

        /// <summary>
        /// Rebuilds myInfo from the bitmap's lock data. BpP is bytes per component and Components
        /// is per pixel: 8-bit is 1x1, 16-bit gray 2x1 and ARGB 1x4. Any other format leaves the
        /// previous myInfo in place.
        /// </summary>
        private void SetInfo()
        {
            BitmapData BmpData = this.myImage.LockBits(new Rectangle(0, 0, this.myImage.Width, this.myImage.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, this.myImage.PixelFormat);
            switch (this.myImage.PixelFormat)
            {
                case PixelFormat.Format8bppIndexed:
                    this.myInfo = new EXamImageInfo(BmpData.Width, BmpData.Height, 1, BmpData.Stride, 1, ImageType.Pal8Bit, this.myImage.Palette);
                    break;
                case PixelFormat.Format16bppGrayScale:
                    // 16-bit gray has no palette, and ColorPalette has no public constructor, so a
                    // throwaway 10x10 8-bit bitmap supplies a palette object filled with the gray
                    // ramp for Info.Colors.
                    Bitmap Img1 = new Bitmap(10, 10, PixelFormat.Format8bppIndexed);
                    SetPalGray(Img1);
                    ColorPalette Pal = Img1.Palette;
                    Img1.Dispose();
                    this.myInfo = new EXamImageInfo(BmpData.Width, BmpData.Height, 2, BmpData.Stride, 1, ImageType.Gray16Bit, Pal);
                    break;
                case PixelFormat.Format32bppArgb:
                    this.myInfo = new EXamImageInfo(BmpData.Width, BmpData.Height, 1, BmpData.Stride, 4, ImageType.RGB32, null);
                    break;
            }
            this.myImage.UnlockBits(BmpData);
            // After a bitmap swap, every output is pointed at this image again.
            foreach (EXamImageOut Out in this.myOutputs)
            {
                Out.Image = this;
            }
            // libgdiplus gives a new bitmap 0 dpi, where GDI+ gives it the screen's 96.
            if (this.myImage.HorizontalResolution == 0 || this.myImage.VerticalResolution == 0)
                this.myImage.SetResolution(96, 96);
            // The resolution is stored truncated to a whole number, so 72.5 dpi becomes 72.
            this.myInfo.XResolution = (int)this.myImage.HorizontalResolution;
            this.myInfo.YResolution = (int)this.myImage.VerticalResolution;
            // Runs after myInfo is replaced, because it reads Info.Type and Info.Colors.
            this.CheckSetPal8NotGray();
        }

        /// <summary>
        /// Copies stride times height bytes in one block, which works because the new bitmap has
        /// the same width and format, and so the same stride, as the source. Resolution is not
        /// copied; Clone() and Copy set it themselves.
        /// </summary>
        internal static unsafe Bitmap Clone(Bitmap Img)
        {
            Bitmap Out = new Bitmap(Img.Width, Img.Height, Img.PixelFormat);
            Rectangle Rect = new Rectangle(0, 0, Img.Width, Img.Height);
            BitmapData BmpData = Img.LockBits(Rect, ImageLockMode.ReadOnly, Img.PixelFormat);
            BitmapData BmpData2 = Out.LockBits(Rect, ImageLockMode.WriteOnly, Out.PixelFormat);
            CopyMemory(BmpData2.Scan0.ToPointer(), BmpData.Scan0.ToPointer(), BmpData.Stride * BmpData.Height);
            Out.UnlockBits(BmpData2);
            Img.UnlockBits(BmpData);
            // A new indexed bitmap comes with its own default palette, so the source palette is
            // assigned after the pixel copy.
            if (Img.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                Out.Palette = Img.Palette;
            }
            return (Out);
        }

        /// <summary>
        /// An output already in the list (by Equals) is ignored, so adding it twice registers it
        /// once. A new output's ImageInt gets the current palette when both exist.
        /// </summary>
        internal void AddOutput(EXamImageOut Out)
        {
            lock (myOutputs)
            {
                foreach (EXamImageOut tmpOut in myOutputs)
                {
                    if (tmpOut.Equals(Out)) return;
                }
                myOutputs.Add(Out);
                if (Out.ImageInt != null && this.Info.Colors != null)
                {
                    Out.ImageInt.Palette = this.Info.Colors;
                }
            }
        }

        /// <summary>
        /// Removes every entry equal to Out. The i-- after RemoveAt re-examines the slot the next
        /// entry moved into, so adjacent duplicates are both removed. Entries that are not
        /// EXamImageOut are skipped.
        /// </summary>
        internal void RemoveOutput(EXamImageOut Out)
        {
            lock (myOutputs)
            {
                for (int i = 0; i < myOutputs.Count; i++)
                {
                    EXamImageOut Cur = myOutputs[i] as EXamImageOut;
                    if (Cur != null)
                    {
                        if (Cur.Equals(Out))
                        {
                            myOutputs.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the flag when any palette entry has unequal R, G and B: (10,10,10) counts as gray,
        /// while (10,10,11) sets the flag. Alpha is ignored, and every non-8-bit image gets false.
        /// </summary>
        internal void CheckSetPal8NotGray()
        {
            Pal8NotGray = false;
            if (this.Info.Type != ImageType.Pal8Bit) return;
            for (int i = 0; i < this.Info.Colors.Entries.Length; i++)
            {
                if (this.Info.Colors.Entries[i].R != this.Info.Colors.Entries[i].G ||
                    this.Info.Colors.Entries[i].R != this.Info.Colors.Entries[i].B ||
                    this.Info.Colors.Entries[i].G != this.Info.Colors.Entries[i].B)
                {
                    Pal8NotGray = true;
                    return;
                }
            }

        }

        #region IDisposable Members

        /// <summary>
        /// Calls dispose
        /// </summary>
        public void Dispose()
        {
            // Dispose of the resources and Suppress finalize.
            this.Dispose(true);
            // Finalization is suppressed because the bitmap has already been released by
            // Dispose(true).
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// On the finalizer path, where disposing is false, no other object is touched, since the
        /// Bitmap may already have been finalized; only the flag is set.
        /// </summary>
        private void Dispose(bool disposing)
        {

            // Check to see if Dispose has already been called.
            if (!this.myDisposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (this.myImage != null)
                        this.myImage.Dispose();
                    // After disposal myImage and myInfo are null, so members that use them throw
                    // if called.
                    this.myImage = null;
                    this.myInfo = null;
                    // A clone shares the list with its original, so the list is dropped, not emptied.
                    this.myOutputs = new ArrayList();
                    
                }

            }
            this.myDisposed = true;  
    
            
        }

        private bool myDisposed = false;
        #endregion
        #region Finalize
        /// <summary>
        /// Releases resources
        /// </summary>
        ~EXamImage()
        {
            this.Dispose(false);
        }
        #endregion
        
        /// <summary>
        /// Loading/saving options record
        /// </summary>
        public class EXamImageStorageAttrib
        {
            /// <summary>
            /// Defaults are JPG, JPEG compression, quality 85 and IJL off; Attributes stays null.
            /// Load overwrites Compression and Quality with unknown values.
            /// </summary>
            public EXamImageStorageAttrib()
            {
                this.ImageFormat = "JPG";
                this.Compression = CompressionType.JPEGCompression;
                this.Quality = 85;
                this.IJL = false;
            }
            /// <summary>
            /// Type of compression supported by image format
            /// </summary>
            public enum CompressionType
            {
                /// <summary>
                /// Save passes this enum to the native side by ordinal, so the order of the members
                /// matters.
                /// </summary>
                UndefinedCompression,
                NoCompression,
                BZipCompression,
                FaxCompression,
                Group4Compression,
                JPEGCompression,
                LosslessJPEGCompression,
                LZWCompression,
                RLECompression,
                ZipCompression
            }
            /// <summary>
            /// Load sets this to the format name the native loader reports; Save passes it to the
            /// XS path, where an empty value means JPEG.
            /// </summary>
            public string ImageFormat;
            public CompressionType Compression;
            public int Quality;
            public string Attributes;
            /// <summary>
            /// Selects the IJL native path for both Load and Save; when that path yields nothing,
            /// the XS path runs.
            /// </summary>
            public bool IJL;
        }
    }
}
