/*
 * Loads the player's notes from the server into a text field, keeps the field scrolled to the
 * bottom while the text changes, and saves the text back, reloading the notes after each save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Notepad : GeneralPanel {
	
	public UISlider notesTextFieldSlider;
	public UIScrollView notesScrollView;
	public UIInput notesTextField;
	
	public override string GetPanelTitle() {
		
		return "Notepad";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeInfoLinksNotepad;
	}	
    
    public override void UpdateServerInfo(bool isBackBtn = false) {
		
		// Focusing the field must neither select nor clear the loaded notes, so both options are
		// turned off before the request.
		notesTextField.selectAllTextOnFocus = false;
		notesTextField.clearInput = false;
		
		ServerManager.instance.DoRequest(this.gameObject, "MUtils", "get_notepad");
	}
	
	public void MUtils_get_notepad(JSONObject serverData) {
		
		// Undoes the server's escaping in one pass, so an unescaped backslash is never read again as
		// the start of an escape: "\\\\" gives a backslash, "\\n" a line break, "\\/" a slash, and
		// "\\t" is removed.
		notesTextField.value = Regex.Replace(GetStringForKey(serverData, "notes"), @"\\([\\nt/])", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? string.Empty : m.Groups[1].Value);	
		// Freshly loaded notes are shown from the top.
		notesTextFieldSlider.value = 0.0f;
	}
	
	public void TextFieldChanged() {

            // Any edit pins the slider to the bottom before the scrollbars are recomputed.
            if (notesTextFieldSlider.value < 1.0f) {
                   notesTextFieldSlider.value = 1.0f;
            }

    	    Log("UpdateScrollbars");
            notesScrollView.UpdateScrollbars(true);
	}
	
	public void SaveNotesButtonPressed(string notesStr) {
		
		Dictionary<string, string> paramsDic = new Dictionary<string, string>();
		// The text sent is read from the input's child label, not from the notesStr argument.
		string notes = notesTextField.GetComponentInChildren<UILabel>().text;
		paramsDic.Add("notes", notes);
		
		ServerManager.instance.DoRequest(gameObject, "MUtils", "save_notepad", paramsDic);
	}
	
	public void MUtils_save_notepad(JSONObject serverData) {
		
		// Reloads the notes from the server after saving, which also scrolls the field back to the
		// top.
		UpdateServerInfo(false);
	}
	
	public void EditNotesButtonPressed() {
		
		notesTextField.isSelected = true;
	}
    
    
}
