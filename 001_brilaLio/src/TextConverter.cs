/*
 * Converts a text file to PDF: it reads the whole source, passes it to TextToPdfConverter with the
 * option's page format, font and color, and saves the result to the destination.
 */
using System;
using System.IO;

using PdfSharpCore.Pdf;

namespace brilaLio
{
    /// <summary>
    /// Convert text file to PDF
    /// </summary>
    class TextConverter : Actor<DestinationItem, TextToPdfOption>
    {
        protected override void Work()
        {
            Helper.VerifyItem(workItem.Source, workItem.Destination);

            // Read all text
            TextReader reader = new StreamReader(workItem.Source);
            // The whole file is read into one string, and the reader is closed before conversion
            // begins.
            string text = reader.ReadToEnd();
            reader.Close();
            
            // Create PDF
            TextToPdfConverter textconverter = new TextToPdfConverter(text);

            textconverter.PageFormat = pageOption.PageFormat;
            textconverter.FontName = pageOption.FontName;
            textconverter.FontSize = pageOption.FontSize;
            textconverter.FontColor = pageOption.FontColor;
            textconverter.Embedding = pageOption.FontEmbedding;

            PdfDocument pdfDocument = textconverter.Convert();
            pdfDocument.Save(workItem.Destination);
        }
    }
}
