namespace PointRead
{
	/// <summary>
	/// Raised when the user chooses a book from the shelf.
	/// </summary>
	public delegate void SelectedBookDelegate(BookResource book);
}
