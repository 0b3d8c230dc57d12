/*
 * Turns a PowerPoint shape, reached through COM wrappers, into a ShapeResult made of a PPTShape
 * record of its basic properties and a list of LineInfo entries for its text. Every extractor
 * first checks the COM object, then calls the shared GetShapeProperties, and builds a result only
 * when that call reports no error and returns a shape. The media, picture, OLE, chart, table and
 * "none" extractors each emit a single ignored placeholder line. TitleExtractor instead walks the
 * shape's text frame paragraph by paragraph, reads each paragraph's bullet settings and splits its
 * text on hard returns and paragraph marks. COM objects the extractors fetch themselves are
 * disposed within the same method, while the shape passed in is not disposed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SysLib.Office.PowerPoint
{
    /// <summary>
    /// One extracted line of shape text with its bullet numbering. Placeholder lines for non-text
    /// shapes, empty segments or empty frames have IsIgnore set to true.
    /// </summary>
    internal class LineInfo
    {
        public LineInfo()
        {
        }
        public LineInfo(int start, int number, string text, PPTBulletType bulletType, bool hasLineBreak, bool hasParagraphs, bool isIgnore)
        {
            StartValue = start;
            Number = number;
            Text = text;
            BulletType = bulletType;
            HasLineBreak = hasLineBreak;
            HasParagraphs = hasParagraphs;
            IsIgnore = isIgnore;
        }

        /// <summary>
        /// True only for numbered bullets, the one case where ExtractParagraph reads StartValue and
        /// Number from the bullet; other bullet types leave both at 0.
        /// </summary>
        public bool IsBulletNumbered { get { return BulletType == PPTBulletType.ppBulletNumbered; } }

        /// <summary>
        /// Whatever ExtractBullet puts here, ExtractParagraph overwrites it with the bullet's start
        /// value, which is 0 for non-numbered bullets.
        /// </summary>
        public int StartValue = 0;
        public int Number = 0;
        public string Text = null;
        public PPTBulletType BulletType = PPTBulletType.ppBulletNone;
        /// <summary>
        /// True when a hard return or paragraph mark followed this segment in the paragraph text,
        /// which is every segment of a split paragraph except the last.
        /// </summary>
        public bool HasLineBreak = false;
        /// <summary>
        /// Set true for a paragraph that produced a single segment and false for each segment of a
        /// paragraph that was split.
        /// </summary>
        public bool HasParagraphs = false;
        /// <summary>
        /// True for placeholder lines such as "[empty]", "[none]" or "[picture]" that stand for no
        /// real text.
        /// </summary>
        public bool IsIgnore = false;
    }

    /// <summary>
    /// Result of one extraction. Extractors return null rather than a ShapeResult with null
    /// members.
    /// </summary>
    internal class ShapeResult
    {
        public PPTShape Shape = null;
        /// <summary>
        /// Never null in a returned result, but TitleExtractor can return it empty when no
        /// paragraph had a usable bullet object.
        /// </summary>
        public List<LineInfo> ShapeLines = null;
    }
    internal abstract class PPTShapeExtractor
    {
        /// <summary>
        /// Returns null with hasError false when the shape type is msoNone or unsupported, and null
        /// with hasError true when a COM access fails.
        /// </summary>
        public abstract ShapeResult Extract(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError);

        /// <summary>
        /// A wrapper counts as usable only when it is non-null and its own IsValid check passes.
        /// </summary>
        protected bool IsValid(COMInstance inst)
        {
            if (inst == null)
                return false;

            return inst.IsValid();
        }
        protected void Release(COMInstance oInst)
        {
            if (oInst != null)
                oInst.Dispose();
        }
        /// <summary>
        /// Builds the PPTShape record with empty Text. msoNone and unsupported types return null
        /// without an error, so callers skip them quietly. An invalid COM object or a failed read
        /// of Visible returns null with hasError true. The type checks run before the validity
        /// check, so an invalid object of an unsupported type is not reported here.
        /// </summary>
        protected PPTShape GetShapeProperties(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError)
        {
            hasError = false;

            PPTShape Shape = null;

            if (shapeType == PPTShapeType.msoNone)
                return Shape;

            if (PPTShapeProcessor.IsSupport(shapeType) == false)
                return Shape;

            if (IsValid(oShape) == false)
            {
                hasError = true;
                return Shape;
            }

            // true is passed as the read's default. hasError comes from this read, and on failure
            // Shape stays null and the flag goes back to the caller.
            bool Visible = oShape.Read<Boolean>("Visible", true, out hasError);
            if (hasError == false)
            {
                Shape = new PPTShape()
                {
                    FileName = fileName,
                    SlideName = slideName,
                    ActualShapeName = shapeName,
                    ShapeName = shapeName,
                    ShapeId = shapeId,
                    Text = string.Empty,
                    Visible = Visible,
                    ShapeType = shapeType,
                    PlaceHolderType = placeholderType
                };
            }

            return Shape;
        }
    }

    /// <summary>
    /// Produces one ignored "[none]" line, so the shape is still returned, with a line list of
    /// exactly one entry.
    /// </summary>
    internal class NoneExtractor : PPTShapeExtractor
    {
        public override ShapeResult Extract(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError)
        {
            ShapeResult shapeResult = null;
            hasError = false;

            // Runs before GetShapeProperties, so an invalid object is reported as an error even
            // for an unsupported type, which GetShapeProperties alone would skip without error;
            // the other placeholder extractors share this order.
            if (IsValid(oShape) == false)
            {
                hasError = true;
                return shapeResult;
            }

            PPTShape shape = GetShapeProperties(fileName, slideName, shapeName, shapeId, shapeType, placeholderType, oShape
                , out hasError);
            // shape can be null with no error for msoNone or unsupported types; the result then
            // stays null and the caller sees no error.
            if (hasError == false && shape != null)
            {
                shapeResult = new ShapeResult();

                shapeResult.Shape = shape;
                shapeResult.Shape.Text = string.Empty;
                shapeResult.ShapeLines = new List<LineInfo>();
                shapeResult.ShapeLines.Add(new LineInfo(0, 0, "[none]", PPTBulletType.ppBulletNone, false, false, true));
            }

            return shapeResult;
        }
    }
    /// <summary>
    /// Same steps as NoneExtractor, differing only in the "[media]" placeholder text.
    /// </summary>
    internal class MediaExtractor : PPTShapeExtractor
    {
        public override ShapeResult Extract(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError)
        {
            ShapeResult shapeResult = null;
            hasError = false;

            if (IsValid(oShape) == false)
            {
                hasError = true;
                return shapeResult;
            }

            PPTShape shape = GetShapeProperties(fileName, slideName, shapeName, shapeId, shapeType, placeholderType, oShape
                , out hasError);
            if (hasError == false && shape != null)
            {
                shapeResult = new ShapeResult();

                shapeResult.Shape = shape;
                shapeResult.Shape.Text = string.Empty;
                shapeResult.ShapeLines = new List<LineInfo>();
                shapeResult.ShapeLines.Add(new LineInfo(0, 0, "[media]", PPTBulletType.ppBulletNone, false, false, true));
            }

            return shapeResult;
        }
    }
    /// <summary>
    /// Same steps as NoneExtractor, with "[picture]" as the placeholder text.
    /// </summary>
    internal class ImageExtractor : PPTShapeExtractor
    {
        public override ShapeResult Extract(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError)
        {
            ShapeResult shapeResult = null;
            hasError = false;

            if (IsValid(oShape) == false)
            {
                hasError = true;
                return shapeResult;
            }

            PPTShape shape = GetShapeProperties(fileName, slideName, shapeName, shapeId, shapeType, placeholderType, oShape
                , out hasError);
            if (hasError == false && shape != null)
            {
                shapeResult = new ShapeResult();

                shapeResult.Shape = shape;
                shapeResult.Shape.Text = string.Empty;
                shapeResult.ShapeLines = new List<LineInfo>();
                shapeResult.ShapeLines.Add(new LineInfo(0, 0, "[picture]", PPTBulletType.ppBulletNone, false, false, true));
            }

            return shapeResult;
        }
    }
    /// <summary>
    /// Same steps as NoneExtractor, with "[OLE]" as the placeholder text.
    /// </summary>
    internal class OLEExtractor : PPTShapeExtractor
    {
        public override ShapeResult Extract(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError)
        {
            ShapeResult shapeResult = null;
            hasError = false;

            if (IsValid(oShape) == false)
            {
                hasError = true;
                return shapeResult;
            }

            PPTShape shape = GetShapeProperties(fileName, slideName, shapeName, shapeId, shapeType, placeholderType, oShape
                , out hasError);
            if (hasError == false && shape != null)
            {
                shapeResult = new ShapeResult();

                shapeResult.Shape = shape;
                shapeResult.Shape.Text = string.Empty;
                shapeResult.ShapeLines = new List<LineInfo>();
                shapeResult.ShapeLines.Add(new LineInfo(0, 0, "[OLE]", PPTBulletType.ppBulletNone, false, false, true));
            }
            return shapeResult;
        }
    }
    /// <summary>
    /// Same steps as NoneExtractor, with "[chart]" as the placeholder text.
    /// </summary>
    internal class ChartExtractor : PPTShapeExtractor
    {
        public override ShapeResult Extract(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError)
        {
            ShapeResult shapeResult = null;
            hasError = false;

            if (IsValid(oShape) == false)
            {
                hasError = true;
                return shapeResult;
            }

            PPTShape shape = GetShapeProperties(fileName, slideName, shapeName, shapeId, shapeType, placeholderType, oShape
                , out hasError);
            if (hasError == false && shape != null)
            {
                shapeResult = new ShapeResult();

                shapeResult.Shape = shape;
                shapeResult.Shape.Text = string.Empty;
                shapeResult.ShapeLines = new List<LineInfo>();
                shapeResult.ShapeLines.Add(new LineInfo(0, 0, "[chart]", PPTBulletType.ppBulletNone, false, false, true));
            }

            return shapeResult;
        }
    }
    /// <summary>
    /// Same steps as NoneExtractor, with "[table]" as the placeholder text; cell text is not read.
    /// </summary>
    internal class TableExtractor : PPTShapeExtractor
    {
        public override ShapeResult Extract(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError)
        {
            ShapeResult shapeResult = null;
            hasError = false;

            if (IsValid(oShape) == false)
            {
                hasError = true;
                return shapeResult;
            }

            PPTShape shape = GetShapeProperties(fileName, slideName, shapeName, shapeId, shapeType, placeholderType, oShape
                , out hasError);
            if (hasError == false && shape != null)
            {
                shapeResult = new ShapeResult();

                shapeResult.Shape = shape;
                shapeResult.Shape.Text = string.Empty;
                shapeResult.ShapeLines = new List<LineInfo>();
                shapeResult.ShapeLines.Add(new LineInfo(0, 0, "[table]", PPTBulletType.ppBulletNone, false, false, true));
            }
            return shapeResult;
        }
    }

    /// <summary>
    /// Extracts the text of a shape that has a text frame as one LineInfo per segment of each
    /// paragraph, carrying that paragraph's bullet type and numbering.
    /// </summary>
    internal class TitleExtractor : PPTShapeExtractor
    {
        /// <summary>
        /// Index 0 and index 1 are also referenced separately when testing for a trailing break.
        /// </summary>
        private readonly string[] LINEBREAKS = new string[]{"\u000b"/* Hard return */,"\r"/* Paragraph Mark */};
        /// <summary>
        /// Splits one paragraph's text into LineInfo entries, and null text gives null. Line feeds
        /// are removed first, then the text is split on LINEBREAKS with empty segments kept. For
        /// example, "A\vB\r" splits into "A", "B" and "", which gives three lines numbered 1 to 3.
        /// "A" and "B" have HasLineBreak true, and the last is an ignored "[empty]" line with
        /// HasLineBreak false.
        /// </summary>
        private LineInfo[] ExtractBullet(COMInstance oBulletObj, PPTBulletType bulletType, string lineText, int lineIndex, out bool hasError)
        {
            hasError = false;

            LineInfo[] lineInfo = null;

            if (lineText == null)
                return lineInfo;

            // Line feeds are dropped rather than treated as breaks, so "A\r\nB" becomes "A\rB" and
            // splits into just "A" and "B".
            string text = lineText.Replace("\n", string.Empty);

            // StringSplitOptions.None keeps empty segments, so consecutive or trailing breaks turn
            // into "[empty]" lines below.
            string[] splitText = text.Split(LINEBREAKS, StringSplitOptions.None);
            if (splitText == null)
            {
                hasError = false;
                return lineInfo;
            }

            if (splitText.Length <= 0)
            {
                int start = 0;
                int number = 0;
                bool hasParagraphs = true;
                bool hasLineBreak = false;
                bool isIgnore = (splitText[0] != null && splitText[0].Length > 0) ? false : true;

                lineInfo = new LineInfo[] { new LineInfo(start, number, text, bulletType,
                    hasLineBreak, hasParagraphs, isIgnore) };
            }
            else if (splitText.Length == 1)
            {
                // These start and number values are provisional, because ExtractParagraph
                // overwrites both on every returned line with the values read from the bullet.
                int start = 1;
                int number = lineIndex + 1;
                bool hasParagraphs = true;
                bool hasLineBreak = (text.EndsWith(LINEBREAKS[0]) || lineText.EndsWith(LINEBREAKS[1]) == true) ? true : false;
                // An empty paragraph gives one ignored line that keeps its empty text, unlike the
                // "[empty]" placeholder used for empty segments in the branch below.
                bool isIgnore = (text != null && text.Length > 0) ? false : true;

                lineInfo = new LineInfo[] { new LineInfo(start, number, text, bulletType,
                    hasLineBreak, hasParagraphs, isIgnore) };
            }
            else
            {
                // With two or more segments, each one becomes its own line, numbered by position
                // from 1, and all of them have HasParagraphs false.
                List<LineInfo> lines = new List<LineInfo>();

                bool hasParagraphs = false;
                bool hasLineBreak = false;
                bool isIgnore = false;
                string line = string.Empty;
                int start = 1;
                int index = 1;

                foreach (string splitLine in splitText)
                {
                    // Empty segments are replaced by "[empty]" and marked IsIgnore, so the number
                    // of lines still equals the number of segments.
                    if (splitLine != null && splitLine != string.Empty)
                    {
                        line = splitLine;
                        isIgnore = false;
                    }
                    else
                    {
                        line = "[empty]";
                        isIgnore = true;
                    }

                    // Only the last segment has no separator after it, so it alone gets
                    // HasLineBreak false.
                    if (index < splitText.Count())
                        hasLineBreak = true;
                    else
                        hasLineBreak = false;

                    lines.Add(new LineInfo(start, index, line, bulletType, hasLineBreak, hasParagraphs, isIgnore));

                    index++;
                }

                lineInfo = lines.ToArray();

                lines.Clear();
                lines = null;
            }

            return lineInfo;
        }
        /// <summary>
        /// Fetches the paragraph at the 0-based lineIndex from the paragraphs range, then its
        /// ParagraphFormat and Bullet, and returns that paragraph's lines from ExtractBullet
        /// stamped with the bullet's StartValue and Number. Each failing step disposes the objects
        /// already obtained and returns null. Because hasError is then set, the caller stops
        /// reading paragraphs.
        /// </summary>
        private LineInfo[] ExtractParagraph(COMInstance oParagraphs, int lineIndex, out bool hasError)
        {
            LineInfo[] lineInfo = null;
            hasError = false;

            COMInstance oParagraph = null;
            COMInstance oParagraphFormat = null;
            COMInstance oBullet = null;

            string text = string.Empty;
            PPTBulletType bulletType = PPTBulletType.ppBulletNone;

            if (IsValid(oParagraphs) == false)
            {
                hasError = true;
                return lineInfo;
            }

            // lineIndex + 1 turns the caller's 0-based loop index into the 1-based index
            // PowerPoint collections use, so loop index 0 asks for paragraph 1.
            oParagraph = oParagraphs.Call("Paragraphs", lineIndex + 1, -1);
            if (IsValid(oParagraph) == false)
            {
                if (oParagraph != null)
                    oParagraph.Dispose();

                oParagraph = null;

                hasError = true;
                return lineInfo;
            }

            // On a failed read, oParagraphFormat is still null here, so only oParagraph is
            // actually released.
            text = oParagraph.Read<string>("Text", string.Empty, out hasError);
            if (hasError == true)
            {
                if (oParagraphFormat != null)
                    oParagraphFormat.Dispose();

                oParagraphFormat = null;

                if (oParagraph != null)
                    oParagraph.Dispose();

                oParagraph = null;

                return lineInfo;
            }

            oParagraphFormat = oParagraph.Get("ParagraphFormat");
            if (IsValid(oParagraphFormat) == false)
            {
                if (oParagraphFormat != null)
                    oParagraphFormat.Dispose();

                oParagraphFormat = null;

                if (oParagraph != null)
                    oParagraph.Dispose();

                oParagraph = null;

                hasError = true;
                return lineInfo;
            }

            // A missing or invalid bullet is not an error, but the paragraph then yields no lines.
            // Its text is still part of the shape's Text yet absent from ShapeLines.
            oBullet = oParagraphFormat.Get("Bullet");
            if (IsValid(oBullet))
            {
                // A failed read of Visible aborts the paragraph after releasing all three objects.
                bool bBulletVisible = oBullet.Read<Boolean>("Visible", out hasError);
                if (hasError == true)
                {
                    if (oBullet != null)
                        oBullet.Dispose();

                    oBullet = null;

                    if (oParagraphFormat != null)
                        oParagraphFormat.Dispose();

                    oParagraphFormat = null;

                    if (oParagraph != null)
                        oParagraph.Dispose();

                    oParagraph = null;
                    return lineInfo;
                }

                bulletType = oBullet.Read<PPTBulletType>("Type", PPTBulletType.ppBulletNone, out hasError);

                int startValue = 0, number = 0;
                // StartValue and Number are read only for numbered bullets, each with 1 as its
                // read default. Other bullet types keep 0 for both, as does a failed Type read.
                if (bulletType == PPTBulletType.ppBulletNumbered && hasError == false)
                {
                    startValue = oBullet.Read<int>("StartValue", 1, out hasError);
                    number = oBullet.Read<int>("Number", 1, out hasError);
                }

                // Handles a failed Type read and a failed numbering read alike, with the same
                // release-and-return sequence as above.
                if (hasError == true)
                {
                    if (oBullet != null)
                        oBullet.Dispose();

                    oBullet = null;

                    if (oParagraphFormat != null)
                        oParagraphFormat.Dispose();

                    oParagraphFormat = null;

                    if (oParagraph != null)
                        oParagraph.Dispose();

                    oParagraph = null;

                    return lineInfo;
                }

                lineInfo = ExtractBullet(oBullet, bulletType, text, lineIndex, out hasError);
                // Every line of the paragraph gets the same StartValue and Number, so segments
                // split off by hard returns share the paragraph's numbering.
                if (lineInfo != null && lineInfo.Length > 0)
                {
                    for (int i = 0; i < lineInfo.Length; i++)
                    {
                        lineInfo[i].StartValue = startValue;
                        lineInfo[i].Number = number;
                    }
                }
            }
            else
            {
                // A paragraph whose bullet object cannot be obtained is skipped without an error;
                // its objects are released below, as on the other paths.
                hasError = false;
            }


            // Release accepts null, so this cleanup serves both the bullet and no-bullet paths,
            // including a bullet object that is non-null but invalid.
            Release(oBullet);
            oBullet = null;

            Release(oParagraphFormat);
            oParagraphFormat = null;

            Release(oParagraph);
            oParagraph = null;

            return lineInfo;
        }
        /// <summary>
        /// Reads HasTextFrame, then TextFrame, HasText, TextRange and the full Text, and picks one
        /// of three outcomes. Text in the frame gives lines paragraph by paragraph, a frame without
        /// text gives one ignored "[empty]" line, and a shape without a frame gives one ignored
        /// "[none]" line. Any other combination, or any error, leaves lines null, and the method
        /// then returns null.
        /// </summary>
        public override ShapeResult Extract(string fileName, string slideName, string shapeName, long shapeId, PPTShapeType shapeType, PPTPlaceholderType placeholderType, COMInstance oShape, out bool hasError)
        {
            ShapeResult shapeResult = null;
            hasError = false;

            if (IsValid(oShape) == false)
            {
                hasError = true;
                return shapeResult;
            }

            PPTShape shape = GetShapeProperties(fileName, slideName, shapeName, shapeId, shapeType, placeholderType, oShape
                , out hasError);
            if (hasError == false && shape != null)
            {
                // A failed read returns before any COM object has been fetched, so there is
                // nothing to release.
                bool hasTextFrame = oShape.Read<bool>("HasTextFrame", false, out hasError);
                if (hasError == true)
                    return shapeResult;

                // The frame is fetched only when the shape reports one; otherwise oTextFrame stays
                // null and every later IsValid test treats it as absent.
                COMInstance oTextFrame = (hasTextFrame ? oShape.Get("TextFrame") : null);

                bool hasText = (IsValid(oTextFrame)) ? oTextFrame.Read<Boolean>("HasText", false, out hasError) : false;

                COMInstance oTextRange = (IsValid(oTextFrame) ? oTextFrame.Get("TextRange") : null);

                // Text is read only when HasText is true; otherwise it stays empty, and Shape.Text
                // receives that empty string.
                string text = (IsValid(oTextRange) && hasText) ? oTextRange.Read<string>("Text", string.Empty, out hasError) : string.Empty;

                List<LineInfo> lines = null;

                // A failed HasText read leaves hasText false and skips the Text read, so hasError
                // stays true. A failed Text read sets it too, and either failure rules out all
                // three branches.
                if (hasError == false && hasTextFrame == true && hasText == true
                    && IsValid(oTextFrame) && IsValid(oTextRange))
                {
                    // The range returned here is counted for the loop and then passed to
                    // ExtractParagraph, which picks single paragraphs out of it.
                    COMInstance oParagraphs = ((IsValid(oTextRange)) ? oTextRange.Call("Paragraphs", -1, -1) : null);

                    // An invalid paragraphs range gives a count of 0 without an error. lines then
                    // stays null, so the method returns null with hasError false.
                    int numberOfParagraph = (IsValid(oParagraphs)) ? oParagraphs.Read<int>("Count", out hasError) : 0;
                    if (hasError == false)
                    {
                        if (numberOfParagraph > 0)
                        {
                            LineInfo[] extractLines = null;
                            lines = new List<LineInfo>();

                            // For example, a Count of 3 makes ExtractParagraph request paragraphs
                            // 1, 2 and 3.
                            for (int i = 0; i < numberOfParagraph; i++)
                            {
                                extractLines = ExtractParagraph(oParagraphs, i, out hasError);
                                // The first failing paragraph stops the loop with hasError true,
                                // and no result is built from the lines gathered so far.
                                if (hasError == true)
                                    break;

                                // Null comes back for a paragraph without a usable bullet object,
                                // and such a paragraph adds nothing.
                                if (extractLines != null)
                                {
                                    foreach (var line in extractLines)
                                    {
                                        if (line == null)
                                            continue;

                                        lines.Add(line);
                                    }
                                }
                            }
                        }
                    }

                    if (oParagraphs != null)
                        oParagraphs.Dispose();
                }
                else if (hasError == false && hasTextFrame == true && hasText == false)
                {
                    // Also reached when the shape reports a frame that cannot be obtained, since
                    // hasText then stays false.
                    lines = new List<LineInfo>();
                    lines.Add(new LineInfo(0, 0, "[empty]", PPTBulletType.ppBulletNone, false, false, true));
                }
                else if (hasError == false && hasTextFrame == false && hasText == false)
                {
                    // Reached only when the shape reports no text frame; hasText is then false
                    // because no frame was fetched.
                    lines = new List<LineInfo>();
                    lines.Add(new LineInfo(0, 0, "[none]", PPTBulletType.ppBulletNone, false, false, true));
                }

                // The text range and frame are released on every path past the HasTextFrame read,
                // whether or not a result is built.
                if (oTextRange != null)
                    oTextRange.Dispose();

                oTextRange = null;

                if (oTextFrame != null)
                    oTextFrame.Dispose();

                oTextFrame = null;

                // A result needs no error and a non-null line list; the shape test repeats the
                // outer one.
                if (hasError == false && shape != null && lines != null)
                {
                    shapeResult = new ShapeResult();

                    shapeResult.Shape = shape;
                    // Shape.Text keeps the whole text range as read, breaks included, whereas
                    // ShapeLines holds the split segments with placeholders for empty ones.
                    shapeResult.Shape.Text = text;
                    shapeResult.ShapeLines = lines;
                }
            }
            return shapeResult;
        }
    }
}
