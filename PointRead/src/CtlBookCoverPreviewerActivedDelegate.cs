/*
 * Callback signature that passes the cover previewer control and its book.
 */
namespace PointRead
{
	public delegate void CtlBookCoverPreviewerActivedDelegate(CtlBookCoverPreviewer ctl, BookResource book);
}
