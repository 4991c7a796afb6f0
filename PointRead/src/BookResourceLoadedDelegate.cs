/*
 * Callback signature that receives a book resource once it has loaded.
 */
namespace PointRead
{
	public delegate void BookResourceLoadedDelegate(BookResource bookResource);
}
