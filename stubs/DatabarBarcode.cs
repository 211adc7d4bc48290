//A stand-in for the barcode server control that the page is typed against: that control is not in this
//repository and can't be had. It holds only the members that the page uses. Debian's zint program draws the
//symbol itself; margins, the human readable text, captions, colours and rotation are drawn here with System.Drawing.
//zint 2.11 can force neither a PDF417 compaction mode nor Code 128 set A or C: Code128Set B draws zint's Code 128
//without set C, AutomaticC, A and C draw zint's Code 128, and PDFMode leaves zint its own choice.
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PDF417
{
	public enum ErrorCorrectionLevels { Level_0, Level_1, Level_2, Level_3, Level_4, Level_5, Level_6, Level_7, Level_8 }
}

namespace MicroPDF417
{
	public enum MicroPDF417_CompactionModes { Text, Binary, Numeric }
}

namespace IDAutomation.DatabarServerControl
{
	/// <summary>
	///		Draws a barcode image from the settings that the streaming page gives it.
	/// </summary>
	public class DatabarBarcode : System.Web.UI.WebControls.WebControl
	{
		public enum Symbologies { Code128, Databar, DatabarExpanded, DatabarLimited, DatabarStacked, DatabarOmnidirectional, DatabarTruncated, EAN_8, EAN_13, PDF_MICROPDF417, PDF417, UPC_A, UPC_E }
		public enum RotationAngles { NotRotated, Clockwise90Degrees, Clockwise180Degrees, Clockwise270Degrees }
		public enum Code128CharacterSets { AutomaticC, A, B, C }

		public Symbologies SymbologyID = Symbologies.Code128;
		public string DataToEncode = "123456789012";
		public bool ApplyTilde = false;
		public bool IsComposite = false;
		public string CompositeData = "";
		public int ExpandedStackedSegments = 0;
		public bool DataBarSuggestedHeight = false;
		public PDF417.ErrorCorrectionLevels PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_2;
		public MicroPDF417.MicroPDF417_CompactionModes PDFMode = MicroPDF417.MicroPDF417_CompactionModes.Binary;
		public int PDFColumns = 0;
		public int XtoYRatio = 3;
		public Code128CharacterSets Code128Set = Code128CharacterSets.AutomaticC;
		public string XDimensionCM = "0.06";
		public string BarHeightCM = "1";
		public string LeftMarginCM = "0.2";
		public string TopMarginCM = "0.1";
		public string TextMarginCM = "0.05";
		public int ImageResolution = 96;
		public RotationAngles RotationAngle = RotationAngles.NotRotated;
		public bool OneBitPerPixelImage = false;
		public bool ShowText = true;
		public bool IncludeAIinHRText = false;
		public bool IncludeLinkageFlaginHRText = false;
		public string CharacterGrouping = "0";
		public System.Drawing.Color TextFontColor = System.Drawing.Color.Black;
		public string CaptionAbove = "";
		public string CaptionBelow = "";
		public System.Drawing.Font CaptionFontAbove = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10);
		public System.Drawing.Font CaptionFontBelow = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10);
		public System.Drawing.Color CaptionTopColor = System.Drawing.Color.Black;
		public System.Drawing.Color CaptionBottomColor = System.Drawing.Color.Black;
		public System.Drawing.StringAlignment CaptionTopAlignment = System.Drawing.StringAlignment.Center;
		public System.Drawing.StringAlignment CaptionBottomAlignment = System.Drawing.StringAlignment.Center;

		//the X dimension in mils, kept in centimetres
		public string XDimensionMILS
		{
			set
			{
				XDimensionCM = (System.Convert.ToDouble(value, CultureInfo.InvariantCulture) * 0.00254).ToString(CultureInfo.InvariantCulture);
			}
		}

		public System.Drawing.Bitmap GetBitmapImageForBinaryStream()
		{
			//the width of a module in pixels at the image resolution
			int module = System.Math.Max(1, Pixels(XDimensionCM));

			//replace each tilde and three digits with the character of that decimal code
			string data = DataToEncode;
			if(ApplyTilde)
			{
				data = Regex.Replace(data, "~([0-9]{3})", delegate(Match m) { return ((char)System.Convert.ToInt32(m.Groups[1].Value)).ToString(); });
			}
			string digits = Regex.Replace(data, "[^0-9]", "");

			//choose the zint type of the symbology, alone and with a composite component, and its height
			string height = " --height=" + ((double)Pixels(BarHeightCM) / module).ToString(CultureInfo.InvariantCulture);
			string suggested = DataBarSuggestedHeight ? " --compliantheight" : height;
			string rows = " --heightperrow --height=" + XtoYRatio;
			string type;
			string compositeType = null;
			string options = "";
			bool gtin = false;
			switch(SymbologyID)
			{
				case Symbologies.Databar: type = "29"; compositeType = "132"; height = suggested; gtin = true; break;
				case Symbologies.DatabarTruncated: type = "29"; compositeType = "132"; height = " --height=13"; gtin = true; break;
				case Symbologies.DatabarStacked: type = "79"; compositeType = "137"; height = suggested; gtin = true; break;
				case Symbologies.DatabarOmnidirectional: type = "80"; compositeType = "138"; height = suggested; gtin = true; break;
				case Symbologies.DatabarLimited: type = "30"; compositeType = "133"; height = suggested; gtin = true; break;
				case Symbologies.DatabarExpanded:
					type = "31"; compositeType = "134"; height = suggested;
					if(ExpandedStackedSegments > 0)
					{
						type = "81"; compositeType = "139"; height = " --heightperrow" + suggested; options = " --cols=" + ExpandedStackedSegments / 2;
					}
					break;
				case Symbologies.EAN_8:
				case Symbologies.EAN_13:
					type = (digits.Length == 8 || digits.Length == 13) ? "14" : "13"; compositeType = "130"; break;
				case Symbologies.UPC_A: type = "34"; compositeType = "135"; break;
				case Symbologies.UPC_E: type = "37"; compositeType = "136"; break;
				case Symbologies.PDF417: type = "55"; height = rows; options = " --secure=" + (int)PDFErrorCorrectionLevel; break;
				case Symbologies.PDF_MICROPDF417: type = "84"; height = rows; break;
				default: type = Code128Set == Code128CharacterSets.B ? "60" : "20"; compositeType = "131"; break;
			}
			//the data columns of PDF417 and MicroPDF417
			if(compositeType == null && PDFColumns > 0)
			{
				options += " --cols=" + PDFColumns;
			}

			//a composite symbol takes the linear data as its primary message and the composite data on standard input
			bool composite = IsComposite && compositeType != null;
			string input = data;
			if(composite)
			{
				string primary = data;
				//zint's EAN composite computes the check digit itself
				if(type == "14")
				{
					primary = digits.Substring(0, digits.Length - 1);
				}
				type = compositeType;
				options += " --heightperrow \"--primary=" + primary + "\"";
				input = CompositeData;
			}
			//GS1 data with AIs in parentheses
			if(composite || SymbologyID == Symbologies.DatabarExpanded)
			{
				options += " --gs1parens";
			}

			//bar and background colours
			System.Drawing.Color fore = ForeColor.IsEmpty ? System.Drawing.Color.Black : ForeColor;
			System.Drawing.Color back = BackColor.IsEmpty ? System.Drawing.Color.White : BackColor;
			options += " --fg=" + Hex(fore) + " --bg=" + Hex(back);

			//zint draws the symbol from the data on standard input into a bitmap on standard output
			System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("zint", "-b " + type + " --direct --filetype=bmp --notext --noquietzones --scale=" + (module / 2.0).ToString(CultureInfo.InvariantCulture) + height + options + " -i -");
			start.UseShellExecute = false;
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			System.Diagnostics.Process zint = System.Diagnostics.Process.Start(start);
			byte[] bytes = new System.Text.UTF8Encoding(false).GetBytes(input);
			zint.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
			zint.StandardInput.Close();
			System.IO.MemoryStream image = new System.IO.MemoryStream();
			zint.StandardOutput.BaseStream.CopyTo(image);
			string message = zint.StandardError.ReadToEnd();
			zint.WaitForExit();
			if(zint.ExitCode != 0)
			{
				throw new System.ArgumentException(message.Trim());
			}
			System.Drawing.Bitmap symbol = new System.Drawing.Bitmap(image);

			//the human readable text: a DataBar's GTIN with its check digit, or the data
			string text = data;
			if(gtin)
			{
				string gtin13 = digits.Length > 13 ? digits.Substring(0, 13) : digits.PadLeft(13, '0');
				int sum = 0;
				for(int i = 0; i < 13; i++)
				{
					sum += (gtin13[i] - '0') * (i % 2 == 0 ? 3 : 1);
				}
				text = (IncludeAIinHRText ? "(01)" : "") + gtin13 + (10 - sum % 10) % 10;
			}
			else if(!IncludeAIinHRText && data.StartsWith("("))
			{
				text = Regex.Replace(data, "\\([0-9]+\\)", "");
			}
			//group the characters
			int group;
			if(int.TryParse(CharacterGrouping, out group) && group > 0)
			{
				text = Regex.Replace(text, "(.{" + group + "})(?=.)", "$1 ");
			}
			//the linkage flag: 1 with a composite component, 0 without
			if(IncludeLinkageFlaginHRText)
			{
				text = (composite ? "1" : "0") + text;
			}
			if(!ShowText)
			{
				text = "";
			}

			//fonts in pixels at the image resolution
			System.Drawing.Font textFont = new System.Drawing.Font(Font.Name == "" ? System.Drawing.FontFamily.GenericSansSerif.Name : Font.Name, (Font.Size.IsEmpty ? 10 : (float)Font.Size.Unit.Value) * ImageResolution / 72, System.Drawing.GraphicsUnit.Pixel);
			System.Drawing.Font aboveFont = new System.Drawing.Font(CaptionFontAbove.FontFamily, CaptionFontAbove.SizeInPoints * ImageResolution / 72, System.Drawing.GraphicsUnit.Pixel);
			System.Drawing.Font belowFont = new System.Drawing.Font(CaptionFontBelow.FontFamily, CaptionFontBelow.SizeInPoints * ImageResolution / 72, System.Drawing.GraphicsUnit.Pixel);

			//measure the lines of text and lay out the image: caption, margin, symbol, text, margin, caption
			System.Drawing.Size aboveSize = Measure(CaptionAbove, aboveFont);
			System.Drawing.Size textSize = Measure(text, textFont);
			System.Drawing.Size belowSize = Measure(CaptionBelow, belowFont);
			int left = Pixels(LeftMarginCM);
			int top = Pixels(TopMarginCM);
			int textMargin = text == "" ? 0 : Pixels(TextMarginCM);
			int width = System.Math.Max(System.Math.Max(symbol.Width + 2 * left, textSize.Width), System.Math.Max(aboveSize.Width, belowSize.Width));
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, aboveSize.Height + top + symbol.Height + textMargin + textSize.Height + top + belowSize.Height);

			//draw each part on the background
			using(System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				graphics.Clear(back);
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				int y = 0;
				Draw(graphics, CaptionAbove, aboveFont, CaptionTopColor, CaptionTopAlignment, aboveSize, width, y);
				y += aboveSize.Height + top;
				graphics.DrawImage(symbol, new System.Drawing.Rectangle((width - symbol.Width) / 2, y, symbol.Width, symbol.Height));
				y += symbol.Height + textMargin;
				Draw(graphics, text, textFont, TextFontColor, System.Drawing.StringAlignment.Center, textSize, width, y);
				y += textSize.Height + top;
				Draw(graphics, CaptionBelow, belowFont, CaptionBottomColor, CaptionBottomAlignment, belowSize, width, y);
			}

			//turn the whole image clockwise
			switch(RotationAngle)
			{
				case RotationAngles.Clockwise90Degrees: bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone); break;
				case RotationAngles.Clockwise180Degrees: bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone); break;
				case RotationAngles.Clockwise270Degrees: bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone); break;
			}

			//one bit a pixel: light pixels white, dark ones black, set through the bits since Clone doesn't convert
			if(OneBitPerPixelImage)
			{
				System.Drawing.Bitmap oneBit = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
				System.Drawing.Imaging.BitmapData bits = oneBit.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
				byte[] row = new byte[bits.Stride * bitmap.Height];
				for(int y = 0; y < bitmap.Height; y++)
				{
					for(int x = 0; x < bitmap.Width; x++)
					{
						System.Drawing.Color pixel = bitmap.GetPixel(x, y);
						if(pixel.R * 299 + pixel.G * 587 + pixel.B * 114 >= 128000)
						{
							row[y * bits.Stride + x / 8] |= (byte)(0x80 >> (x % 8));
						}
					}
				}
				System.Runtime.InteropServices.Marshal.Copy(row, 0, bits.Scan0, row.Length);
				oneBit.UnlockBits(bits);
				bitmap = oneBit;
			}
			bitmap.SetResolution(ImageResolution, ImageResolution);
			return bitmap;
		}

		//centimetres in pixels at the image resolution
		private int Pixels(string cm)
		{
			return (int)System.Math.Round(System.Convert.ToDouble(cm, CultureInfo.InvariantCulture) * ImageResolution / 2.54);
		}

		//a colour as zint reads it
		private static string Hex(System.Drawing.Color color)
		{
			return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}

		//the size of a line of text, nothing where it is empty
		private static System.Drawing.Size Measure(string text, System.Drawing.Font font)
		{
			if(text == null || text == "")
			{
				return System.Drawing.Size.Empty;
			}
			using(System.Drawing.Bitmap scratch = new System.Drawing.Bitmap(1, 1))
			using(System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(scratch))
			{
				return System.Drawing.Size.Ceiling(graphics.MeasureString(text, font));
			}
		}

		//a line of text at the left, centre or right of the image
		private static void Draw(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, System.Drawing.Color color, System.Drawing.StringAlignment alignment, System.Drawing.Size size, int width, int y)
		{
			if(size.IsEmpty)
			{
				return;
			}
			int x = alignment == System.Drawing.StringAlignment.Near ? 0 : alignment == System.Drawing.StringAlignment.Far ? width - size.Width : (width - size.Width) / 2;
			using(System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
			{
				graphics.DrawString(text, font, brush, x, y);
			}
		}
	}
}
