/*
 * Turns one HTTP request into a barcode image. Page_Load reads named values from Request.Params
 * and copies each recognised one onto the DatabarBarcode1 control. It then asks that control for a
 * bitmap and encodes it as GIF, JPEG or BMP straight into the response body. Each option block
 * skips a null or empty value and leaves the control's current setting alone in that case. Many
 * options have two or more parameter names, and the blocks run top to bottom, so the alias checked
 * last wins when several arrive together. The image step must follow every property assignment,
 * because the bitmap is generated from whatever the control holds at that moment.
 */
using System;
using System.Web.UI.WebControls;
using System.Drawing;
using System.IO;


namespace DatabarStreamCS 
{

	/// <summary>
	///		Summary description for StreamingDatabar.
	/// </summary>
	public class IDAutomationStreamingDatabar : System.Web.UI.Page
	{
		/// <summary>
		/// The barcode control that every option below is applied to. The image written to the
		/// response comes from its GetBitmapImageForBinaryStream call, so its state at the end of
		/// Page_Load decides what the client receives.
		/// </summary>
		protected IDAutomation.DatabarServerControl.DatabarBarcode DatabarBarcode1;

		/// <summary>
		/// Runs on the page's Load event, hooked up in InitializeComponent, and does the whole job
		/// in one pass: configure, render, write. Request.Params merges query string, form, cookie
		/// and server-variable values, so an option can come from any of those. A key sent twice
		/// comes back comma-joined: ECL=1&amp;ECL=2 yields "1,2", which fails integer conversion
		/// and is then ignored.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//determine the type of the barcode
			if(Request.Params.Get("S") != "" && Request.Params.Get("S") != null)
			{
				// Looks up the symbology by name against the upper-cased value, so "databar",
				// "DataBar" and "DATABAR" all select the same type. A value that matches no name
				// leaves SymbologyID as it was and falls through to the numeric lookup below.
				try
				{
					string SymbologySSTR;
					SymbologySSTR = Request.Params.Get("S");
					// The tests are separate ifs rather than else-ifs, but the names all differ,
					// so at most one assigns. Example: S=pdf417 upper-cases to PDF417 and selects
					// PDF417, while S=MicroPDF417 selects PDF_MICROPDF417.
					if(SymbologySSTR.ToUpper() == "CODE128")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.Code128;
					}
					if(SymbologySSTR.ToUpper() == "DATABAR")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.Databar;
					}
					if(SymbologySSTR.ToUpper() == "DATABAREXPANDED")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarExpanded;
					}
					if(SymbologySSTR.ToUpper() == "DATABARLIMITED")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarLimited;
					}
					if(SymbologySSTR.ToUpper() == "DATABARSTACKED")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarStacked;
					}
					if(SymbologySSTR.ToUpper() == "DATABAROMNI")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarOmnidirectional;
					}
					if(SymbologySSTR.ToUpper() == "DATABARTRUNCATED")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarTruncated;
					}
					if(SymbologySSTR.ToUpper() == "EAN8")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.EAN_8;
					}
					if(SymbologySSTR.ToUpper() == "EAN13")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.EAN_13;
					}
					if(SymbologySSTR.ToUpper() == "MICROPDF417")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.PDF_MICROPDF417;
					}
					if(SymbologySSTR.ToUpper() == "PDF417")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.PDF417;
					}
					if(SymbologySSTR.ToUpper() == "UPCA")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.UPC_A;
					}
					if(SymbologySSTR.ToUpper() == "UPCE")
					{
						DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.UPC_E;
					}
				}
				catch
				{
				}
			}

			//determine the type of the barcode
			if(Request.Params.Get("S") != "" && Request.Params.Get("S") != null)
			{
				// Numeric lookup for the same S value. A name such as "DATABAR" makes
				// Convert.ToInt32 throw a FormatException, which the empty catch swallows, so the
				// choice made by the name lookup stands. A number such as "3" matched nothing
				// above and is resolved here.
				try
				{
					int S;
					S = System.Convert.ToInt32(Request.Params.Get("S"));
		
					// Codes 0 to 12 map to symbologies. Here 7 is EAN-13 and 8 is EAN-8, the
					// opposite of their order in the name list above. Any other integer, such as
					// 13 or -1, matches no case and changes nothing.
					switch(S)
					{
						case 0:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.Code128;
							break;
						case 1:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.Databar;
							break;
						case 2:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarExpanded;
							break;
						case 3:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarLimited;
							break;
						case 4:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarStacked;
							break;
						case 5:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarOmnidirectional;
							break;
						case 6:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.DatabarTruncated;
							break;
						case 7:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.EAN_13;
							break;
						case 8:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.EAN_8;
							break;
						case 9:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.PDF_MICROPDF417;
							break;
						case 10:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.PDF417;
							break;
						case 11:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.UPC_A; 
							break;
						case 12:
							DatabarBarcode1.SymbologyID = IDAutomation.DatabarServerControl.DatabarBarcode.Symbologies.UPC_E;
							break;
					}
				}
				catch
				{
				}
			}//end determine type of barcode

			//determine the width of segments for Databar Expanded Stacked
			if(Request.Params.Get("SG") != "" && Request.Params.Get("SG") != null)
			{
				// TryParse leaves SG at 0 when the value is not an integer, and 0 has no case, so
				// non-numeric input is ignored without needing a try block.
				int SG;
				System.Int32.TryParse(Request.Params.Get("SG"), out SG);
				// Accepted segment counts are the even numbers 2 through 22. An odd or
				// out-of-range value such as 5 or 24 leaves ExpandedStackedSegments unchanged.
				switch(SG)
				{
					case 2: DatabarBarcode1.ExpandedStackedSegments = 2 ; break;
					case 4: DatabarBarcode1.ExpandedStackedSegments = 4 ; break;
					case 6: DatabarBarcode1.ExpandedStackedSegments = 6 ; break;
					case 8: DatabarBarcode1.ExpandedStackedSegments = 8 ; break;
					case 10: DatabarBarcode1.ExpandedStackedSegments = 10 ; break;
					case 12: DatabarBarcode1.ExpandedStackedSegments = 12 ; break;
					case 14: DatabarBarcode1.ExpandedStackedSegments = 14 ; break;
					case 16: DatabarBarcode1.ExpandedStackedSegments = 16 ; break;
					case 18: DatabarBarcode1.ExpandedStackedSegments = 18 ; break;
					case 20: DatabarBarcode1.ExpandedStackedSegments = 20 ; break;
					case 22: DatabarBarcode1.ExpandedStackedSegments = 22 ; break;
				}
			}

			//determine the PDF417 error correction level
			if(Request.Params.Get("ECL") != "" && Request.Params.Get("ECL") != null)
			{
				// Sets the error correction level from 0 to 8. A non-numeric value throws inside
				// Convert.ToInt32 and is caught, and an integer outside 0..8 hits no case.
				try
				{
					int ECL;
					ECL = System.Convert.ToInt32(Request.Params.Get("ECL"));

					switch(ECL)
					{
						case 0:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_0; break;
						case 1:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_1; break;
						case 2:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_2 ; break;
						case 3:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_3 ; break;
						case 4:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_4 ; break;
						case 5:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_5 ; break;
						case 6:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_6 ; break;
						case 7:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_7 ; break;
						case 8:DatabarBarcode1.PDFErrorCorrectionLevel = PDF417.ErrorCorrectionLevels.Level_8 ; break;
					}
				}
				catch
				{
				}
			}
		
			// Controls IncludeAIinHRText, and a non-empty value writes the property either way.
			// The nine accepted spellings (Y, y, Yes, yes, T, t, True, true, TRUE) set true;
			// anything else, including "YES" or "1", sets false.
			if(Request.Params.Get("AI") != "" && Request.Params.Get("AI") != null)
			{
				string AI;
				AI = Request.Params.Get("AI");
				if (AI.Equals("Y")||AI.Equals("Yes")||AI.Equals("True")||AI.Equals("TRUE")||AI.Equals("T")||AI.Equals("t")||AI.Equals("y")||AI.Equals("true")||AI.Equals("yes")) 
				{
					DatabarBarcode1.IncludeAIinHRText = true;
				}
				else
				{
					DatabarBarcode1.IncludeAIinHRText = false;
				}
			}
			//determine whether to include the Linkage Flag within the human readable text above the barcode
			if(Request.Params.Get("L") != "" && Request.Params.Get("L") != null)
			{
				// Uses the same nine-spelling test as the AI option, here for
				// IncludeLinkageFlaginHRText: L=t sets true and L=no sets false.
				string L;
				L = Request.Params.Get("L");
				if (L.Equals("Y")||L.Equals("Yes")||L.Equals("True")||L.Equals("TRUE")||L.Equals("T")||L.Equals("t")||L.Equals("y")||L.Equals("true")||L.Equals("yes")) 
				{
					DatabarBarcode1.IncludeLinkageFlaginHRText = true;
				}
				else
				{
					DatabarBarcode1.IncludeLinkageFlaginHRText = false;
				}
			}
			//determine whether to composite data
			if(Request.Params.Get("CD") != "" && Request.Params.Get("CD") != null)
			{
				// A non-empty CD value both switches composite mode on and supplies the composite
				// data. An absent or blank CD takes the else branch, so IsComposite is reset to
				// false on every request that omits it.
				DatabarBarcode1.IsComposite = true;
				DatabarBarcode1.CompositeData = Request.Params.Get("CD");
			}
			//Do not composite data
			else
			{
				DatabarBarcode1.IsComposite = false;
			}
			//Determine the x to y ratio if PDF417 type is used
			if(Request.Params.Get("XYR") != "" && Request.Params.Get("XYR") != null)
			{
				// XtoYRatio is converted as a whole integer, so a value like "2.5" throws rather
				// than being rounded. The catch then keeps the control's previous ratio.
				try
				{
					DatabarBarcode1.XtoYRatio = System.Convert.ToInt32(Request.Params.Get("XYR"));
				}
				catch
				{
				}
			}
			//determine whether the compaction mode is Numeric, Binary, or Text
			if(Request.Params.Get("MODE") != "" && Request.Params.Get("MODE") != null)
			{
				try
				{
					// Each compaction-mode word is matched in three fixed casings: lower,
					// capitalised and upper. A mixed casing like "tExt", or an unknown word, falls
					// through every branch and keeps the current PDFMode.
					if(Request.Params.Get("MODE").Equals("text") || Request.Params.Get("MODE").Equals("Text") || Request.Params.Get("MODE").Equals("TEXT"))
					{
						DatabarBarcode1.PDFMode = MicroPDF417.MicroPDF417_CompactionModes.Text;
					}
					else if(Request.Params.Get("MODE").Equals("binary") || Request.Params.Get("MODE").Equals("Binary") || Request.Params.Get("MODE").Equals("BINARY"))
					{
						DatabarBarcode1.PDFMode = MicroPDF417.MicroPDF417_CompactionModes.Binary;
					}
					else if(Request.Params.Get("MODE").Equals("numeric") || Request.Params.Get("MODE").Equals("Numeric") || Request.Params.Get("MODE").Equals("NUMERIC"))
					{
						DatabarBarcode1.PDFMode = MicroPDF417.MicroPDF417_CompactionModes.Numeric;
					}

				}
				catch
				{
				}
			}
			//determine the PDF417 barcode column number
			if(Request.Params.Get("COL") != "" && Request.Params.Get("COL") != null)
			{
				try
				{
					// The column count is passed to PDFColumns as a plain integer. A non-integer
					// value is dropped by the catch, and the previous column setting remains.
					DatabarBarcode1.PDFColumns = System.Convert.ToInt32(Request.Params.Get("COL"));
				}
				catch
				{
				}
			}
			//determine the data to encode
			if(Request.Params.Get("Barcode") != "" && Request.Params.Get("Barcode") != null)
			{
				// The data to encode has two names. D is checked second, so Barcode=123&D=456
				// makes the control encode 456.
				DatabarBarcode1.DataToEncode = Request.Params.Get("Barcode");
			}
			if(Request.Params.Get("D") != "" && Request.Params.Get("D") != null)
			{
				DatabarBarcode1.DataToEncode = Request.Params.Get("D");
			}
			//determine X dimension
			if(Request.Params.Get("X") != "" && Request.Params.Get("X") != null)
			{
				// The X dimension is handed over as the raw string, and this page does no numeric
				// parsing of it. Conversion is left to the control's property.
				DatabarBarcode1.XDimensionCM = Request.Params.Get("X");
			}
			//determine X dimension
			if(Request.Params.Get("M") != "" && Request.Params.Get("M") != null)
			{
				// M feeds a separate mils property. When both X and M are sent, both properties
				// are assigned in that order.
				DatabarBarcode1.XDimensionMILS = Request.Params.Get("M");
			}
			//determine bar height
			if(Request.Params.Get("Bar_Height") != "" && Request.Params.Get("Bar_Height") != null)
			{
				// Bar height accepts Bar_Height or BH, and both write the raw string to
				// BarHeightCM. BH runs second and overrides.
				DatabarBarcode1.BarHeightCM = Request.Params.Get("Bar_Height");
			}
			//determine bar height
			if(Request.Params.Get("BH") != "" && Request.Params.Get("BH") != null)
			{
				DatabarBarcode1.BarHeightCM = Request.Params.Get("BH");
			}
			//determine angle of rotation
			if(Request.Params.Get("Rotate") != "" && Request.Params.Get("Rotate") != null)
			{
				// Only the exact strings "90", "180" and "270" pick a rotation. Any other
				// non-empty value, including "0", "-90" or "90.0", resets the control to
				// NotRotated rather than leaving it unchanged.
				if (Request.Params.Get("Rotate").Equals("90"))
				{
					DatabarBarcode1.RotationAngle = IDAutomation.DatabarServerControl.DatabarBarcode.RotationAngles.Clockwise90Degrees;
				}
				else if (Request.Params.Get("Rotate").Equals("180"))
				{
					DatabarBarcode1.RotationAngle = IDAutomation.DatabarServerControl.DatabarBarcode.RotationAngles.Clockwise180Degrees;
				}
				else if (Request.Params.Get("Rotate").Equals("270"))
				{
					DatabarBarcode1.RotationAngle = IDAutomation.DatabarServerControl.DatabarBarcode.RotationAngles.Clockwise270Degrees;
				}
				else
				{
					DatabarBarcode1.RotationAngle =  IDAutomation.DatabarServerControl.DatabarBarcode.RotationAngles.NotRotated;
				}
			}
			//determie angle of rotation
			if(Request.Params.Get("O") != "" && Request.Params.Get("O") != null)
			{
				// O is a second name for rotation and is evaluated after Rotate. So
				// Rotate=90&O=abc ends NotRotated, because "abc" lands in the reset branch.
				if (Request.Params.Get("O").Equals("90"))
				{
					DatabarBarcode1.RotationAngle = IDAutomation.DatabarServerControl.DatabarBarcode.RotationAngles.Clockwise90Degrees;
				}
				else if (Request.Params.Get("O").Equals("180"))
				{
					DatabarBarcode1.RotationAngle = IDAutomation.DatabarServerControl.DatabarBarcode.RotationAngles.Clockwise180Degrees;
				}
				else if (Request.Params.Get("O").Equals("270"))
				{
					DatabarBarcode1.RotationAngle = IDAutomation.DatabarServerControl.DatabarBarcode.RotationAngles.Clockwise270Degrees;
				}
				else
				{
					DatabarBarcode1.RotationAngle =  IDAutomation.DatabarServerControl.DatabarBarcode.RotationAngles.NotRotated;
				}
			}
			//determine whether to show the text
			if(Request.Params.Get("ShowText") != "" && Request.Params.Get("ShowText") != null)
			{
				// ShowText uses the nine-spelling boolean test. ST below repeats it and overrides,
				// so ShowText=yes&ST=no hides the text.
				string ST;
				ST = Request.Params.Get("ShowText");
				if (ST.Equals("Y")||ST.Equals("Yes")||ST.Equals("True")||ST.Equals("TRUE")||ST.Equals("T")||ST.Equals("t")||ST.Equals("y")||ST.Equals("true")||ST.Equals("yes")) 
				{
					DatabarBarcode1.ShowText = true;
				}
				else
				{
					DatabarBarcode1.ShowText = false;
				}
			}
			//determine whether to show the text
			if(Request.Params.Get("ST") != "" && Request.Params.Get("ST") != null)
			{
				string ST;
				ST = Request.Params.Get("ST");
				if (ST.Equals("Y")||ST.Equals("Yes")||ST.Equals("True")||ST.Equals("TRUE")||ST.Equals("T")||ST.Equals("t")||ST.Equals("y")||ST.Equals("true")||ST.Equals("yes")) 
				{
					DatabarBarcode1.ShowText = true;
				}
				else
				{
					DatabarBarcode1.ShowText = false;
				}
			}
			//determine left margin
			if(Request.Params.Get("Left_Margin") != "" && Request.Params.Get("Left_Margin") != null)
			{
				// The left margin is passed through as a raw string. LM, checked next, overrides
				// Left_Margin when both appear.
				DatabarBarcode1.LeftMarginCM = Request.Params.Get("Left_Margin");
				
			}
			//determine left margin
			if(Request.Params.Get("LM") != "" && Request.Params.Get("LM") != null)
			{
				DatabarBarcode1.LeftMarginCM = Request.Params.Get("LM");
				
			}
			//determine resolution of file
			if(Request.Params.Get("IR") != "" && Request.Params.Get("IR") != null)
			{
				try
				{
					// The image resolution must parse as an integer. Otherwise the catch keeps the
					// control's current resolution.
					DatabarBarcode1.ImageResolution = System.Convert.ToInt32(Request.Params.Get("IR"));
				}
				catch
				{
				}
			}
			//determine top margin
			if(Request.Params.Get("Top_Margin") != "" && Request.Params.Get("Top_Margin") != null)
			{
				// The top margin comes from Top_Margin or TM, and TM wins when both appear.
				DatabarBarcode1.TopMarginCM = Request.Params.Get("Top_Margin");
				
			}
			//determine top margin
			if(Request.Params.Get("TM") != "" && Request.Params.Get("TM") != null)
			{
				DatabarBarcode1.TopMarginCM = Request.Params.Get("TM");
			}
			//determine the start code 128 set
			if(Request.Params.Get("CODE128_Set") != "" && Request.Params.Get("CODE128_Set") != null)
			{
				// Chooses the starting Code 128 set: 0 selects AutomaticC, 1 selects A, 2 selects
				// B and 3 selects C. Other integers do nothing and non-numeric input is caught. CS
				// below uses the same table and wins when both are present.
				try
				{
					int CODE128_Set;
					CODE128_Set = System.Convert.ToInt32(Request.Params.Get("CODE128_Set"));

					switch(CODE128_Set)
					{
						case 0: DatabarBarcode1.Code128Set = IDAutomation.DatabarServerControl.DatabarBarcode.Code128CharacterSets.AutomaticC; break;
						case 1: DatabarBarcode1.Code128Set = IDAutomation.DatabarServerControl.DatabarBarcode.Code128CharacterSets.A; break;
						case 2: DatabarBarcode1.Code128Set = IDAutomation.DatabarServerControl.DatabarBarcode.Code128CharacterSets.B; break;
						case 3: DatabarBarcode1.Code128Set = IDAutomation.DatabarServerControl.DatabarBarcode.Code128CharacterSets.C; break;
					}
				}
				catch
				{
				}
			}
			//determine the start code 128 set
			if(Request.Params.Get("CS") != "" && Request.Params.Get("CS") != null)
			{
				try
				{
					int CS;
					CS = System.Convert.ToInt32(Request.Params.Get("CS"));

					switch(CS)
					{
						case 0: DatabarBarcode1.Code128Set = IDAutomation.DatabarServerControl.DatabarBarcode.Code128CharacterSets.AutomaticC; break;
						case 1: DatabarBarcode1.Code128Set = IDAutomation.DatabarServerControl.DatabarBarcode.Code128CharacterSets.A; break;
						case 2: DatabarBarcode1.Code128Set = IDAutomation.DatabarServerControl.DatabarBarcode.Code128CharacterSets.B; break;
						case 3: DatabarBarcode1.Code128Set = IDAutomation.DatabarServerControl.DatabarBarcode.Code128CharacterSets.C; break;
					}
				}
				catch
				{
				}
			}
			//determine extra margin
			if(Request.Params.Get("Text_Margin") != "" && Request.Params.Get("Text_Margin") != null)
			{
				// The extra text margin is read from Text_Margin and then from EM, the later one
				// overriding.
				DatabarBarcode1.TextMarginCM = Request.Params.Get("Text_Margin");
				
			}
			//determine extra margin
			if(Request.Params.Get("EM") != "" && Request.Params.Get("EM") != null)
			{
				DatabarBarcode1.TextMarginCM = Request.Params.Get("EM");
			}
			//determine character grouping
			if(Request.Params.Get("CharacterGrouping") != "" && Request.Params.Get("CharacterGrouping") != null)
			{
				// Character grouping is checked under CharacterGrouping, Character_Grouping,
				// CHARACTER_GROUPING and CG in that order, and CharacterGrouping is checked once
				// more further down. When several are sent, the last assignment in that sequence
				// decides.
				DatabarBarcode1.CharacterGrouping = Request.Params.Get("CharacterGrouping");
			}
			//determine character grouping
			if(Request.Params.Get("Character_Grouping") != "" && Request.Params.Get("Character_Grouping") != null)
			{
				DatabarBarcode1.CharacterGrouping = Request.Params.Get("Character_Grouping");
			}
			//determine character grouping
			if(Request.Params.Get("CHARACTER_GROUPING") != "" && Request.Params.Get("CHARACTER_GROUPING") != null)
			{
				DatabarBarcode1.CharacterGrouping = Request.Params.Get("CHARACTER_GROUPING");
			}
			//determine character grouping
			if(Request.Params.Get("CG") != "" && Request.Params.Get("CG") != null)
			{
				DatabarBarcode1.CharacterGrouping = Request.Params.Get("CG");
			}
			//get text above the barcode
			if(Request.Params.Get("CaptionAbove") != "" && Request.Params.Get("CaptionAbove") != null)
			{
				// Caption text above the barcode comes from CaptionAbove and then CA, the short
				// name winning.
				DatabarBarcode1.CaptionAbove= Request.Params.Get("CaptionAbove");
			}
			//get text above the barcode
			if(Request.Params.Get("CA") != "" && Request.Params.Get("CA") != null)
			{
				DatabarBarcode1.CaptionAbove= Request.Params.Get("CA");
			}
			//get text below the barcode
			if(Request.Params.Get("CaptionBelow") != "" && Request.Params.Get("CaptionBelow") != null)
			{
				// Caption text below the barcode works the same way, with CB overriding
				// CaptionBelow.
				DatabarBarcode1.CaptionBelow= Request.Params.Get("CaptionBelow");
			}
			//get text below the barcode
			if(Request.Params.Get("CB") != "" && Request.Params.Get("CB") != null)
			{
				DatabarBarcode1.CaptionBelow= Request.Params.Get("CB");
			}
			//get font style
			if(Request.Params.Get("CF") != "" && Request.Params.Get("CF") != null)
			{
				// CF sets the family name for both caption fonts. Each is rebuilt with new
				// Font(name, size), which carries the current size over and gives the
				// constructor's default style.
				DatabarBarcode1.CaptionFontAbove = new System.Drawing.Font(Request.Params.Get("CF"), DatabarBarcode1.CaptionFontAbove.Size);
				DatabarBarcode1.CaptionFontBelow = new System.Drawing.Font(Request.Params.Get("CF"), DatabarBarcode1.CaptionFontBelow.Size);
			}
			//get font style
			if(Request.Params.Get("CaptionFont") != "" && Request.Params.Get("CaptionFont") != null)
			{
				// CaptionFont repeats the CF step for both captions and overrides it when both are
				// sent.
				DatabarBarcode1.CaptionFontAbove = new System.Drawing.Font(Request.Params.Get("CaptionFont"), DatabarBarcode1.CaptionFontAbove.Size);
				DatabarBarcode1.CaptionFontBelow = new System.Drawing.Font(Request.Params.Get("CaptionFont"), DatabarBarcode1.CaptionFontBelow.Size);
			}
			//get font style
			if(Request.Params.Get("CTF") != "" && Request.Params.Get("CTF") != null)
			{
				// CTF and CaptionTopFont change the top caption alone. They run after the shared
				// settings and so override them for that caption: CF=Arial&CTF=Verdana gives
				// Verdana above and Arial below.
				DatabarBarcode1.CaptionFontAbove = new System.Drawing.Font(Request.Params.Get("CTF"), DatabarBarcode1.CaptionFontAbove.Size);
			}
			//get font style
			if(Request.Params.Get("CaptionTopFont") != "" && Request.Params.Get("CaptionTopFont") != null)
			{
				DatabarBarcode1.CaptionFontAbove = new System.Drawing.Font(Request.Params.Get("CaptionTopFont"), DatabarBarcode1.CaptionFontAbove.Size);
			}
			//get font style
			if(Request.Params.Get("CBF") != "" && Request.Params.Get("CBF") != null)
			{
				// CBF and CaptionBottomFont do the same for the bottom caption, again after the
				// shared font settings.
				DatabarBarcode1.CaptionFontBelow = new System.Drawing.Font(Request.Params.Get("CBF"), DatabarBarcode1.CaptionFontBelow.Size);
			}
			//get font style
			if(Request.Params.Get("CaptionBottomFont") != "" && Request.Params.Get("CaptionBottomFont") != null)
			{
				DatabarBarcode1.CaptionFontBelow = new System.Drawing.Font(Request.Params.Get("CaptionBottomFont"), DatabarBarcode1.CaptionFontBelow.Size);
			}
			//get foreground color
			if(Request.Params.Get("CFC") != "" && Request.Params.Get("CFC") != null)
			{
				// Caption colours go through Color.FromName, which resolves known colour names
				// such as "Red" or "DarkBlue". CFC and CaptionFontColor set both captions.
				// CTC/CaptionTopColor and CBC/CaptionBottomColor, applied afterwards, override one
				// side.
				DatabarBarcode1.CaptionTopColor = System.Drawing.Color.FromName(Request.Params.Get("CFC"));
				DatabarBarcode1.CaptionBottomColor = System.Drawing.Color.FromName(Request.Params.Get("CFC"));
			}
			//get foreground color
			if(Request.Params.Get("CaptionFontColor") != "" && Request.Params.Get("CaptionFontColor") != null)
			{
				DatabarBarcode1.CaptionTopColor = System.Drawing.Color.FromName(Request.Params.Get("CaptionFontColor"));
				DatabarBarcode1.CaptionBottomColor = System.Drawing.Color.FromName(Request.Params.Get("CaptionFontColor"));
			}
			//get foreground color
			if(Request.Params.Get("CTC") != "" && Request.Params.Get("CTC") != null)
			{
				DatabarBarcode1.CaptionTopColor = System.Drawing.Color.FromName(Request.Params.Get("CTC"));
			}
			//get foreground color
			if(Request.Params.Get("CaptionTopColor") != "" && Request.Params.Get("CaptionTopColor") != null)
			{
				DatabarBarcode1.CaptionTopColor = System.Drawing.Color.FromName(Request.Params.Get("CaptionTopColor"));
			}
			//get foreground color
			if(Request.Params.Get("CBC") != "" && Request.Params.Get("CBC") != null)
			{
				DatabarBarcode1.CaptionBottomColor = System.Drawing.Color.FromName(Request.Params.Get("CBC"));
			}
			//get foreground color
			if(Request.Params.Get("CaptionBottomColor") != "" && Request.Params.Get("CaptionBottomColor") != null)
			{
				DatabarBarcode1.CaptionBottomColor = System.Drawing.Color.FromName(Request.Params.Get("CaptionBottomColor"));
			}
			//Get Camption Size
			if(Request.Params.Get("CFS") != "" && Request.Params.Get("CFS") != null)
			{
				// Caption sizes run after the caption font names, so each rebuilt font reuses the
				// name just chosen: CF=Arial&CFS=14 gives 14-point Arial for both captions.
				// Convert.ToSingle follows the server's current culture for the decimal separator.
				// A parse failure, or a size of zero or less that the Font constructor rejects, is
				// caught before either font is assigned.
				string CaptionSize;
				CaptionSize = Request.Params.Get("CFS");
				try
				{
					DatabarBarcode1.CaptionFontAbove = new System.Drawing.Font(DatabarBarcode1.CaptionFontAbove.Name, System.Convert.ToSingle(CaptionSize));
					DatabarBarcode1.CaptionFontBelow = new System.Drawing.Font(DatabarBarcode1.CaptionFontBelow.Name, System.Convert.ToSingle(CaptionSize));
				}
				catch
				{
				}
			}
			//Get Camption Size
			if(Request.Params.Get("CaptionFontSize") != "" && Request.Params.Get("CaptionFontSize") != null)
			{
				// CaptionFontSize repeats the CFS step for both captions and, running later,
				// overrides it.
				string CaptionSize;
				CaptionSize = Request.Params.Get("CaptionFontSize");
				try
				{
					DatabarBarcode1.CaptionFontAbove = new System.Drawing.Font(DatabarBarcode1.CaptionFontAbove.Name, System.Convert.ToSingle(CaptionSize));
					DatabarBarcode1.CaptionFontBelow = new System.Drawing.Font(DatabarBarcode1.CaptionFontBelow.Name, System.Convert.ToSingle(CaptionSize));
				}
				catch
				{
				}
			}
			//Get Camption Size
			if(Request.Params.Get("CTS") != "" && Request.Params.Get("CTS") != null)
			{
				// CTS and CaptionTopSize resize the top caption alone, after the shared sizes. So
				// CFS=10&CTS=16 gives 16 points above and 10 below.
				string CaptionSize;
				CaptionSize = Request.Params.Get("CTS");
				try
				{
					DatabarBarcode1.CaptionFontAbove = new System.Drawing.Font(DatabarBarcode1.CaptionFontAbove.Name, System.Convert.ToSingle(CaptionSize));
				}
				catch
				{
				}
			}
			//Get Camption Size
			if(Request.Params.Get("CaptionTopSize") != "" && Request.Params.Get("CaptionTopSize") != null)
			{
				string CaptionSize;
				CaptionSize = Request.Params.Get("CaptionTopSize");
				try
				{
					DatabarBarcode1.CaptionFontAbove = new System.Drawing.Font(DatabarBarcode1.CaptionFontAbove.Name, System.Convert.ToSingle(CaptionSize));
				}
				catch
				{
				}
			}
			//Get Camption Size
			if(Request.Params.Get("CBS") != "" && Request.Params.Get("CBS") != null)
			{
				// CBS and CaptionBottomSize do the same for the bottom caption.
				string CaptionSize;
				CaptionSize = Request.Params.Get("CBS");
				try
				{
					DatabarBarcode1.CaptionFontBelow = new System.Drawing.Font(DatabarBarcode1.CaptionFontBelow.Name, System.Convert.ToSingle(CaptionSize));
				}
				catch
				{
				}
			}
			//Get Camption Size
			if(Request.Params.Get("CaptionBottomSize") != "" && Request.Params.Get("CaptionBottomSize") != null)
			{
				string CaptionSize;
				CaptionSize = Request.Params.Get("CaptionBottomSize");
				try
				{
					DatabarBarcode1.CaptionFontBelow = new System.Drawing.Font(DatabarBarcode1.CaptionFontBelow.Name, System.Convert.ToSingle(CaptionSize));
				}
				catch
				{
				}
			}
			//determine the alignment of the text above the barcode
			if(Request.Params.Get("CTA") != "" && Request.Params.Get("CTA") != null)
			{
				// The words Center, Far and Near, each in three casings, map to StringAlignment.
				// The three ifs test different words, so at most one assigns. An unrecognised word
				// such as "left" leaves CaptionTopAlignment as it was.
				if (Request.Params.Get("CTA").Equals("Center") || Request.Params.Get("CTA").Equals("center") || Request.Params.Get("CTA").Equals("CENTER"))
				{
					DatabarBarcode1.CaptionTopAlignment = System.Drawing.StringAlignment.Center;
				}

				if (Request.Params.Get("CTA").Equals("Far") || Request.Params.Get("CTA").Equals("far") || Request.Params.Get("CTA").Equals("FAR"))
				{
					DatabarBarcode1.CaptionTopAlignment = System.Drawing.StringAlignment.Far;
				}

				if (Request.Params.Get("CTA").Equals("Near") || Request.Params.Get("CTA").Equals("near") || Request.Params.Get("CTA").Equals("NEAR"))
				{
					DatabarBarcode1.CaptionTopAlignment = System.Drawing.StringAlignment.Near;
				}
			}
			//determine the alignment of the text above the barcode
			if(Request.Params.Get("CaptionTopAlignment") != "" && Request.Params.Get("CaptionTopAlignment") != null)
			{
				// CaptionTopAlignment is the long name for CTA and, being checked afterwards,
				// takes precedence.
				if (Request.Params.Get("CaptionTopAlignment").Equals("Center") || Request.Params.Get("CaptionTopAlignment").Equals("center") || Request.Params.Get("CaptionTopAlignment").Equals("CENTER"))
				{
					DatabarBarcode1.CaptionTopAlignment = System.Drawing.StringAlignment.Center;
				}

				if (Request.Params.Get("CaptionTopAlignment").Equals("Far") || Request.Params.Get("CaptionTopAlignment").Equals("far") || Request.Params.Get("CaptionTopAlignment").Equals("FAR"))
				{
					DatabarBarcode1.CaptionTopAlignment = System.Drawing.StringAlignment.Far;
				}

				if (Request.Params.Get("CaptionTopAlignment").Equals("Near") || Request.Params.Get("CaptionTopAlignment").Equals("near") || Request.Params.Get("CaptionTopAlignment").Equals("NEAR"))
				{
					DatabarBarcode1.CaptionTopAlignment = System.Drawing.StringAlignment.Near;
				}
			}
			//determine the alignment of the text below the barcode
			if(Request.Params.Get("CBA") != "" && Request.Params.Get("CBA") != null)
			{
				// The same mapping applies to the caption below the barcode.
				// CaptionBottomAlignment, checked next, overrides CBA.
				if (Request.Params.Get("CBA").Equals("Center") || Request.Params.Get("CBA").Equals("center") || Request.Params.Get("CBA").Equals("CENTER"))
				{
					DatabarBarcode1.CaptionBottomAlignment = System.Drawing.StringAlignment.Center;
				}

				if (Request.Params.Get("CBA").Equals("Far") || Request.Params.Get("CBA").Equals("far") || Request.Params.Get("CBA").Equals("FAR"))
				{
					DatabarBarcode1.CaptionBottomAlignment = System.Drawing.StringAlignment.Far;
				}

				if (Request.Params.Get("CBA").Equals("Near") || Request.Params.Get("CBA").Equals("near") || Request.Params.Get("CBA").Equals("NEAR"))
				{
					DatabarBarcode1.CaptionBottomAlignment = System.Drawing.StringAlignment.Near;
				}
			}
			//determine the alignment of the text below the barcode
			if(Request.Params.Get("CaptionBottomAlignment") != "" && Request.Params.Get("CaptionBottomAlignment") != null)
			{
				if (Request.Params.Get("CaptionBottomAlignment").Equals("Center") || Request.Params.Get("CaptionBottomAlignment").Equals("center") || Request.Params.Get("CaptionBottomAlignment").Equals("CENTER"))
				{
					DatabarBarcode1.CaptionBottomAlignment = System.Drawing.StringAlignment.Center;
				}

				if (Request.Params.Get("CaptionBottomAlignment").Equals("Far") || Request.Params.Get("CaptionBottomAlignment").Equals("far") || Request.Params.Get("CaptionBottomAlignment").Equals("FAR"))
				{
					DatabarBarcode1.CaptionBottomAlignment = System.Drawing.StringAlignment.Far;
				}

				if (Request.Params.Get("CaptionBottomAlignment").Equals("Near") || Request.Params.Get("CaptionBottomAlignment").Equals("near") || Request.Params.Get("CaptionBottomAlignment").Equals("NEAR"))
				{
					DatabarBarcode1.CaptionBottomAlignment = System.Drawing.StringAlignment.Near;
				}
			}
			//determine character grouping
			if(Request.Params.Get("CharacterGrouping") != "" && Request.Params.Get("CharacterGrouping") != null)
			{
				// This is the second CharacterGrouping check. Because it runs after the CG block,
				// a CharacterGrouping value beats CG when both are in the request.
				DatabarBarcode1.CharacterGrouping = Request.Params.Get("CharacterGrouping");
			}
			//determine foreground color
			if(Request.Params.Get("FC") != "" && Request.Params.Get("FC") != null)
			{
				// The human-readable text colour comes from FC and then FontColor, which overrides
				// it. Both go through Color.FromName.
				DatabarBarcode1.TextFontColor = System.Drawing.Color.FromName(Request.Params.Get("FC"));
			}
			//determine foreground color
			if(Request.Params.Get("FontColor") != "" && Request.Params.Get("FontColor") != null)
			{
				DatabarBarcode1.TextFontColor = System.Drawing.Color.FromName(Request.Params.Get("FontColor"));
			}
			//determine font style
			if(Request.Params.Get("F") != "" && Request.Params.Get("F") != null)
			{
				// F and Font set the name on the control's web FontInfo, which is separate from
				// the two caption fonts handled above. Font, evaluated second, wins.
				DatabarBarcode1.Font.Name = Request.Params.Get("F");
			}
			//determine font style
			if(Request.Params.Get("Font") != "" && Request.Params.Get("Font") != null)
			{
				DatabarBarcode1.Font.Name = Request.Params.Get("Font");
			}
			//determine font size
			if(Request.Params.Get("FontSize") != "" && Request.Params.Get("FontSize") != null)
			{
				// FontUnit.Parse reads sizes such as "12pt" or "10px", or named sizes like
				// "Large". FS, checked after FontSize, wins.
				DatabarBarcode1.Font.Size = FontUnit.Parse(Request.Params.Get("FontSize"));
			}
			//determine font size
			if(Request.Params.Get("FS") != "" && Request.Params.Get("FS") != null)
			{
				DatabarBarcode1.Font.Size = FontUnit.Parse(Request.Params.Get("FS"));
			}
			//determine foreground color
			if(Request.Params.Get("BarColor") != "" && Request.Params.Get("BarColor") != null)
			{
				// The bar colour (ForeColor) comes from BarColor or BC, resolved through
				// Color.FromName, with BC applied last.
				DatabarBarcode1.ForeColor = System.Drawing.Color.FromName(Request.Params.Get("BarColor"));
			}
			//determine foreground color
			if(Request.Params.Get("BC") != "" && Request.Params.Get("BC") != null)
			{
				DatabarBarcode1.ForeColor = System.Drawing.Color.FromName(Request.Params.Get("BC"));
			}
			//determine background color
			if(Request.Params.Get("BackgroundColor") != "" && Request.Params.Get("BackgroundColor") != null)
			{
				// The background colour (BackColor) comes from BackgroundColor or BGC, with the
				// short name applied last.
				DatabarBarcode1.BackColor = System.Drawing.Color.FromName(Request.Params.Get("BackgroundColor"));
			}
			//determine background color
			if(Request.Params.Get("BGC") != "" && Request.Params.Get("BGC") != null)
			{
				DatabarBarcode1.BackColor = System.Drawing.Color.FromName(Request.Params.Get("BGC"));
			}
			//determine whether there should be the tilde characters into special characters
			if(Request.Params.Get("PT") != "" && Request.Params.Get("PT") != null)
			{
				// PT uses the nine-spelling boolean test to set ApplyTilde. Any other present
				// value, for example "N", turns it off.
				string PT;
				PT = Request.Params.Get("PT");
				if (PT.Equals("Y")||PT.Equals("Yes")||PT.Equals("True")||PT.Equals("TRUE")||PT.Equals("T")||PT.Equals("t")||PT.Equals("y")||PT.Equals("true")||PT.Equals("yes")) 
				{
					DatabarBarcode1.ApplyTilde = true;
				}
				else
				{
					DatabarBarcode1.ApplyTilde = false;
				}
			}
			//determine whether the height of the GS1 Databar should be the minimum suggested dimension
			if(Request.Params.Get("DSH") != "" && Request.Params.Get("DSH") != null)
			{
				// DSH switches DataBarSuggestedHeight with the same nine-spelling test.
				string DSH;
				DSH = Request.Params.Get("DSH");
				if (DSH.Equals("Y")||DSH.Equals("Yes")||DSH.Equals("True")||DSH.Equals("TRUE")||DSH.Equals("T")||DSH.Equals("t")||DSH.Equals("y")||DSH.Equals("true")||DSH.Equals("yes")) 
				{
					DatabarBarcode1.DataBarSuggestedHeight = true;
				}
				else
				{
					DatabarBarcode1.DataBarSuggestedHeight = false;
				}
			}
			//Determine the file format
			if(Request.Params.Get("FORMAT") != "" && Request.Params.Get("FORMAT") != null)
			{
				string FORMAT;
				FORMAT = Request.Params.Get("FORMAT");

				if (FORMAT.Equals("jpeg") || FORMAT.Equals("JPEG"))
				{	
					//Alert the control that the one bit per pixel format will not be used
					DatabarBarcode1.OneBitPerPixelImage = false;
					
					//This will force a Jpeg output file			
					System.Drawing.Imaging.ImageCodecInfo[] codecs;
					// The JPEG encoder is found by MIME type among the installed GDI+ encoders.
					// Bitmap.Save with encoder parameters takes an ImageCodecInfo rather than an
					// ImageFormat.
					codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();

					//Image Quality
					System.Drawing.Imaging.EncoderParameters encoderParameters;
					// One parameter slot is filled with Quality set to 100, the top of the 0 to
					// 100 range noted beside it.
					encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);

					System.Drawing.Imaging.EncoderParameter encoderParameter;
					encoderParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (byte)100); //0 to 100

					encoderParameters.Param[0] = encoderParameter;

					// The content type is set before any image bytes are written, so the header
					// describes the body.
					Response.ContentType ="image/jpeg";

					System.Drawing.Bitmap barcode;
					// OneBitPerPixelImage was set at the top of this branch because this call
					// produces the bitmap, and the flag has to be in place first.
					barcode = (System.Drawing.Bitmap)DatabarBarcode1.GetBitmapImageForBinaryStream();

					barcode.Save(Response.OutputStream, System.Array.Find(codecs, delegate(System.Drawing.Imaging.ImageCodecInfo codec) { return codec.MimeType == "image/jpeg"; }), encoderParameters);
					// Disposing releases the GDI+ bitmap once it has been encoded into the
					// response.
					barcode.Dispose();
				}
				else if(FORMAT.Equals("1bmp") || FORMAT.Equals("1BMP"))
				{	
					//Alert the control that the one bit per pixel format will be used
					DatabarBarcode1.OneBitPerPixelImage = true;
					
					// BMP output is encoded into a MemoryStream first and then copied to the
					// response with WriteTo. The encoder thus writes to a seekable buffer instead
					// of the forward-only Response.OutputStream.
					System.IO.MemoryStream stream;
					stream = new MemoryStream();

					System.Drawing.Bitmap barcode;
					// With OneBitPerPixelImage true, the control is asked for a one-bit-per-pixel
					// bitmap, which is then saved in BMP format.
					barcode =  (System.Drawing.Bitmap)DatabarBarcode1.GetBitmapImageForBinaryStream();

					Response.ContentType ="image/bmp";
					barcode.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
					stream.WriteTo(Response.OutputStream);
					// Both the buffer and the bitmap are released after the bytes have been copied
					// into the response.
					stream.Dispose();
					barcode.Dispose();
				}
				else
				{
					//Alert the control that the one bit per pixel format will not be used
					DatabarBarcode1.OneBitPerPixelImage = false;
					// In the GIF fallback, the flag is cleared first and the bitmap is then
					// written directly to the response with the built-in GIF encoder.
					Response.ContentType ="image/gif";
					System.Drawing.Bitmap barcode;
					barcode = (System.Drawing.Bitmap)DatabarBarcode1.GetBitmapImageForBinaryStream();

					barcode.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
					barcode.Dispose();
				}
			}
			//Determine the file format
			else if(Request.Params.Get("I") != "" && Request.Params.Get("I") != null)
			{
				// Makes the same three-way format choice as FORMAT, reached only when FORMAT is
				// absent or empty. The branches match those above apart from the parameter name.
				string FORMAT;
				FORMAT = Request.Params.Get("I");

				if (FORMAT.Equals("jpeg") || FORMAT.Equals("JPEG"))
				{
					//Alert the control that the one bit per pixel format will not be used
					DatabarBarcode1.OneBitPerPixelImage = false;

					//This will force a Jpeg output file			
					System.Drawing.Imaging.ImageCodecInfo[] codecs;
					// This JPEG path is the same as the FORMAT block: the encoder is found by MIME
					// type with quality 100.
					codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();

					//Image Quality
					System.Drawing.Imaging.EncoderParameters encoderParameters;
					encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);

					System.Drawing.Imaging.EncoderParameter encoderParameter;
					encoderParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (byte)100); //0 to 100

					encoderParameters.Param[0] = encoderParameter;

					Response.ContentType ="image/jpeg";

					System.Drawing.Bitmap barcode;
					barcode = (System.Drawing.Bitmap)DatabarBarcode1.GetBitmapImageForBinaryStream();

					barcode.Save(Response.OutputStream, System.Array.Find(codecs, delegate(System.Drawing.Imaging.ImageCodecInfo codec) { return codec.MimeType == "image/jpeg"; }), encoderParameters);
					barcode.Dispose();
				}
				else if(FORMAT.Equals("1bmp") || FORMAT.Equals("1BMP"))
				{
					//Alert the control that the one bit per pixel format will be used
					DatabarBarcode1.OneBitPerPixelImage = true;

					System.IO.MemoryStream stream;
					stream = new MemoryStream();

					System.Drawing.Bitmap barcode;
					// As in the FORMAT block, this produces a one-bit BMP buffered through a
					// MemoryStream.
					barcode = (System.Drawing.Bitmap)DatabarBarcode1.GetBitmapImageForBinaryStream();

					Response.ContentType ="image/bmp";
					barcode.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
					stream.WriteTo(Response.OutputStream);
					stream.Dispose();
					barcode.Dispose();
				}
				else
				{
					//Alert the control that the one bit per pixel format will not be used
					DatabarBarcode1.OneBitPerPixelImage = false;

					Response.ContentType ="image/gif";
					System.Drawing.Bitmap barcode;
					barcode = (System.Drawing.Bitmap)DatabarBarcode1.GetBitmapImageForBinaryStream();

					barcode.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
					barcode.Dispose();
				}
			}
			else //if no file format is given then by hte default is GIF
			{
				//Alert the control that the one bit per pixel format will not be used
				DatabarBarcode1.OneBitPerPixelImage = false;

				Response.ContentType ="image/gif";

				System.Drawing.Bitmap barcode;
				barcode = (System.Drawing.Bitmap)DatabarBarcode1.GetBitmapImageForBinaryStream();
				barcode.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
				barcode.Dispose();
			}
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event; without it the handler would
		/// never run and no image would be written. base.OnInit then raises the Init event in the
		/// normal page lifecycle.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
