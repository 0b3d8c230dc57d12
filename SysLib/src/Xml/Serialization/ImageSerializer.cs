using System;
using System.Drawing;// for Image serialize
using System.Drawing.Imaging;// for Image serialize
using System.IO;// for Image serialize

namespace SysLib.Xml.Serialization
{
    /// <summary>
    /// Summary description for ImageSerialzer.
    /// </summary>
    public class ImageSerializer : Serializer
    {
        /// <summary>
        /// Override Init default value
        /// </summary>
        protected override void InitDefaultValue()
        {
            // The default is an empty byte array, so ConvertTo returns null until an image is set.
            ConvertFrom(null);
        }

        /// <summary>
        /// Convert from value to object
        /// </summary>
        /// <param name="value">Value</param>
        public override void ConvertFrom(object value)
        {
            // Anything that is not an Image, including null, clears the data to an empty array.
            if (value != null && value is Image)
            {
                Image tImg = value as Image;
                MemoryStream ms = new MemoryStream();
                (value as Image).Save(ms, Array.Exists(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == tImg.RawFormat.Guid) ? tImg.RawFormat : ImageFormat.Png);
                _data = ms.ToArray();
                ms.Close();
                ms = null;
            }
            else
                _data = new byte[0];
        }

        /// <summary>
        /// Convert from object to value
        /// </summary>
        public override object ConvertTo()
        {
            if (_data == null || _data.Length <= 0)
                return null;

            Image t; 
            MemoryStream ms;
                
            // get image
            try
            {
                ms = new MemoryStream(_data);
                // The image reads from the stream for its whole life, so the stream stays open.
                t = Image.FromStream(ms);
                ms = null;
            }
            catch
            {
                // Bytes that cannot be decoded as an image give null rather than an exception.
                t = null;
            }

            return t;
        }

        #region Property

        /// <summary>
        /// Get/Set binary data of image
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        [System.ComponentModel.Category("Xml Serialize")]
        [System.ComponentModel.Description("Get/Set binary data of image")]
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }
        private byte[] _data;

        #endregion
    }
}
