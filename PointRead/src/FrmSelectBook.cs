/*
 * Lets the user pick a book from its cover. The form adds one cover control for every
 * BookResource, going through the subjects in dictionary order. A click on a cover's picture or
 * label calls Activate, which raises Actived with that cover's BookResource. The form forwards
 * that to OnSelectedBook and then closes itself. Building a cover loads the first page of the
 * book's first unit from its .data file, so any book whose first unit has no pages stops the form
 * from being built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PointRead
{
    /// <summary>
    /// Every book found, by subject, each shown by its cover; choosing one opens it.
    /// </summary>
    public class FrmSelectBook : Form
    {
        private readonly FlowLayoutPanel _covers = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, Name = "pnlCovers" };

        public FrmSelectBook(Dictionary<string, IList<BookResource>> allBooks, Book currentBook)
        {
            Text = "选择课本";
            ClientSize = new Size(560, 300);
            StartPosition = FormStartPosition.CenterParent;
            foreach (KeyValuePair<string, IList<BookResource>> subject in allBooks)
            {
                foreach (BookResource book in subject.Value)
                {
                    CtlBookCoverPreviewer cover = new CtlBookCoverPreviewer(book);
                    // Close runs even when OnSelectedBook has no subscribers, so choosing a cover
                    // always dismisses the form.
                    cover.Actived += (ctl, chosen) =>
                    {
                        if (OnSelectedBook != null) OnSelectedBook(chosen);
                        Close();
                    };
                    // A reference comparison, so only the very Book instance passed in is
                    // highlighted, not an equal copy loaded separately.
                    if (book.BookDef == currentBook) cover.BackColor = Color.LightSteelBlue;
                    _covers.Controls.Add(cover);
                }
            }
            Controls.Add(_covers);
        }

        public event SelectedBookDelegate OnSelectedBook;
    }

    /// <summary>
    /// One book's cover (its first page) with its subject and grade; a click raises Actived.
    /// </summary>
    public class CtlBookCoverPreviewer : UserControl
    {
        private readonly BookResource _book;

        public CtlBookCoverPreviewer(BookResource book)
        {
            _book = book;
            Size = new Size(120, 170);
            // Named from BookID, so two books with the same ID produce covers with the same name.
            Name = "cover" + book.BookDef.BookID;
            PictureBox cover = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            // Throws ArgumentOutOfRangeException when Units or its first unit's Pages is empty.
            // Each cover gets a newly read image.
            cover.Image = book.BookDef.Units[0].Pages[0].GetData(book.ImageFilePath);
            cover.Click += (sender, e) => Activate();
            Label title = new Label { Dock = DockStyle.Bottom, Text = book.Subject + " " + book.Grade, TextAlign = ContentAlignment.MiddleCenter };
            // The label is wired like the picture, so a click anywhere on the cover activates it.
            title.Click += (sender, e) => Activate();
            Controls.Add(cover);
            Controls.Add(title);
        }

        public event CtlBookCoverPreviewerActivedDelegate Actived;

        /// <summary>Raises Actived for this book, as a click on the cover does.</summary>
        public void Activate()
        {
            if (Actived != null) Actived(this, _book);
        }
    }
}
