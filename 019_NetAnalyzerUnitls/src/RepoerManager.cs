/*
 * Builds a PDF from a list of encoded images, one A4 portrait page per image, and saves it to the
 * given path. Any exception raised along the way is shown in an NMessageBox instead of being
 * thrown.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using NetAnalyzer.Unitls.UI;

namespace NetAnalyzer.Unitls {
    public class RepoerManager {
        public static void Print(string dir) {
  
            PrintDocument pd = new PrintDocument();
        }


        /// <summary>
        /// BMP배열을 PDF로 밀어 넣습니다
        /// </summary>
        public static void ExportPDF(List<byte[]> buffList,string pdfFilePath) {
            try {
                PdfDocument document = new PdfDocument();
                foreach(var buff in buffList) {
                    PdfPage page = document.Pages.Add();
                    page.Size = PdfSharp.PageSize.A4;
                    page.Orientation = PdfSharp.PageOrientation.Portrait;
                    var gfx = XGraphics.FromPdfPage(page);
                    var img = XImage.FromStream(new MemoryStream(buff));

                    // The source is the whole image in pixels and the target is the whole page, so
                    // each image is stretched to fill the page without keeping its aspect ratio.
                    gfx.DrawImage(img,new XRect(0,0,page.Width,page.Height)
                        ,new XRect(0,0,img.PixelWidth,img.PixelHeight)
                        ,XGraphicsUnit.Point);
                }

                document.Save(pdfFilePath);
                document.Close();
            }
            catch(System.Exception e) {
                // If the failure comes before Save, no file is written.
                NMessageBox.Show(null,e.Message,"Pdf",NMessageButton.OK);
            }
        }
    }
}
