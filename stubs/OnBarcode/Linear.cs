// Replacement of the OnBarcode library, written for this project: handing on to ZXing.Net, which
// encodes the symbol; the modules, quiet zone, margins and human-readable text are drawn here with
// System.Drawing and returned as PNG bytes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ZXing;
using ZXing.OneD;

namespace OnBarcode.Barcode
{
	public enum BarcodeType { CODE128 }
	public enum UnitOfMeasure { PIXEL }
	public enum Rotate { Rotate0 }

	public class Linear
	{
		const int QuietModules = 10;   // Code 128 quiet zone on each side, in modules

		public BarcodeType Type { get; set; }
		public string Data { get; set; }
		public UnitOfMeasure UOM { get; set; }
		public float X { get; set; } = 1f;          // module (narrowest bar) width
		public float Y { get; set; } = 60f;         // bar height
		public float N { get; set; } = 2f;          // wide/narrow ratio: no meaning for CODE128
		public float LeftMargin { get; set; }
		public float RightMargin { get; set; }
		public float TopMargin { get; set; }
		public float BottomMargin { get; set; }
		public int Resolution { get; set; } = 96;   // dpi stored in the PNG
		public Rotate Rotate { get; set; }
		public bool ShowText { get; set; } = true;

		static int Px(float v) { return (int)Math.Round(v, MidpointRounding.AwayFromZero); }

		public byte[] drawBarcodeAsBytes()
		{
			var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 0 } };
			var row = new Code128Writer().encode(Data, BarcodeFormat.CODE_128, 0, 1, hints);
			// Whole-pixel modules: fractional ones (X = 1.5 at 96 dpi) come out as uneven 1/2 px bars that
			// a scanner cannot read, so X is rounded (1.5 -> 2).
			int m = Math.Max(1, (int)Math.Round(X, MidpointRounding.AwayFromZero));
			int left = Px(LeftMargin) + QuietModules * m, top = Px(TopMargin), barsWidth = row.Width * m;
			using (var font = new Font(FontFamily.GenericSansSerif, 11f, GraphicsUnit.Pixel))
			{
				int textHeight = ShowText ? font.Height + 2 : 0;
				int width = left + barsWidth + QuietModules * m + Px(RightMargin);
				int height = top + Px(Y) + textHeight + Px(BottomMargin);
				using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
				{
					bmp.SetResolution(Resolution, Resolution);
					using (var g = Graphics.FromImage(bmp))
					{
						g.Clear(Color.White);
						for (int i = 0; i < row.Width; i++)
							if (row[i, 0]) g.FillRectangle(Brushes.Black, left + i * m, top, m, Px(Y));
						if (ShowText)
						{
							var center = new StringFormat { Alignment = StringAlignment.Center };
							g.DrawString(Data, font, Brushes.Black, new RectangleF(left, top + Px(Y) + 1, barsWidth, textHeight), center);
						}
					}
					using (var ms = new MemoryStream())
					{
						bmp.Save(ms, ImageFormat.Png);
						return ms.ToArray();
					}
				}
			}
		}
	}
}

namespace OnBarcode.Barcode.WinForms
{
	// The project imports this namespace but uses nothing from it; this type only makes it exist.
	internal static class NamespaceMarker { }
}
