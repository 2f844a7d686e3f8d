// Stand-in for Prime31's Etcetera plugin (iOS utilities; not rebuilt): the device is simulated by the
// settings below; alerts, web pages and review prompts are written to the log.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

public static class EtceteraBinding {
	/// <summary>Host setting: URL schemes of the apps installed on the device.</summary>
	public static List<string> installedUrlSchemes = new List<string>();
	/// <summary>Host setting: the folder saveImageToPhotoAlbum copies into.</summary>
	public static string photoAlbumFolder = Path.Combine(Path.GetTempPath(), "PhotoAlbum");
	static int badgeCount;

	public static bool applicationCanOpenUrl(string url) {
		int end = (url ?? "").IndexOf("://", StringComparison.Ordinal);
		string scheme = end >= 0 ? url.Substring(0, end) : url;
		return installedUrlSchemes.Exists(s => string.Equals(s, scheme, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>Waits a frame, then writes a white PNG the size of the screen (nothing renders here).</summary>
	public static IEnumerator takeScreenShot(string filename) {
		yield return null;
		File.WriteAllBytes(filename, whitePng(Math.Max(1, Screen.width), Math.Max(1, Screen.height)));
		Debug.Log("Etcetera: screenshot written to " + filename);
	}

	public static void showAlertWithTitleMessageAndButton(string title, string message, string button) {
		showAlertWithTitleMessageAndButtons(title, message, new string[] { button });
	}

	public static void showAlertWithTitleMessageAndButtons(string title, string message, string[] buttons) {
		Debug.Log("Etcetera: alert \"" + title + "\" \"" + message + "\" [" + string.Join("] [", buttons ?? new string[0]) + "]");
	}

	public static void showWebPage(string url, bool showControls) { Debug.Log("Etcetera: web page " + url + " controls=" + showControls); }

	public static void askForReview(int launchCount, int hoursBetweenPrompts, string title, string message, string iTunesAppId) {
		askForReview(title, message, iTunesAppId + " (after " + launchCount + " launches, every " + hoursBetweenPrompts + " h)");
	}

	public static void askForReview(string title, string message, string iTunesAppId) {
		Debug.Log("Etcetera: askForReview \"" + title + "\" \"" + message + "\" app " + iTunesAppId);
	}

	/// <summary>Width and height from a PNG's header; (0,0) when the file is missing or not a PNG.</summary>
	public static Vector2 getImageSize(string filePath) {
		byte[] h = new byte[24];
		if (File.Exists(filePath))
			using (FileStream f = File.OpenRead(filePath))
				if (f.Read(h, 0, 24) == 24 && h[1] == 'P' && h[2] == 'N' && h[3] == 'G')
					return new Vector2(BinaryPrimitives.ReadInt32BigEndian(h.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(h.AsSpan(20)));
		Debug.LogWarning("Etcetera: not a PNG image: " + filePath);
		return new Vector2(0, 0);
	}

	public static void saveImageToPhotoAlbum(string filePath) {
		Directory.CreateDirectory(photoAlbumFolder);
		File.Copy(filePath, Path.Combine(photoAlbumFolder, Path.GetFileName(filePath)), true);
	}

	public static int getBadgeCount() { return badgeCount; }
	public static void setBadgeCount(int count) { badgeCount = count; }

	static byte[] whitePng(int width, int height) {
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) {
			byte[] row = new byte[1 + width * 3];   // filter type 0, then RGB
			Array.Fill(row, (byte)255, 1, width * 3);
			for (int y = 0; y < height; y++)
				z.Write(row, 0, row.Length);
		}
		byte[] header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, width);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
		header[8] = 8;   // bits per channel
		header[9] = 2;   // colour type RGB
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
		writeChunk(png, "IHDR", header);
		writeChunk(png, "IDAT", pixels.ToArray());
		writeChunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void writeChunk(Stream s, string type, byte[] data) {
		byte[] chunk = new byte[data.Length + 12];   // length, type, data, CRC of type and data
		BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
		Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
		data.CopyTo(chunk, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < data.Length + 8; i++) {
			crc ^= chunk[i];
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
		s.Write(chunk);
	}
}
