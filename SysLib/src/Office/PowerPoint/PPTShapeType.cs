namespace SysLib.Office.PowerPoint
{
	/// <summary>
	/// Shape kinds with the names and values of Office's MsoShapeType, as the automation Shape.Type
	/// property returns them. msoNone (0) is the value used when the type could not be read.
	/// </summary>
	public enum PPTShapeType
	{
		msoShapeTypeMixed		= -2,
		msoNone					= 0,
		msoAutoShape			= 1,
		msoCallout				= 2,
		msoChart				= 3,
		msoGroup				= 6,
		msoEmbeddedOLEObject	= 7,
		msoLinkedOLEObject		= 10,
		msoLinkedPicture		= 11,
		msoOLEControlObject		= 12,
		msoPicture				= 13,
		msoPlaceholder			= 14,
		msoTextEffect			= 15,
		msoMedia				= 16,
		msoTextBox				= 17,
		msoTable				= 19,
		msoSmartArt				= 24
	}
}
