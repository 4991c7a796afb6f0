using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace PointRead
{
    /// <summary>
    /// A click-read book, read by XmlSerializer from the book folder's .xml: its units, their pages,
    /// and each page's hot areas.
    /// </summary>
    public class Book
    {
        public Book()
        {
            Units = new List<Unit>();
        }

        /// <summary>The book folder's name.</summary>
        public string BookID { get; set; }

        public List<Unit> Units { get; set; }
    }

    public class Unit
    {
        public Unit()
        {
            Pages = new List<Page>();
        }

        public string Title { get; set; }

        public List<Page> Pages { get; set; }
    }

    public class Page : IDisposable
    {
        public Page()
        {
            HotAreas = new List<HotArea>();
        }

        /// <summary>An integer for content pages; anything else marks a cover page.</summary>
        public string PageNo { get; set; }

        /// <summary>Index of this page's picture in the book's .data file.</summary>
        public int ImageIndex { get; set; }

        public List<HotArea> HotAreas { get; set; }

        /// <summary>
        /// This page's picture from the .data file: an index of 8-byte entries (Int32 offset,
        /// Int32 length) and the pictures they point at. Each call gives a new image, the caller's.
        /// </summary>
        public Image GetData(string imageFilePath)
        {
            using (FileStream data = new FileStream(imageFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReader reader = new BinaryReader(data))
            {
                data.Seek(ImageIndex * 8L, SeekOrigin.Begin);
                int offset = reader.ReadInt32();
                int length = reader.ReadInt32();
                data.Seek(offset, SeekOrigin.Begin);
                // The stream stays open for the image's life, as GDI+ may read it again.
                return new Bitmap(new MemoryStream(reader.ReadBytes(length)));
            }
        }

        /// <summary>
        /// Nothing is cached: every GetData image belongs to its caller.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A clickable region of a page; TCRID is also the index of its clip in the audio package.
    /// Two points are a rectangle (top-left, bottom-right); more are a polygon.
    /// </summary>
    public class HotArea
    {
        public HotArea()
        {
            Points = new List<Point>();
        }

        public string TCRID { get; set; }

        public List<Point> Points { get; set; }
    }

    /// <summary>A point of a hot area's outline, in image pixels.</summary>
    public class Point
    {
        public string X { get; set; }

        public string Y { get; set; }
    }
}
