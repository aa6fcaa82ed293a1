using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
    /// <summary>
    /// EXam Image handling
    /// </summary>
    public class EXamImageInfo
    {
        #region private Members
        private int myWidth;
        private int myHeight;
        private int myBpP;
        private int myPitch;
        private int myComponents;
        private EXamImage.ImageType myType;
        private ColorPalette myColors;
        private double myXResolution = 0;
        private double myYResolution = 0;

        #endregion private members

        /// <summary>
        /// Leaves every field at its default: zero sizes, the default image type, a null palette
        /// and zero resolution.
        /// </summary>
        internal EXamImageInfo()
        {
            // empty
        }
        /// <summary>
        /// Resolution is not part of this constructor, so it stays 0 until XResolution and
        /// YResolution are set.
        /// </summary>
        internal EXamImageInfo(int Width, int Height, int BpP, int Pitch, int Components, EXamImage.ImageType Type, ColorPalette Colors)
        {
            myWidth = Width;
            myHeight = Height;
            myBpP = BpP;
            myPitch = Pitch;
            myComponents = Components;
            myType = Type;
            myColors = Colors;
        }

        /// <summary>
        /// Width of the image in pixels
        /// </summary>
        public int Width
        {
            get { return myWidth; }
        }
        /// <summary>
        /// Height of the image in pixels
        /// </summary>
        public int Height
        {
            get { return myHeight; }
        }
        /// <summary>
        /// The bits per pixel of the image
        /// </summary>
        public int BpP
        {
            get { return myBpP; }
        }
        /// <summary>
        /// The pitch of the image, meaning the length of a raster line in bytes.
        /// </summary>
        public int Pitch
        {
            // May exceed Width * BpP / 8, because a raster line can carry padding.
            get { return myPitch; }
        }
        /// <summary>
        /// The number of components in a pixel.  If = 1 the image is greyscale. if 3 or 4, then the 
        /// image has color in it.
        /// </summary>
        public int Components
        {
            get { return myComponents; }
        }
        /// <summary>
        /// One of ImageType may be a bitmap or a Jpeg.
        /// </summary>
        public EXamImage.ImageType Type
        {
            get { return myType; }
        }
        /// <summary>
        /// A System.Drawing.Imaging.ColorPallette.
        /// </summary>
        public ColorPalette Colors
        {
            // May be null when the object was built with the empty constructor.
            get { return myColors; }
        }

        /// <summary>
        /// Zero means no resolution has been set on this object.
        /// </summary>
        public double XResolution
        {
            get { return this.myXResolution; }
            set { this.myXResolution = value; }
        }

        public double YResolution
        {
            get { return this.myYResolution; }
            set { this.myYResolution = value; }
        }

    }


    /// <summary>
    /// An EventArgs derived EventArgs interface specially designed for
    /// EXamImage's OnPropertyChanged Event.
    /// </summary>
    public class EXamImageOutEventArgs : EventArgs
    {
        private EXamImageOut myImageOut;
        /// <summary>
        /// An EXamImageOut object containing information regarding the property being changed.
        /// </summary>
        public EXamImageOut ImageOut
        {
            get { return myImageOut; }
        }
        internal EXamImageOutEventArgs(EXamImageOut imgO)
        {
            myImageOut = imgO;
        }

    }

    internal class EXamImageStorage
    {


        internal const string LibI = "EXamImageStorage.dll";

        /// <summary>
        /// The codes of XSImageInfo.Type, the same as those of EXamImage.ImageType.
        /// </summary>
        internal static class ImageType
        {
            internal const int Ind8 = (int)EXamImage.ImageType.Pal8Bit;
            internal const int Gray16 = (int)EXamImage.ImageType.Gray16Bit;
            internal const int RGB32 = (int)EXamImage.ImageType.RGB32;
        }

        [DllImport("EXamImageStorage.dll")]
        internal static extern int XSLoad(
            byte[] inStream,
            int StreamLen,
            ref XSImageInfoUnsafe Info);

        /// <summary>
        /// Must be called once for every Info that XSLoad filled, and only after the data it points
        /// to has been copied out.
        /// </summary>
        [DllImport("EXamImageStorage.dll")]
        internal static extern void XSFreeLoad(ref XSImageInfoUnsafe Info);

        [DllImport("EXamImageStorage.dll")]
        internal static extern int XSSave(ref XSImageInfo Info, ref XSSaveParam Param);

        [DllImport("EXamImageStorage.dll")]
        internal static extern void XSFreeSave(ref XSImageInfo Info);
        /// <summary>
        /// Fills Out with an indexed image of at most Colors palette entries. A non-zero fDither
        /// turns dithering on, since the flag is an int rather than a bool.
        /// </summary>
        [DllImport("EXamImageStorage.dll")]
        internal static extern void ConvertToIndexed(ref XSImageInfo In,
            ref XSImageInfo Out,
            int Colors,
            int fDither);

        /// <summary>
        /// The IJL variants take and return the same structures as the plain calls. Memory from
        /// each variant is released only by its own free call.
        /// </summary>
        [DllImport("EXamImageStorage.dll")]
        internal static extern int XSLoadIJL(
          byte[] inStream,
          int StreamLen,
          ref XSImageInfoUnsafe Info);

        [DllImport("EXamImageStorage.dll")]
        internal static extern void XSFreeLoadIJL(ref XSImageInfoUnsafe Info);

        [DllImport("EXamImageStorage.dll")]
        internal static extern int XSSaveIJL(ref XSImageInfo Info, ref XSSaveParam Param);

        [DllImport("EXamImageStorage.dll")]
        internal static extern void XSFreeSaveIJL(ref XSImageInfo Info);

        internal struct XSSaveParam
        {
            internal int Compression;
            internal int Quality;

            internal XSSaveParam(
             int Compression,
             int Quality)
            {
                this.Compression = Compression;
                this.Quality = Quality;

            }
        };
        /// <summary>
        /// Field order and types must match the native structure exactly, because it is passed by
        /// ref. Reordering, adding or resizing a field shifts every later offset the library reads
        /// or writes.
        /// </summary>
        internal struct XSImageInfo
        {

            internal int Width;
            internal int Height;
            internal int Stride;
            internal int Type;
            internal int DataLen;
            internal double XResolution;        /* dots-per-inch, usually DOTS_PER_INCH, may be set thanks to placeholder info */
            internal double YResolution;        /* dots-per-inch, usually DOTS_PER_INCH, may be set thanks to placeholder info */
            [MarshalAs(UnmanagedType.LPStr)]
            internal string Format;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string Attributes;
            internal int ExceptionCode;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string ExceptionReason;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string ExceptionDescription;
            /// <summary>
            /// Always marshalled as 256 ints inline, so the array must hold exactly 256 entries
            /// when passed in. PaletteColors gives how many of them are in use.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal int[] Palette;
            internal int PaletteColors;
            /// <summary>
            /// Raw pointers make this struct usable only from unsafe code. After XSSave or
            /// XSSaveIJL the buffers belong to the library until XSFreeSave or XSFreeSaveIJL.
            /// </summary>
            unsafe internal void* Data16;
            unsafe internal void* Data8;
            /// <summary>
            /// Never read. It only pads the end of the native layout, so it must stay in place.
            /// </summary>
            unsafe void* p;    // Just to align it

        }
        /// <summary>
        /// Same layout as XSImageInfo, but the native strings and buffers arrive as raw IntPtr
        /// rather than marshalled strings. They are still owned by the library after XSLoad or
        /// XSLoadIJL and must be read before the matching XSFreeLoad or XSFreeLoadIJL call.
        /// </summary>
        internal struct XSImageInfoUnsafe
        {

            internal int Width;
            internal int Height;
            internal int Stride;
            internal int Type;
            internal int DataLen;
            internal double XResolution;        /* dots-per-inch, usually DOTS_PER_INCH, may be set thanks to placeholder info */
            internal double YResolution;        /* dots-per-inch, usually DOTS_PER_INCH, may be set thanks to placeholder info */
            internal IntPtr Format;
            internal IntPtr Attributes;
            internal int ExceptionCode;
            internal IntPtr ExceptionReason;
            internal IntPtr ExceptionDescription;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal int[] Palette;
            internal int PaletteColors;
            internal IntPtr Data16;
            internal IntPtr Data8;
            IntPtr p;    // Just to align it

        }
    }



}
