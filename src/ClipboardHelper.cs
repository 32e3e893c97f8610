using UnityEngine;

/// <summary>
/// Puts a text on the device clipboard.
/// </summary>
public static class ClipboardHelper
{
	public static string ClipBoard
	{
		set
		{
			TextEditor te = new TextEditor();
			te.content = new GUIContent(value);
			te.SelectAll();
			te.Copy();
		}
	}
}
