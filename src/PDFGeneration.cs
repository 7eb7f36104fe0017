using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;
using UnityEngine;

/// <summary>
/// Writes a PDF of the badges the signed-in user has passed (as the BADGES window lists them) and
/// opens it.
/// </summary>
public class PDFGeneration : MonoBehaviour
{
	public void GeneratePDF()
	{
		if (GlobalFontSettings.FontResolver == null)
			GlobalFontSettings.FontResolver = new FailsafeFontResolver();

		PdfDocument document = new PdfDocument();
		XGraphics gfx = XGraphics.FromPdfPage(document.AddPage());
		XFont font = new XFont("Arial", 14);
		double y = 60;
		gfx.DrawString("BADGES", new XFont("Arial", 20), XBrushes.Black, 50, y);
		foreach (Achievement badge in Session.current.GetAchievements().Where(a => a.passed && !a.name.Contains("Charge Delivery") && a.GetLevelTag() != "INTRO"))
			gfx.DrawString(badge.name, font, XBrushes.Black, 50, y += 26);

		string path = Path.Combine(Application.persistentDataPath, "Badges.pdf");
		document.Save(path);
		Application.OpenURL(path);
	}
}
