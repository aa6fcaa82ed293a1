using System;

namespace DraleNor
{
    /// <summary>
    /// Carries the image of an ImageLoaded, PatientLoaded or TypeLoaded event.
    /// </summary>
    public class VxEventArgs : EventArgs
    {
        private VxImage m_image;

        public VxEventArgs(VxImage image)
        {
            m_image = image;
        }

        public VxImage Image
        {
            get
            {
                return m_image;
            }
        }
    }

    /// <summary>
    /// Carries the text shown to the user for an Error event.
    /// </summary>
    public class VxErrorEventArgs : EventArgs
    {
        private string m_message;

        public VxErrorEventArgs(string message)
        {
            m_message = message;
        }

        public string Message
        {
            get
            {
                return m_message;
            }
        }
    }

    /// <summary>
    /// Thrown by VxImage for a file without a readable VixWin header, and by its setters for
    /// over-long values.
    /// </summary>
    public class InvalidImageException : Exception
    {
        public InvalidImageException()
        {
        }

        public InvalidImageException(string message) : base(message)
        {
        }
    }
}
