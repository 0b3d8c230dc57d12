/*
 * Reads the text of a shape's text frame paragraph by paragraph and turns it into LineInfo records
 * for the shape. Extract reads the shape's basic properties, checks HasTextFrame and HasText, then
 * calls ExtractParagraph for each paragraph. ExtractParagraph reads the paragraph's text and
 * bullet format and passes the text to one of three builders chosen by bullet type. Intermediate
 * COM objects are disposed as each method finishes with them. A failed read stops the paragraph
 * loop and leaves the shape without a result.
 */
using System;
using System.Collections.Generic;

namespace SysLib.Office.PowerPoint;

internal class TextFrameExtractor : PPTShapeExtractor
{
    #region 

    /// <summary>
    /// Vertical tab and carriage return are the characters treated as line ends inside paragraph
    /// text.
    /// </summary>
    private string[] LINEBREAKS = new string[] { "\u000B", "\r" };

    #endregion

    #region Methods

    /// <summary>
    /// Used for paragraphs whose bullet type is neither numbered, unnumbered nor picture. Newlines
    /// are removed first, then the text is split at vertical tabs and carriage returns. A text with
    /// no separator becomes one paragraph line. Otherwise each piece becomes its own non-paragraph
    /// line, and empty pieces are shown as "[empty]" and flagged empty. For "A\vB\r" the pieces are
    /// "A", "B" and "", giving lines A, B and [empty].
    /// </summary>
    private LineInfo[] ExtractNoneBullet(
        COMInstance oBulletObj,
        PPTBulletType bulletType, 
        string lineText,
        int lineIndex, 
        out bool hasError)
    {
        hasError = false;

        LineInfo[] lines = null;

        if (lineText == null)
            return lines;

        string lineOne = lineText.Replace("\n", string.Empty);
        string[] splitLines = lineOne.Split(LINEBREAKS, StringSplitOptions.None);
        if (splitLines == null)
        {
            hasError = false;
            return lines;
        }

        if (splitLines.Length <= 0)
        {
            #region One Line

            int lineNumber = 0;
            int startLineNo = 0;
            bool isParagraph = true;
            bool hasLineBreaks = false;
            bool isEmpty = lineOne == null || lineOne.Length == 0;
            lines = new LineInfo[] 
            { 
                new LineInfo(lineNumber, startLineNo, lineOne, bulletType, hasLineBreaks, isParagraph, isEmpty)
            };

            #endregion
        }
        else if (splitLines.Length == 1)
        {
            #region One Line

            int lineNumber = 0;
            int startLineNo = 0;
            bool isParagraph = true;
            bool hasLineBreaks = (lineOne.EndsWith(LINEBREAKS[0]) || lineOne.EndsWith(LINEBREAKS[1]));
            bool isEmpty = splitLines[0] == null || splitLines[0].Length == 0;
            lines = new LineInfo[]
            {
                new LineInfo(lineNumber, startLineNo, lineOne, bulletType, hasLineBreaks, isParagraph, isEmpty)
            };

            #endregion
        }
        else
        {
            #region Split Other

            List<LineInfo> rseLines = new List<LineInfo>();

            bool isParagraph = false;
            bool hasLineBreaks = false;
            bool isEmpty = false;
            string newText = string.Empty;
            // Every piece gets line number 0 and start 0, so only its position in the array tells
            // pieces apart.
            int lineNumber = 0;
            int startLineNo = 0;

            for (int i = 0; i < splitLines.Length; i++)
            {
                string split = splitLines[i];
                string splitNext = (i + 1 < splitLines.Length ? splitLines[i + 1] : string.Empty);
                if (split != null && split != string.Empty)
                    newText = split;
                else
                    newText = "[empty]";

                if (splitNext != null && splitNext.Length > 0)
                    hasLineBreaks = splitNext.EndsWith(LINEBREAKS[0]) ||
                                    splitNext.EndsWith(LINEBREAKS[1]);
                else
                    hasLineBreaks = false;

                isEmpty = split == null || split.Length == 0;

                rseLines.Add(new LineInfo(lineNumber, startLineNo, newText, bulletType,
                    hasLineBreaks, isParagraph, isEmpty));
            }

            lines = rseLines.ToArray();
            rseLines.Clear();
            rseLines = null;

            #endregion
        }

        return lines;
    }

    /// <summary>
    /// Unnumbered and picture-bullet paragraphs stay a single line that carries the full text,
    /// without splitting.
    /// </summary>
    private LineInfo[] ExtractUnNumberedBullet(
        COMInstance oBulletObj,
        PPTBulletType bulletType,
        string lineText,
        int lineIndex,
        out bool hasError)
    {
        hasError = false;

        LineInfo[] lines = null;

        if (lineText == null)
            return lines;

        int lineNumber = 0;
        int startLineNo = 0;
        bool isParagraph = true;
        bool hasLineBreaks = lineText.EndsWith(LINEBREAKS[0]) ||
                             lineText.EndsWith(LINEBREAKS[1]);
        bool isEmpty = lineText == null || lineText.Length == 0;

        lines = new LineInfo[]
        {
            new LineInfo(lineNumber, startLineNo, lineText, bulletType, hasLineBreaks, isParagraph, isEmpty)
        };
        hasError = false;

        return lines;
    }

    /// <summary>
    /// Reads StartValue and Number from the bullet. A failed read returns null with hasError set,
    /// which stops Extract's paragraph loop.
    /// </summary>
    private LineInfo[] ExtractNumberedBullet(
        COMInstance oBulletObj,
        PPTBulletType bulletType,
        string lineText,
        int lineIndex,
        out bool hasError)
    {
        hasError = false;

        LineInfo[] lines = null;

        if (lineText == null)
            return lines;

        int lineNumber = oBulletObj.Read("StartValue", 1, out hasError);
        if (hasError)
            return lines;

        int startLineNo = oBulletObj.Read("Number", 1, out hasError);
        if (hasError)
            return lines;

        bool isParagraph = true;
        bool hasLineBreaks = lineText.EndsWith(LINEBREAKS[0]) ||
                             lineText.EndsWith(LINEBREAKS[1]);
        bool isEmpty = lineText == null || lineText.Length == 0;

        lines = new LineInfo[]
        {
            new LineInfo(lineNumber, startLineNo, lineText, bulletType, hasLineBreaks, isParagraph, isEmpty)
        };

        return lines;
    }

    /// <summary>
    /// Asks for paragraph lineIndex + 1 because the PowerPoint Paragraphs collection is 1-based.
    /// When the paragraph format has no valid Bullet object, no lines are produced and no error is
    /// reported, so that paragraph contributes nothing.
    /// </summary>
    private LineInfo[] ExtractParagraph(COMInstance oParagraphs, int lineIndex, out bool hasError)
    {
        LineInfo[] res = null;

        hasError = false;
        COMInstance oParagraph = null;
        COMInstance oBullet = null;
        COMInstance oParagraphFormat = null;

        string text = string.Empty;
        PPTBulletType bulletType = PPTBulletType.ppBulletNone;

        if (IsValid(oParagraphs) == false)
        {
            hasError = true;
            return res;
        }

        oParagraph = oParagraphs.Call("Paragraphs", lineIndex + 1, -1);
        if (IsValid(oParagraph) == false)
        {
            Release(oParagraph);
            oParagraph = null;
            hasError = true;
            return res;
        }

        text = oParagraph.Read("Text", string.Empty, out hasError);
        if (hasError == true)
        {
            if (oBullet != null) oBullet.Dispose();
            oBullet = null; if (oParagraph != null) oParagraph.Dispose();
            oParagraph = null;



            return res;
        }

        oParagraphFormat = oParagraph.Get("ParagraphFormat");
        if (IsValid(oParagraphFormat) == false)
        {
            Release(oParagraphFormat);
            oParagraphFormat = null;
            Release(oBullet);
            oBullet = null;
            Release(oParagraph);
            oParagraph = null;
            hasError = true;
            return res;
        }

        oBullet = oParagraphFormat.Get("Bullet");
        if (IsValid(oBullet) == true)
        {
            // Visible is read only to detect a failing bullet object; its value does not affect
            // which builder runs.
            bool visible = oBullet.Read<bool>("Visible", out hasError);
            if (hasError == true)
            {
                Release(oBullet);
                oBullet = null;
                Release(oParagraphFormat);
                oParagraphFormat = null;

                if (oBullet != null) oBullet.Dispose();
                oBullet = null; if (oParagraph != null) oParagraph.Dispose();
                oParagraph = null;



                return res;
            }

            bulletType = oBullet.Read("Type", PPTBulletType.ppBulletNone, out hasError);
            if (hasError == true)
            {
                Release(oBullet);
                oBullet = null;
                Release(oParagraphFormat);
                oParagraphFormat = null;

                if (oBullet != null) oBullet.Dispose();
                oBullet = null; if (oParagraph != null) oParagraph.Dispose();
                oParagraph = null;



                return res;
            }

            // Numbered bullets keep their numbering values, unnumbered and picture bullets keep
            // the text whole, and any other type, including ppBulletNone, is split into lines.
            if (bulletType == PPTBulletType.ppBulletNumbered)
                res = ExtractNumberedBullet(oBullet, 
                    bulletType,
                    text,
                    lineIndex,
                    out hasError);
            else
            if (bulletType == PPTBulletType.ppBulletUnnumbered ||
                bulletType == PPTBulletType.ppBulletPicture)
                res = ExtractUnNumberedBullet(oBullet, 
                    bulletType,
                    text,
                    lineIndex,
                    out hasError);
            else
                res = ExtractNoneBullet(oBullet, 
                    bulletType,
                    text,
                    lineIndex,
                    out hasError);

        }
        else
        {
            hasError = false;
        }

        Release(oBullet);
        oBullet = null;

        Release(oParagraphFormat);
        oParagraphFormat = null;


        Release(oParagraph);
        oParagraph = null;

        return res;
    }

    /// <summary>
    /// Returns null with hasError set when the shape or its properties cannot be read. A shape with
    /// text gets lines from its paragraphs. A text frame without text gets a single "[empty]" line,
    /// and a shape without a text frame gets a single "[none]" line.
    /// </summary>
    public override ShapeResult Extract(
        string fileName, 
        string slideName,
        string shapeName,
        long shapeId,
        PPTShapeType shapeType, 
        PPTPlaceholderType placeholderType,
        COMInstance oShape, 
        out bool hasError)
    {
        ShapeResult result = null;

        hasError = false;

        if (IsValid(oShape) == false)
        {
            hasError = true;
            return result;
        }

        PPTShape shape = GetShapeProperties(
            fileName, 
            slideName,
            shapeName,
            shapeId,
            shapeType,
            placeholderType,
            oShape, 
            out hasError);

        if (hasError == false && shape != null)
        {
            // A failure here returns before any text objects have been obtained.
            bool hasTextFrame = oShape.Read("HasTextFrame", false, out hasError);
            if (hasError == true)
                return result;

            COMInstance oTextFrame = 
                (hasTextFrame == false ? null : 
                    oShape.Get("TextFrame"));

            bool hasText = (IsValid(oTextFrame) == false ? false : 
                oTextFrame.Read("HasText", false, out hasError));

            COMInstance oTextRange = (IsValid(oTextFrame) == false ? null :
                oTextFrame.Get("TextRange"));
            // The whole text is kept for the shape's Text property, alongside the per-paragraph
            // lines.
            string text = (IsValid(oTextRange) == false || hasText == false ?
                string.Empty : 
                oTextRange.Read("Text", string.Empty, out hasError));

            List<LineInfo> lines = null;

            if (hasError == false && 
                hasTextFrame == true && 
                hasText == true && 
                IsValid(oTextFrame) && 
                IsValid(oTextRange))
            {
                // Passing -1, -1 requests the range covering all paragraphs; its Count drives the
                // loop.
                COMInstance oParagraphs = (IsValid(oTextRange) == false ? null : oTextRange.Call("Paragraphs", -1, -1));

                int countParagraphs = (IsValid(oParagraphs) == false ? 0 : oParagraphs.Read<int>("Count", out hasError));
                // If the paragraph count is zero or cannot be read, lines stays null and no result
                // is produced, even though the shape has text.
                if (hasError == false && countParagraphs > 0)
                {
                    LineInfo[] extractedLines = null;
                    lines = new List<LineInfo>();
                    for (int i = 0; i < countParagraphs; i++)
                    {
                        extractedLines = ExtractParagraph(oParagraphs, i, out hasError);
                        // One failing paragraph discards the whole shape: the error propagates and
                        // no result is built.
                        if (hasError == true)
                            break;

                        if (extractedLines != null)
                        {
                            foreach (LineInfo l in extractedLines)
                            {
                                if (l != null)
                                    lines.Add(l);
                            }
                        }
                    }
                }

                // Disposed whether or not the loop stopped early.
                if (oParagraphs != null) oParagraphs.Dispose();

            }
            else
            if (hasError == false && 
                hasTextFrame == true &&
                hasText == false)
            {
                lines = new List<LineInfo>();
                lines.Add(new LineInfo(0, 0, "[empty]", 
                    PPTBulletType.ppBulletNone, false, false, false));
            }
            else
            if (hasError == false && 
                hasTextFrame == false &&
                hasText == false)
            {
                lines = new List<LineInfo>();
                lines.Add(new LineInfo(0, 0, "[none]",
                    PPTBulletType.ppBulletNone, false, false, false));
            }

            if (oTextRange != null)
                oTextRange.Dispose();
            oTextRange = null;

            if (oTextFrame != null)
                oTextFrame.Dispose();
            oTextFrame = null;

            // Built only when lines were produced and no read failed along the way.
            if (hasError == false && shape != null && lines != null)
            {
                result = new ShapeResult();
                result.Shape = shape;
                result.Shape.Text = text;
                result.ShapeLines = lines;
            }
        }



        return result;
    }

    #endregion
}
