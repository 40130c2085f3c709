/*
 * Reads a TextAsset into lines. Two writers copy every line of at most 10 characters into a text
 * file in the working directory.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;

public class FilterUsernamesList : MonoBehaviour {


	public TextAsset theFile;
	List<string> lines;
	// Use this for initialization
	void Start () {
		lines = new List<string> ();
		LoadFile ();
	}

	void LoadFile(){
		string fileData = theFile.text;
		print (fileData);
		// StringSplitOptions.None keeps empty entries. A trailing newline therefore adds an empty
		// last line, which passes the length filter.
		lines = fileData.Split (new[] { "\r\n", "\n" }, System.StringSplitOptions.None).ToList ();
	}

	void RemoveEndCharacter(){
		using (StreamWriter writer = new StreamWriter ("NewCleanFile.txt")) {	
			for (int i = 0; i < lines.Count; i++) {
				// The check is on length only, so a blank line of length 0 is written out as well.
				if (lines [i].Length <= 10) {
					writer.WriteLine (lines [i]);
				}
			}
		}
	}

	void SaveToFile(){
		using (StreamWriter writer = new StreamWriter ("NewFile.txt")) {	
			for (int i = 0; i < lines.Count; i++) {
				if (lines [i].Length <= 10) {
					writer.WriteLine (lines [i]);
				}
			}
		}
	}

}
