using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace JalroTra.DS.DigeXam.EXamImageLib
{
    /// <summary>
    /// Wraps a bitmap and its locked BitmapData. Dispose only drops both references and never
    /// unlocks or disposes the bitmap.
    /// </summary>
    public class EXamImageData : EXamImageInfo, IDisposable
    {
        private BitmapData myBitmapData;
        private Bitmap myBitmap;
        /// <summary>
        /// Bytes from the start of the locked bitmap to the locked rectangle.
        /// </summary>
        internal int Offset;

        private bool myDisposed = false;

        #region Constructors
        internal EXamImageData(int Width,int Height,int BpP,int Pitch,int Components,EXamImage.ImageType Type,ColorPalette Colors,BitmapData Data,Bitmap Bit)
            :base(Width,Height,BpP,Pitch,Components,Type,Colors)
        {
            myBitmapData = Data;
            myBitmap = Bit;
        }
        #endregion


        #region Properties
        internal BitmapData BitmapData
        {
            get {return myBitmapData;}
        }

        /// <summary>
        /// Returns null when no locked data is held. Only the top-down layout is returned.
        /// </summary>
        public unsafe void* DataPtr
        {
            get 
            {
                // liefert nur die Top-Down DIB
                if (myBitmapData == null)
                    return null;
                return (byte*)myBitmapData.Scan0.ToPointer() + Offset;
            }
        }
        #endregion

        #region Methods
        public unsafe Color GetColor(int x,int y)
        {
            // GetPixel throws on a locked bitmap, so locked pixels are read from the locked data
            // (the whole image, so x and y are image coordinates as for GetPixel).
            if (myBitmapData == null)
                return myBitmap.GetPixel(x,y);
            byte* p = (byte*)myBitmapData.Scan0.ToPointer() + (long)Pitch * y + x * BpP * Components;
            switch (Type)
            {
                case EXamImage.ImageType.Pal8Bit:
                    return Colors.Entries[*p];
                case EXamImage.ImageType.Gray16Bit:
                    return Colors.Entries[*(ushort*)p >> 8];
                default:
                    return Color.FromArgb(p[3], p[2], p[1], p[0]);
            }
        }

        public unsafe byte* At(int x,int y)
        {
            // POTENTIALLY DANGEROUS...handle with care...
            // returns the address of the byte located at (x,y) coords.
            IntPtr Scan0 = myBitmapData.Scan0;
            int Stride = this.Pitch;
            // x counts bytes, not pixels. For example, with Pitch 1024, (3,2) lies at offset
            // 2*1024+3 = 2051. The long cast keeps Stride*y from overflowing int on large images.
            return (byte*)Scan0.ToPointer() + Offset + (long)Stride * y + x;
        }

        public unsafe void Set(int x, int y, int Offset, byte val)
        {
            // set the byte Offset bytes after (x,y) to val.
            ((byte*)DataPtr)[y * Pitch + x + Offset] = val;
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (!this.myDisposed) 
            {
                if (disposing) // explicit dispose
                {
                    myBitmapData = null;
                    myBitmap = null;
                }
            }
            this.myDisposed = true;
        }
        ~EXamImageData()
        {
            Dispose(false);
        }
        #endregion
    }
}
