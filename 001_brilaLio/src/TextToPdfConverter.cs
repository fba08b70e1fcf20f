using System;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharp.Pdf;
using System.Text.RegularExpressions;

namespace brilaLio
{
	/// <summary>
	/// Prototype text converter that demonstrates a way to create a formatted PDF document from simple, unformatted text.
	/// </summary>
	class TextToPdfConverter
	{
		private const string DefaultFontName = "Arial";
		private const Underline DefaultUnderline = Underline.None;
		private const PdfFontEmbedding DefaultPdfFontEmbedding = PdfFontEmbedding.Default;
		private const string ParagraphBreak = "\r\n";

		private string _content;

		/// <summary>
		/// Get or set the destination font.
		/// </summary>
		public string FontName {get;set;}

		/// <summary>
		/// Get or set the destination font size.
		/// </summary>
		public Unit FontSize {get;set;}

		/// <summary>
		/// Get or set the destination font boldface.
		/// </summary>
		public bool Bold {get;set;}

		/// <summary>
		/// Get or set the destination font italics.
		/// </summary>
		public bool Italic {get;set;}

		/// <summary>
		/// Get or set the destination font color.
		/// </summary>
		public Color FontColor {get;set;}

		/// <summary>
		/// Font underline
		/// </summary>
		public Underline Underline {get;set;}

		/// <summary>
		/// If the font is Unicode. Otherwise, ANSI.
		/// </summary>
		public bool Unicode {get;set;}

		/// <summary>
		/// Font Embedding
		/// </summary>
		public PdfFontEmbedding Embedding {get;set;}

		/// <summary>
		/// Page Format
		/// </summary>
		public PageFormat PageFormat {get;set;}
		
		private Unit DefaultFontSize=12;

		private Color DefaultFontColor=Colors.Black;

		/// <summary>
		/// Create a TextToPdfConverter instance.
		/// </summary>
		public TextToPdfConverter(string content)
		{
			// A null content is rejected here, so CreateDocument can split the text without
			// checking for null.
			if(content==null)
			{				
				throw new ArgumentNullException();
			}

			_content=content;


			// These defaults apply until the caller overrides them; PageFormat is the only
			// property given no default here.
			FontName=DefaultFontName;
			FontSize=DefaultFontSize;
			Bold=false;
			Italic=false;
			FontColor=DefaultFontColor;
			Underline=DefaultUnderline;
			Unicode=true;
			Embedding=DefaultPdfFontEmbedding;
		}

		public PdfSharpCore.Pdf.PdfDocument Convert()
		{
			Document document=CreateDocument();
			
			// The Unicode value is read only at this point, so changing it after Convert has no
			// effect on the PDF already made. MigraDocCore's renderer always embeds font subsets,
			// so Embedding doesn't reach it.
			PdfDocumentRenderer renderer = new PdfDocumentRenderer(Unicode); 

			renderer.Document=document;
            renderer.RenderDocument();

			return renderer.PdfDocument;            
		}   
	
		private Document CreateDocument()
		{
			// Create a new MigraDoc document
			Document document=new Document();
			DefineFontStyle(document);

			// Add a section to the document
			Section section = document.AddSection();
			section.PageSetup.PageFormat = PageFormat;

			// Split paragraphs according to paragraph breaks
			string[] paragraphs = Regex.Split(_content, ParagraphBreak);

			// Add each paragraph to the section.
			foreach(string paragraph in paragraphs)
			{				
				section.AddParagraph(paragraph);
			}
			return document;
		}

		/// <summary>
		/// Create the "Normal" style, based on customized font
		/// </summary>
		private void DefineFontStyle(Document document)
		{
			// Get the predefined style Normal.
			Style style = document.Styles["Normal"];
			
			// A font name that the machine lacks falls back to the default font silently, with
			// no error.
			if(Array.Exists(new System.Drawing.Text.InstalledFontCollection().Families, family => family.Name == FontName))
			{
				style.Font.Name = FontName;
			}
			else
			{
				style.Font.Name=DefaultFontName;
			}
			// Every paragraph uses the Normal style, so these settings format the whole document.
			style.Font.Size = FontSize;
			style.Font.Bold=Bold;
			style.Font.Italic=Italic;
			style.Font.Color=FontColor;
			style.Font.Underline=Underline;
		}
	}
}
