using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Test helper: writes a click-read book where the reader looks for books
    /// (resource/books/&lt;subject&gt;/&lt;grade&gt;/): the audio package, and the book folder with book.xml
    /// and Image.data. Page n (from 1) is 200+n pixels wide; each page has one hot area whose TCRID
    /// is its clip's index: a rectangle (10,10)-(100,100) on odd pages, a triangle on even ones.
    /// </summary>
    public static class TestBook
    {
        public static string Write(string booksRoot, string subject, string grade, string bookId, params int[] pagesPerUnit)
        {
            string gradeDir = Path.Combine(booksRoot, subject, grade);
            string bookDir = Path.Combine(gradeDir, bookId);
            if (Directory.Exists(gradeDir)) Directory.Delete(gradeDir, true);
            Directory.CreateDirectory(bookDir);

            var xml = new StringBuilder("<Book><BookID>" + bookId + "</BookID><Units>");
            var images = new List<byte[]>();
            var clips = new List<byte[]>();
            int page = 0;
            for (int unit = 0; unit < pagesPerUnit.Length; unit++)
            {
                xml.Append("<Unit><Title>Unit " + (unit + 1) + "</Title><Pages>");
                for (int i = 0; i < pagesPerUnit[unit]; i++, page++)
                {
                    string points = page % 2 == 0
                        ? "<Point><X>10</X><Y>10</Y></Point><Point><X>100</X><Y>100</Y></Point>"
                        : "<Point><X>10</X><Y>150</Y></Point><Point><X>150</X><Y>150</Y></Point><Point><X>80</X><Y>250</Y></Point>";
                    xml.AppendFormat("<Page><PageNo>{0}</PageNo><ImageIndex>{1}</ImageIndex><HotAreas><HotArea><TCRID>{1}</TCRID><Points>{2}</Points></HotArea></HotAreas></Page>",
                        page + 1, page, points);
                    using (var bitmap = new Bitmap(201 + page, 300))
                    using (var png = new MemoryStream())
                    {
                        bitmap.Save(png, ImageFormat.Png);
                        images.Add(png.ToArray());
                    }
                    clips.Add(Mp3(0.2));
                }
                xml.Append("</Pages></Unit>");
            }
            xml.Append("</Units></Book>");
            File.WriteAllText(Path.Combine(bookDir, "book.xml"), xml.ToString());
            File.WriteAllBytes(Path.Combine(bookDir, "Image.data"), Package(images));
            File.WriteAllBytes(Path.Combine(gradeDir, "audio.tch"), Package(clips));
            return gradeDir;
        }

        /// <summary>Silent MPEG-1 layer III frames (128 kbit/s, 44.1 kHz) lasting about this long.</summary>
        public static byte[] Mp3(double seconds)
        {
            var mp3 = new MemoryStream();
            for (int frame = 0; frame < (int)(seconds * 44100 / 1152) + 1; frame++)
            {
                mp3.Write(new byte[] { 0xFF, 0xFB, 0x90, 0x00 }, 0, 4);
                mp3.Write(new byte[413], 0, 413);
            }
            return mp3.ToArray();
        }

        /// <summary>An index of (offset, length) entries, then the items.</summary>
        private static byte[] Package(List<byte[]> items)
        {
            var data = new MemoryStream();
            var writer = new BinaryWriter(data);
            int offset = 8 * items.Count;
            foreach (byte[] item in items)
            {
                writer.Write(offset);
                writer.Write(item.Length);
                offset += item.Length;
            }
            foreach (byte[] item in items) writer.Write(item);
            return data.ToArray();
        }
    }
}
