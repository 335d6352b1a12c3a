/*
 * Sends either a texture, encoded as PNG, or an image at a typed file path to a printer through
 * LCPrinter.Print, with a copy count and printer name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LCExampleScript : MonoBehaviour {
	public Texture2D texture2D;
	public InputField inputField;
	public string printerName = "";
	public int copies = 1;
	public void printSmileButton ()
	{
		LCPrinter.Print.PrintTexture (texture2D.EncodeToPNG (), copies, printerName);
	}

	public void printByPathButton()
	{
		// Surrounding whitespace is trimmed from the typed path.
		LCPrinter.Print.PrintTextureByPath (inputField.text.Trim (), copies, printerName);
	}
}
