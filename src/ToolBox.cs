/*
 * Replaces each "<br>" in the text with a newline.
 */
using UnityEngine;

public class ToolBox{

	public static string FormatText(string text){
		text = text.Replace("<br>","\n");

		return text;
	}

}
