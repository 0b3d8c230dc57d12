using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SysLib.Drawing
{
	/// <summary>
	/// An off-screen canvas: create it, draw on Canvas, then take the picture as a PNG stream.
	/// </summary>
	public class ImageGenerator : IDisposable
	{
		private Bitmap _image;
		private Graphics _canvas;

		public ImageGenerator()
		{
		}

		~ImageGenerator()
		{
			Dispose();
		}

		/// <summary>
		/// Replaces any earlier canvas with a new transparent one of the given size.
		/// </summary>
		public void CreateCanvas(int width, int height)
		{
			FreeCanvas();
			_image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			_canvas = Graphics.FromImage(_image);
		}

		public Graphics Canvas
		{
			get { return _canvas; }
		}

		/// <summary>
		/// What has been drawn so far, as a PNG in a new stream positioned at its start; null with
		/// no canvas.
		/// </summary>
		public Stream GetImageStream()
		{
			if (_image == null)
				return null;
			_canvas.Flush();
			MemoryStream stream = new MemoryStream();
			_image.Save(stream, ImageFormat.Png);
			stream.Position = 0;
			return stream;
		}

		public void FreeCanvas()
		{
			if (_canvas != null)
				_canvas.Dispose();
			_canvas = null;
			if (_image != null)
				_image.Dispose();
			_image = null;
		}

		public void Dispose()
		{
			FreeCanvas();
			GC.SuppressFinalize(this);
		}
	}
}
