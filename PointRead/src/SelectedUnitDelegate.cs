namespace PointRead
{
	/// <summary>
	/// Carries the left and right pages of the selected unit's spread.
	/// </summary>
	public delegate void SelectedUnitDelegate(Page left, Page right);
}
