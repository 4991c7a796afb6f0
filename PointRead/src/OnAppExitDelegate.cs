/*
 * Parameterless callback; Program uses it to post the closed message.
 */
namespace PointRead
{
	public delegate void OnAppExitDelegate();
}
