/*
 * Renders text as a QR code with ZXing and returns its raw pixels in one of three layouts.
 * GetQrCodeRawPixels first writes RGBA data with no margin around the code. It then returns that
 * data as is, keeps one byte per pixel, or packs the pixels into rows of bits. PosQrPixelImage
 * records both the pixel dimensions and the byte dimensions. getErrorLevel maps each PosQrEc value
 * to a ZXing error correction level.
 */
using System;
using ZXing;
using ZXing.Rendering;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using ZXing.Common;

namespace Veltator.Prisanix.ClientV2.Common.InvoiceBuilders.Shared
{
	public sealed class PosQrPixelImage
	{
		public byte[] Pixels { get; private set; }
		public PosQrPixelFormat Format { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		/// <summary>
		/// Bytes per row: width × 4 for Rgba, the width for Mono8bpp, and the width rounded up to
		/// whole bytes for Mono1bpp.
		/// </summary>
		public int BytesWidth { get; private set; }
		public int BytesHeight { get; private set; }

		public PosQrPixelImage(byte[] pixels, PosQrPixelFormat format, int width, int height, int bytesWidth, int bytesHeight)
		{
			Pixels = pixels;
			Format = format;
			Width = width;
			Height = height;
			BytesWidth = bytesWidth;
			BytesHeight = bytesHeight;
		}
	}

	public enum PosQrSize : byte
	{
		Size4 = 4,
		Size5 = 5,
		Size6 = 6,
		Size7 = 7,
		Size8 = 8
	}

	public enum PosQrEc : byte
	{
		L7 = 48,
		M15 = 49,
		Q25 = 50,
		H30 = 51
	}

	public enum PosQrModel : byte
	{
		Model1 = 45,
		Model2 = 50,
		MicroQr = 51
	}

	public enum PosQrPixelFormat
	{
		Rgba = 32,
		Mono8bpp = 8,
		Mono1bpp = 1
	}

	public static class QrCodeGenerator
	{
		public static PosQrPixelImage GetQrCodeRawPixels(string content, int imageSize, PosQrEc ec = PosQrEc.M15, PosQrPixelFormat format = PosQrPixelFormat.Rgba)
		{
			var errorCorrectionLevel = getErrorLevel(ec);
			var barcodeWriter = new BarcodeWriter<PixelData>
			{
				Format = BarcodeFormat.QR_CODE,
				Options = new QrCodeEncodingOptions
				{
					ErrorCorrection = errorCorrectionLevel,
					Width = imageSize,
					Height = imageSize,
					Margin = 0,
				},
				Renderer = new PixelDataRenderer()
			};
			var pixelData = barcodeWriter.Write(content);
			if (format == PosQrPixelFormat.Rgba)
			{
				return new PosQrPixelImage(pixelData.Pixels, format, pixelData.Width, pixelData.Height, pixelData.Width * 4, pixelData.Height);
			}
			
			// Keeps the first byte of each four-byte pixel, so 400 RGBA bytes become 100.
			var pixels1bpp = new byte[pixelData.Pixels.Length / 4];
			for (int i = 0; i < pixelData.Pixels.Length; i += 4)
				pixels1bpp[i / 4] = pixelData.Pixels[i];
			if (format == PosQrPixelFormat.Mono8bpp)
				return new PosQrPixelImage(pixels1bpp, format, pixelData.Width, pixelData.Height, pixelData.Width, pixelData.Height);
			var width = pixelData.Width;
			var height = pixelData.Height;
			// Rounds the width up to a multiple of 8 before dividing. For a width of 21, (21 + 7)
			// & -8 gives 24, which is 3 bytes.
			var bytesWidth = (width + 7 & -8) / 8;
			var monoPixels = new byte[bytesWidth * height];
			for (int row = 0; row < height; row++)
			{
				var rowArr = new byte[(width + 7) / 8];
				for (int col = 0; col < width; col++)
				{
					var p = pixels1bpp[col + row * height];
					// A zero byte sets the pixel's bit, with the most significant bit first.
					// Column 9 lands in byte 1 under the mask 0x80 >> 1, which is 0x40.
					if (p == 0x00)
						rowArr[col / 8] |= (byte)(0x80 >> col % 8);
				}
				Array.Copy(rowArr, 0, monoPixels, bytesWidth * row, rowArr.Length);
			}

			return new PosQrPixelImage(monoPixels, format, pixelData.Width, pixelData.Height, bytesWidth, pixelData.Height);
		}

		private static ErrorCorrectionLevel getErrorLevel(PosQrEc ec)
		{
			// A value outside the four members leaves the level null, and that null is what goes
			// into the encoding options.
			ErrorCorrectionLevel level = null;
			switch (ec)
			{
				case PosQrEc.L7:
					level = ErrorCorrectionLevel.L;
					break;
				case PosQrEc.M15:
					level = ErrorCorrectionLevel.M;
					break;
				case PosQrEc.Q25:
					level = ErrorCorrectionLevel.Q;
					break;
				case PosQrEc.H30:
					level = ErrorCorrectionLevel.H;
					break;
			}

			return level;
		}
	}
}
