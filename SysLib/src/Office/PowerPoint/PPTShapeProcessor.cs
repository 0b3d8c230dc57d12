/*
 * Walks a slide's COM shape collection, recursing into groups, and turns each shape into a
 * PPTShape plus one PPTShapeItem per displayable text line. GetShapes starts the walk with fresh
 * lists. LoadShapes reads each shape's name, id, type and placeholder type. ExtractShape then asks
 * GetExtractor for the matching extractor and converts the returned lines into items. A read
 * failure or a cancel request stops the walk and makes GetShapes return null. The extractor
 * instances are static, created once in the static constructor and shared by every processor
 * instance.
 */
using System.Collections.Generic;

namespace SysLib.Office.PowerPoint;

internal class PPTShapeProcessor
{
    /// <summary>
    /// Shape types listed by InitMatchTypes; IsSupport checks membership here, while GetExtractor
    /// makes its own decisions.
    /// </summary>
    private static List<PPTShapeType> _matchShapeTypes = new List<PPTShapeType>();
    protected internal static List<PPTShapeType> MatchShapeTypes
    {
        get { return _matchShapeTypes; }
    }

    /// <summary>
    /// True only for the types InitMatchTypes placed in the list.
    /// </summary>
    public static bool IsSupport(PPTShapeType value)
    {
        return PPTShapeProcessor._matchShapeTypes.Contains(value);
    }

    /// <summary>
    /// Clears and refills the list rather than appending, so a repeated call does not duplicate
    /// entries.
    /// </summary>
    private static void InitMatchTypes()
    {
        if (_matchShapeTypes == null)
            _matchShapeTypes = new List<PPTShapeType>();
        else
            _matchShapeTypes.Clear();

        PPTShapeType[] matchShapeTypes = 
        {
            PPTShapeType.msoGroup,
            PPTShapeType.msoAutoShape,
            PPTShapeType.msoCallout,
            PPTShapeType.msoTextBox,
            PPTShapeType.msoTextEffect,
            PPTShapeType.msoSmartArt,
            PPTShapeType.msoPlaceholder,
            PPTShapeType.msoShapeTypeMixed
        };
        _matchShapeTypes.AddRange(matchShapeTypes);
    }

    private static MediaExtractor _mediaExtractor = null;
    private static ImageExtractor _imageExtractor = null;
    private static TextFrameExtractor _textFrameExtractor = null;
    private static TitleExtractor _titleExtractor = null;
    private static OLEExtractor _oleExtractor = null;
    private static ChartExtractor _chartExtractor = null;
    private static NoneExtractor _noneExtractor = null;
    private static TableExtractor _tableExtractor = null;

    /// <summary>
    /// Creates one instance of each extractor kind; GetExtractor hands out these same instances for
    /// every shape.
    /// </summary>
    private static void InitExtractors()
    {
        _mediaExtractor = new MediaExtractor();
        _imageExtractor = new ImageExtractor();
        _textFrameExtractor = new TextFrameExtractor();
        _oleExtractor = new OLEExtractor();
        _chartExtractor = new ChartExtractor();
        _noneExtractor = new NoneExtractor();
        _titleExtractor = new TitleExtractor();
        _tableExtractor = new TableExtractor();
    }

    /// <summary>
    /// Branches are tested in order and the first match wins, so a placeholder is routed by its
    /// placeholder type. For example, msoPlaceholder with ppPlaceholderChart goes to the chart
    /// extractor before the text checks are reached. Shape types that match no branch, such as
    /// msoGroup, yield null, and ExtractShape then skips the shape.
    /// </summary>
    protected internal static PPTShapeExtractor GetExtractor(
        PPTShapeType shapeType,
        PPTPlaceholderType placeHolderType)
    {
        PPTShapeExtractor extractor = null;

        if (shapeType == PPTShapeType.msoMedia ||
            (shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderMediaClip))
        {
            extractor = _mediaExtractor;
        }
        else
        if (shapeType == PPTShapeType.msoPicture ||
            shapeType == PPTShapeType.msoLinkedPicture ||
           (shapeType == PPTShapeType.msoPlaceholder &&
            placeHolderType == PPTPlaceholderType.ppPlaceholderBitmap))
        {
            extractor = _imageExtractor;
        }
        else
        if (shapeType == PPTShapeType.msoEmbeddedOLEObject ||
            shapeType == PPTShapeType.msoLinkedOLEObject ||
            shapeType == PPTShapeType.msoOLEControlObject)
        {
            extractor = _oleExtractor;
        }
        else
        if (shapeType == PPTShapeType.msoChart ||
           (shapeType == PPTShapeType.msoPlaceholder &&
            placeHolderType == PPTPlaceholderType.ppPlaceholderChart))
        {
            extractor = _chartExtractor;
        }
        else
        if (shapeType == PPTShapeType.msoNone)
        {
            extractor = _noneExtractor;
        }
        else
        if (shapeType == PPTShapeType.msoTable ||
           (shapeType == PPTShapeType.msoPlaceholder &&
            placeHolderType == PPTPlaceholderType.ppPlaceholderTable))
        {
            extractor = _tableExtractor;
        }
        else
        if ((shapeType == PPTShapeType.msoCallout) ||
            (shapeType == PPTShapeType.msoTextBox) ||
            (shapeType == PPTShapeType.msoTextEffect) ||
            (shapeType == PPTShapeType.msoAutoShape) ||
            (shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderBody) ||
            (shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderObject) ||
            (shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderSubtitle) ||
            (shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderNone) ||
            (shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderMixed))
        {
            extractor = _textFrameExtractor;
        }
        else
        if ((shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderCenterTitle) ||
            (shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderVerticalTitle) ||
            (shapeType == PPTShapeType.msoPlaceholder &&
             placeHolderType == PPTPlaceholderType.ppPlaceholderTitle))
        {
            extractor = _titleExtractor;
        }
        else
        if (shapeType == PPTShapeType.msoSmartArt)
        {
            extractor = _textFrameExtractor;
        }


        return extractor;
    }

    /// <summary>
    /// Nulls every field, then builds the static state in a fixed order: the match list first, then
    /// one instance of each extractor.
    /// </summary>
    static PPTShapeProcessor()
    {
        _matchShapeTypes = new List<PPTShapeType>();
        _mediaExtractor = null;
        _imageExtractor = null;
        _textFrameExtractor = null;
        _titleExtractor = null;
        _oleExtractor = null;
        _chartExtractor = null;
        _noneExtractor = null;
        _tableExtractor = null;

        PPTShapeProcessor.InitMatchTypes();
        PPTShapeProcessor.InitExtractors();
    }

    /// <summary>
    /// Returns the shape's own name; the derived unique name is only recorded in uniqueNames. When
    /// the name has not been seen yet, shapeId is reset to 0 before the unique name is derived, so
    /// the caller receives 0 as the id. For a repeated name, the id read from the shape is kept. An
    /// empty name or a failed read reports hasError.
    /// </summary>
    private string GetUniqueShapeName(COMInstance oShape, List<string> uniqueNames, out long shapeId, out bool hasError)
    {
        // Starts as an error so a null or broken shape is reported as a failure.
        hasError = true;
        shapeId = 0;

        string specialShapeName = string.Empty;
        if (oShape == null || oShape.HasError == true || oShape.IsNull())
            return specialShapeName;

        string curShapeName = oShape.Read("Name", string.Empty, out hasError);
        shapeId = oShape.Read("Id", 0L, out hasError);
        if (curShapeName == string.Empty || hasError == true)
        {
            hasError = true;
            return string.Empty;
        }


        if (!uniqueNames.Contains(curShapeName))
        {
            shapeId = 0;
            specialShapeName = PPTShape.GetUniqueShapeName(curShapeName, shapeId); 
        }
        else
        {
            specialShapeName = PPTShape.GetUniqueShapeName(curShapeName, shapeId); 
        }

        uniqueNames.Add(specialShapeName);

        return curShapeName;
    }

    private bool IsValid(COMInstance inst)
    {
        if (inst == null)
            return false;

        return inst.IsValid();
    }

    private void Release(COMInstance oInst)
    {
        if (oInst != null)
            oInst.Dispose();
    }

    /// <summary>
    /// hasError stays false when the shape is invalid or no extractor matches, so such shapes are
    /// skipped without stopping the slide.
    /// </summary>
    private void ExtractShape(
        string fileName, 
        string slideName, 
        string shapeName, 
        long shapeId,
        PPTShapeType shapeType,
        PPTPlaceholderType phType,
        COMInstance oShape, 
        List<PPTShape> shapeList,
        List<PPTShapeItem> itemList,
        out bool hasError)
    {
        hasError = false;

        if (IsValid(oShape) == false)
            return;

        PPTShapeExtractor extractor = GetExtractor(shapeType, phType);

        if (hasError == false && extractor != null)
        {
            // The extractor reports its own failure through hasError, and LoadShapes treats that
            // as a reason to stop the slide.
            ShapeResult result = extractor.Extract(
                fileName,
                slideName,
                shapeName,
                shapeId,
                shapeType, 
                phType,
                oShape, 
                out hasError);
            if (hasError == false &&
                result != null && 
                result.Shape != null && 
                result.ShapeLines != null)
            {
                // A shape object returned again is not added twice.
                if (!shapeList.Contains(result.Shape))
                    shapeList.Add(result.Shape);

                if (result.ShapeLines != null && result.ShapeLines.Count > 0)
                {
                    #region 

                    List<LineInfo> lines = null;
                    // Copies the lines under a lock so the loop works on a stable snapshot.
                    lock (this)
                        lines = new List<LineInfo>(result.ShapeLines.ToArray());
                    short curLine = 0;
                    // LineIndex counts every line, including ignored ones, while DisplayLineIndex
                    // counts only non-blank lines. For example, lines "A", "  " and "B" get
                    // display indexes 0, -1 and 1. Blank lines stay in the shape's own items but
                    // are left out of itemList.
                    for (short i = 0; i < lines.Count; i++)
                    {
                        bool isIgnore = lines[i].IsIgnore;
                        if (isIgnore == false)
                        {
                            PPTShapeItem item = new PPTShapeItem();
                            item.Shape = result.Shape;
                            item.BulletType = lines[i].BulletType;
                            item.StartLineNo = lines[i].StartValue;
                            item.LineIndex = i;
                            item.Number = lines[i].Number;
                            item.IsNumbered = lines[i].IsBulletNumbered;
                            item.Text = lines[i].Text;

                            bool isEmpty = lines[i].Text.Trim() == string.Empty;

                            item.HasLineBreak = lines[i].HasLineBreak;

                            if (isEmpty == true)
                                item.DisplayLineIndex = -1;
                            else
                            {
                                item.DisplayLineIndex = curLine;
                                curLine ++;
                            }

                            item.Update();
                            if (result.Shape != null && result.Shape.ShapeItems != null)
                                result.Shape.ShapeItems.Add(item);

                            if (item.DisplayLineIndex != -1)
                                itemList.Add(item);

                        }
                    }
                    

                    #endregion
                }
            }
        }
    }

    private void LoadShapes(
        string fileName, 
        string slideName,
        COMInstance oShapes, 
        List<string> uniqueNames,
        List<PPTShape> shapeList,
        List<PPTShapeItem> itemList,
        IsCancelPPTScannningHandler isCancelMethod, 
        out bool hasError)
    {
        // Starts as an error so an invalid collection fails. A successful Count read of 0 resets
        // it and yields no shapes.
        hasError = true;

        if (IsValid(oShapes) == false)
            return;

        int count = oShapes.Read("Count", 0, out hasError);
        if (hasError == false && count > 0)
        {
            COMInstance oShape = null;
            for (int i = 0; i < count; i++)
            {
                // Cancellation is reported as an error, so GetShapes returns null.
                if (isCancelMethod != null && isCancelMethod() == true)
                {
                    hasError = true;
                    break;
                }

                oShape = oShapes.GetItem(i);

                if (IsValid(oShape) == false)
                {
                    hasError = true;
                    break;
                }

                long shapeId = 0;
                string curShapeName = this.GetUniqueShapeName(oShape, uniqueNames, out shapeId, out hasError);
                if (hasError == true)
                {
                    break;
                }

                // A type that cannot be read stops the walk instead of falling back to msoNone.
                PPTShapeType shapeType = oShape.Read("Type", PPTShapeType.msoNone, out hasError);

                if (hasError == true)
                {
                    break;
                }

                PPTPlaceholderType placeHolderType = PPTPlaceholderType.ppPlaceholderNone;
                if (shapeType == PPTShapeType.msoPlaceholder)
                {
                    COMInstance oPlaceHolder = oShape.Get("PlaceholderFormat");

                    // When PlaceholderFormat is not valid, -99 is used as the placeholder type,
                    // and hasError keeps the value from the Type read.
                    placeHolderType = (PPTPlaceholderType)(IsValid(oPlaceHolder) == false ? -99 : (int)oPlaceHolder.Read<PPTPlaceholderType>("Type", out hasError));

                    if (oPlaceHolder != null)
                        oPlaceHolder.Dispose();
                    oPlaceHolder = null;
                }

                if (shapeType == PPTShapeType.msoGroup)
                {
                    COMInstance oGroupItems = oShape.Get("GroupItems");

                    // Group members share uniqueNames and both lists, so their shapes and items
                    // appear inline at the group's position, in collection order.
                    LoadShapes(fileName, slideName, oGroupItems, uniqueNames, shapeList, itemList, isCancelMethod, out hasError);

                    if (oGroupItems != null)
                        oGroupItems.Dispose();
                    oGroupItems = null;
                }
                else
                    ExtractShape(fileName, slideName, curShapeName, shapeId, shapeType, placeHolderType, oShape, shapeList, itemList, out hasError);

                if (hasError == true)
                {
                    break;
                }

                // Released here only when the shape finished without error; after a break, the
                // shape is released after the loop instead.
                Release(oShape);
                oShape = null;
            }

            if (oShape != null)
                Release(oShape);
            oShape = null;
        }
    }

    public PPTShapes GetShapes(string fileName, string slideName, COMInstance oShapes, IsCancelPPTScannningHandler isCancelMethod, out bool hasError)
    {
        PPTShapes result = null;

        List<PPTShape> shapeList = new List<PPTShape>();
        List<PPTShapeItem> itemList = new List<PPTShapeItem>();
        List<string> uniqueNames = new List<string>();
        this.LoadShapes(fileName, slideName, oShapes, uniqueNames, shapeList, itemList, isCancelMethod, out hasError);

        // A slide that has shapes but no displayable lines also gives null.
        if (hasError == false && shapeList != null && shapeList.Count > 0 &&
            itemList != null && itemList.Count > 0)
        {
            // ShapeOrder numbers the items across all shapes of the slide: two lines in the first
            // shape and one in the second get 0, 1 and 2.
            int shapeOrder = 0;
            foreach (PPTShapeItem item in itemList)
            {
               item.ShapeOrder = shapeOrder;
               shapeOrder++;
            }

            result = new PPTShapes(shapeList, itemList);
        }

        return result;
    }
}
