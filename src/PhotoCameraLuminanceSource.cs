/*
 * Wraps a width-by-height byte array, one luminance value per pixel, as a ZXing luminance source
 * so a decoder can read brightness from it.
 */
namespace Search_service
{
    using ZXing;

    public class PhotoCameraLuminanceSource : BaseLuminanceSource
    {
        /// <summary>
        /// Returns the live array rather than a copy, so filling it in place changes what the next
        /// decode reads.
        /// </summary>
        public byte[] PreviewBufferY
        {
            get
            {
                return this.luminances;
            }
        }

        public PhotoCameraLuminanceSource(int width, int height) : base(width, height)
        {
            this.luminances = new byte[width * height];
        }

        internal PhotoCameraLuminanceSource(int width, int height, byte[] newLuminances)
            : base(width, height)
        {
            this.luminances = newLuminances;
        }

        /// <summary>
        /// Builds a new instance of this type around the given buffer without copying it.
        /// </summary>
        protected override LuminanceSource CreateLuminanceSource(byte[] newLuminances, int width, int height)
        {
            return new PhotoCameraLuminanceSource(width, height, newLuminances);
        }
    }
}
