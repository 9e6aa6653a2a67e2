/*
 * Shows a shared debug label panel at depth 105 with the given text and returns it; Hide fetches
 * the same panel by key and deactivates it.
 */
using UnityEngine;

public class DebuggerContent : UIContent {

	public UILabel label;

	public static DebuggerContent Show(string text){
		DebuggerContent content = UIContent.GetContent("Debugger Content", 105) as DebuggerContent;
		content.gameObject.SetActive(true);
		content.label.text = text;
		return content;
	}

	public static void Hide(){
		DebuggerContent textAnnouncer = UIContent.GetContent("Debugger Content", 105) as DebuggerContent;
		textAnnouncer.gameObject.SetActive(false);
	}

	void Start () {
	
	}
}
