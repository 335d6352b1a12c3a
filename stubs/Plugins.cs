// Stand-ins for the three plug-ins the scripts call: the StandaloneFileBrowser save dialog (SFB), which asks
// on standard input; the Wwise audio engine (AkSoundEngine), which plays nothing and logs each event; and
// LCPrinter, which prints each copy as a PNG file into a folder named for the printer.
using UnityEngine;

namespace SFB
{
	public static class StandaloneFileBrowser
	{
		/// <summary>An empty line or the end of input cancels: the callback gets "".</summary>
		public static void SaveFilePanelAsync(string title, string directory, string defaultName, string extension, Action<string> cb)
		{
			Console.WriteLine($"{title} [{Path.Combine(directory, defaultName + "." + extension)}]:");
			var path = Console.ReadLine()?.Trim();
			if (string.IsNullOrEmpty(path))
			{
				cb("");
				return;
			}
			path = Path.Combine(directory, path);
			cb(path.EndsWith("." + extension) ? path : path + "." + extension);
		}
	}
}

public static class AkSoundEngine
{
	public static uint PostEvent(string eventName, GameObject gameObject)
	{
		Debug.Log($"{gameObject.name}: sound {eventName}");
		return 0;
	}
}

namespace LCPrinter
{
	public static class Print
	{
		public static void PrintTexture(byte[] png, int copies, string printerName)
		{
			var printer = Path.Combine(Host.folder, "printers", string.IsNullOrEmpty(printerName) ? "default" : printerName);
			Directory.CreateDirectory(printer);
			for (int i = 0; i < copies; i++)
			{
				var page = Path.Combine(printer, $"page{Directory.GetFiles(printer).Length + 1}.png");
				File.WriteAllBytes(page, png);
				Debug.Log("printed " + page);
			}
		}

		public static void PrintTextureByPath(string path, int copies, string printerName)
		{
			if (!File.Exists(path))
			{
				Debug.Log("print error: no file at '" + path + "'");
				return;
			}
			PrintTexture(File.ReadAllBytes(path), copies, printerName);
		}
	}
}
