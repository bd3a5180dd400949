namespace RichTextFormat
{
	/// <summary>
	/// Kind of a node in the RTF tree.
	/// </summary>
	public enum RichTextNodeType
	{
		SpecialCharacter,
		Control,
		Text,
		Group,
	}
}
