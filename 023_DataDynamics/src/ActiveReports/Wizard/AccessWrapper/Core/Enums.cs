namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Core
{
	/// <summary>Values of an Access section's ForceNewPage.</summary>
	public enum ControlForceNewPage : byte
	{
		None = 0,
		BeforeSection = 1,
		AfterSection = 2,
		BeforeAndAfterSections = 3
	}

	/// <summary>Values of an Access text box's RunningSum.</summary>
	public enum RunningCollectionValues : byte
	{
		No = 0,
		Group = 1,
		All = 2
	}

	/// <summary>Values of an Access control's TextAlign.</summary>
	public enum TextAlign : byte
	{
		General = 0,
		Left = 1,
		Centre = 2,
		Right = 3,
		Distribute = 4
	}

	/// <summary>Values of an Access control's SpecialEffect; AccessDefault is the shadowed effect.</summary>
	public enum SpecialEffect : byte
	{
		Flat = 0,
		Raised = 1,
		Sunken = 2,
		Etched = 3,
		AccessDefault = 4,
		Chiseled = 5
	}

	/// <summary>Values of an Access control's BorderStyle.</summary>
	public enum BorderStyle : byte
	{
		Transparent = 0,
		Solid = 1,
		Dashes = 2,
		ShortDashes = 3,
		Dots = 4,
		SparseDots = 5,
		DashDot = 6,
		DashDotDot = 7
	}

	/// <summary>Values of an Access image's PictureAlignment.</summary>
	public enum PictureAlignment : byte
	{
		TopLeftOfThePage = 0,
		TopRightOfThePage = 1,
		Center = 2,
		BottomLeftOfThePage = 3,
		BottomRightOfThePage = 4
	}

	/// <summary>Values of an Access image's PictureType: embedded in the database, or linked (Enhanced) to the file that Picture names.</summary>
	public enum PictureType : byte
	{
		Embedded = 0,
		Enhanced = 1
	}
}
