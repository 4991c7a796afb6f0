/*
 * Static helpers for book pages and their hotspots. They map stored hotspot coordinates onto a
 * zoomed picture box that is centred horizontally, and test points against polygons or rectangles.
 * Pages are found by walking Book.Units, and each unit's Pages, in order and comparing PageNo
 * strings, so with duplicate page numbers the first match wins. Also loads a Book from XML and
 * cuts one bitmap out of a packed image file through an offset table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PointRead
{
    public class Util
    {
        //计算对应在屏幕上此时位置
        public static System.Drawing.Point[] ConvertPoint(Point[] points, PictureBox mainPicBox, double zoomRate)
        {
            // Horizontal centring only: left is the gap beside the scaled image, and y gets no
            // offset. Example: image width 800 at zoom 0.5 gives width 400; in a 1000-wide box
            // left = 500 - 200 = 300, so the stored point (100,60) becomes (350,30).
            int width = (int)Math.Round(mainPicBox.Image.Width * zoomRate, 0);
            int left = mainPicBox.Width / 2 - width / 2;
            System.Drawing.Point[] pnt=new System.Drawing.Point[points.Length];

            for(int i=0;i<points.Length;i++)
            {
                // Coordinates are stored as strings; int.Parse throws on any non-numeric value.
                int y = (int)Math.Round(int.Parse(points[i].Y) * zoomRate,0);
                int x = (int)Math.Round(int.Parse(points[i].X) * zoomRate,0)+left;
                pnt[i] = new System.Drawing.Point(x, y);
            }
            return pnt;
        }

        public static Page GetPrevPage(Book book, Page page)
        {
            // Pages from all units are flattened in order, so "previous" crosses unit boundaries.
            List<Page> pageArray = new List<Page>();
            foreach (Unit unit in book.Units)
            {
                foreach (Page pg in unit.Pages)
                {
                    pageArray.Add(pg);
                }
            }
            for (int i = 0; i < pageArray.Count; i++)
            {
                if (pageArray[i].PageNo == page.PageNo)
                {
                    // The first page of the book, or a page whose PageNo is not found, yields
                    // null.
                    if (i > 0)
                    {
                        return pageArray[i - 1];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }
        public static Page GetNextPage(Book book, Page page)
        {
            List<Page> pageArray = new List<Page>();
            foreach (Unit unit in book.Units)
            {
                foreach (Page pg in unit.Pages)
                {
                    pageArray.Add(pg);
                }
            }
            for (int i = 0; i < pageArray.Count; i++)
            {
                if (pageArray[i].PageNo == page.PageNo)
                {
                    // The last page of the book, or a page whose PageNo is not found, yields null.
                    if (i < pageArray.Count - 1)
                    {
                        return pageArray[i + 1];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }


        //打开相应的页面
        public static Page GetPageByPageNo(Book book, string pageNo)
        {
            // A null book or an empty page number short-circuits to null before the units are
            // walked.
            if (book == null || string.IsNullOrEmpty(pageNo))
            {
                return null;
            }
            foreach (Unit unit in book.Units)
            {
                foreach (Page pg in unit.Pages)
                {
                    if (pg.PageNo == pageNo)
                    {
                        return pg;
                    }
                }
            }
            return null;
        }

        public static Unit GetUnitOfPage(Book book, Page page)
        {
            if (book == null || page == null)
            {
                return null;
            }

            foreach (Unit unit in book.Units)
            {
                foreach (Page pg in unit.Pages)
                {
                    // Compared by PageNo, so a Page object that is not from this book still finds
                    // the unit holding the same number.
                    if (page.PageNo == pg.PageNo)
                    {
                        return unit;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Even-odd ray test: counts polygon edges crossed by a horizontal ray to the right of pnt,
        /// whichever way the edge runs; an odd count means inside. Horizontal edges are skipped,
        /// which also avoids dividing by zero.
        /// </summary>
        public static bool PointInPolygon(System.Drawing.Point pnt, System.Drawing.Point[] pntlist)
        {
            if (pntlist == null)
            {
                return false;
            }
            // j starts at 0 and becomes i + 1 each pass, wrapping to 0 on the last vertex, so the
            // closing edge from the last point back to the first is tested too.
            int i, j = 0;
            int count = 0;
            for (i = 0; i < pntlist.Length; i++)
            {
                j = (i == pntlist.Length - 1) ? 0 : j + 1;

                // The crossing x uses integer division, so points within a pixel of an edge can
                // land either way. Example: square (0,0),(10,0),(10,10),(0,10) and point (5,5).
                // Only edge (10,0)-(10,10) has its crossing x = 10 to the right of 5, so the count
                // is 1 and the point is inside.
                if (((pntlist[i].Y == pntlist[j].Y)
                         || (pnt.Y < pntlist[i].Y)
                         || (pnt.Y >= pntlist[j].Y)
                         || ((pnt.X) >= (((((pntlist[j].X - pntlist[i].X) * (pnt.Y - pntlist[i].Y)) / (pntlist[j].Y - pntlist[i].Y))) + pntlist[i].X)))
                     && ((pnt.Y < pntlist[j].Y)
                         || (pnt.Y >= pntlist[i].Y)
                         || ((pnt.X) >= (((((pntlist[j].X - pntlist[i].X) * (pnt.Y - pntlist[i].Y)) / (pntlist[j].Y - pntlist[i].Y))) + pntlist[i].X)))) continue;

                count++;
            }

            return count % 2 > 0;
        }

        public static bool PointInRectangle(System.Drawing.Point pnt, System.Drawing.Point[] pntlist)
        {
            if (pntlist == null)
            {
                return false;
            }
            // Only the first two points are read: [0] as the top-left and [1] as the bottom-right
            // corner, with the edges inclusive. Fewer than two points throws.
            if (pnt.X >= pntlist[0].X && pnt.X <= pntlist[1].X)
            {
                if (pnt.Y >= pntlist[0].Y && pnt.Y <= pntlist[1].Y)
                {
                    return true;
                }
            }
            return false;
        }

        //根据单元标题获得单元详细
        public static Unit GetUnitByName(Book book, String name)
        {
            foreach (Unit unit in book.Units)
            {
                // Exact, case-sensitive title match; the first unit with that title is returned.
                if (unit.Title == name)
                {
                    return unit;
                }
            }
            return null;
        }

        public static Book GetBook(string fileName)
        {
            System.IO.FileStream fsReader = null;
            try
            {
                System.Xml.Serialization.XmlSerializer xmlSer;
                xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(Book));
                fsReader = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                // The XmlSerializer maps the XML onto Book; any exception reaches the caller
                // unchanged, and the finally block closes the file either way.
                return (Book)xmlSer.Deserialize(fsReader);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fsReader != null)
                {
                    fsReader.Close();
                }
            }
        }

        public static System.Drawing.Bitmap GetBitmapByIndex(int index, string bookId)
        {
            System.Drawing.Bitmap result = null;
            try
            {
                // The same Image.data under BookDir is read whatever bookId is passed.
                string filename = PointReadConstant.BookDir + "Image.data";
                using (System.IO.FileStream fsReader = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // The file starts with an index table of 8-byte entries, each an Int32 offset
                    // followed by an Int32 length, in machine byte order. Example: index 3 reads
                    // bytes 24 to 31.
                    byte[] temp = new byte[8];

                    fsReader.Seek(index * 8, System.IO.SeekOrigin.Begin);
                    fsReader.Read(temp, 0, 8);
                    int position = BitConverter.ToInt32(temp, 0);
                    int length = BitConverter.ToInt32(temp, 4);

                    // Jumps to the image bytes named by the entry and reads exactly length bytes
                    // into the buffer.
                    fsReader.Seek(position, System.IO.SeekOrigin.Begin);
                    byte[] imagebuf = new byte[length];

                    fsReader.Read(imagebuf, 0, length);

                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream(imagebuf))
                    {
                        result = new Bitmap(ms);
                    }
                }
            }
            catch
            {

            }
            // Null whenever anything fails: a missing file, a bad entry or data that is not an
            // image.
            return result;
        }
    }
}
