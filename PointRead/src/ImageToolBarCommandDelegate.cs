/*
 * Callback signature that carries a toolbar command as a string.
 */
namespace PointRead
{
	public delegate void ImageToolBarCommandDelegate(string command);
}
